// Stand-in for the WeChat sign-in and cash-out service wrapper (own code): a local stand-in user, nothing is sent.
using System;
using UniRx;
using UnityEngine;

public class WeChatContral
{
    private static WeChatContral instance;

    public static WeChatContral Instance
    {
        get
        {
            if (instance == null) instance = new WeChatContral();
            return instance;
        }
    }

    public ReactiveProperty<string> UserName = new ReactiveProperty<string>();

    /// <summary>Avatar address; null: the stand-in user has no avatar.</summary>
    public ReactiveProperty<string> UserUrl = new ReactiveProperty<string>();

    public ReactiveProperty<Sprite> UserUrl_sprite = new ReactiveProperty<Sprite>();

    /// <summary>Only a test sets this: then Withdraw pays out instead of refusing.</summary>
    public bool WithdrawPays;

    public void mInit()
    {
        UserName.Value = "Player";
        Debug.Log("[WeChat] init");
    }

    /// <summary>Signs in the stand-in user at once.</summary>
    public void Login(Action<bool> cb)
    {
        UserName.Value = "Player";
        Debug.Log("[WeChat] login: stand-in user signed in");
        if (cb != null) cb(true);
    }

    /// <summary>Reports a cash-out progress value.</summary>
    public void PushCoins(string key, float value, int level, Action<bool> cb)
    {
        Debug.Log("[WeChat] PushCoins " + key + " value " + value + " level " + level);
        if (cb != null) cb(true);
    }

    /// <summary>The cash-out server stand-in: refuses unless WithdrawPays is set.</summary>
    public void Withdraw(string key, Action<bool> cb)
    {
        Debug.Log("[WeChat] Withdraw " + key + (WithdrawPays ? ": paid" : ": refused"));
        if (cb != null) cb(WithdrawPays);
    }
}
