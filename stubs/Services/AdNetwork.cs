// Stand-in for the ad network SDK (own code): logs each call; a rewarded video counts as watched at once.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static void ShowRewardedVideo(string placement, Action<bool> done)
    {
        Debug.Log("[Ads] rewarded video " + placement + ": watched");
        if (done != null) done(true);
    }

    public static void ShowInterstitial(string placement)
    {
        Debug.Log("[Ads] interstitial " + placement);
    }

    public static void ShowBanner()
    {
        Debug.Log("[Ads] show banner");
    }

    public static void HideBanner()
    {
        Debug.Log("[Ads] hide banner");
    }

    public static void ShowNative(string placement)
    {
        Debug.Log("[Ads] show native " + placement);
    }

    public static void HideNative()
    {
        Debug.Log("[Ads] hide native");
    }

    public static void ShowSplash()
    {
        Debug.Log("[Ads] splash");
    }

    /// <summary>Privacy policy or user agreement page.</summary>
    public static void OpenPage(string name)
    {
        Debug.Log("[Ads] open page " + name);
    }
}
