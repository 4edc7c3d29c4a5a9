using System;
using UnityEngine;

/// <summary>
/// The calls the red-envelope panels make outside the game: videos, cash-out and the final goal.
/// </summary>
public static class RedSchduleVirtual
{
    /// <summary>
    /// 终极目标: the levels to pass for the final-goal withdrawal.
    /// </summary>
    private const int FinalLevel = 500;

    /// <summary>
    /// Whether the rule popup shows its "我知道了" button.
    /// </summary>
    public static bool IsShowKnowBtn = true;

    /// <summary>
    /// 零花钱视频: a rewarded video; cb(true) when it was watched, cb(false) when not.
    /// </summary>
    public static void ShareSchdule_VideoBtn(Action<bool> cb)
    {
        AdControl.Instance.ShowRwAd("lhq_video", () =>
        {
            if (cb != null)
            {
                cb(true);
            }
        }, () =>
        {
            if (cb != null)
            {
                cb(false);
            }
        });
    }

    /// <summary>
    /// 今日随机值: today's amount text, e.g. "0.68元".
    /// </summary>
    public static string TodayGetInfo()
    {
        float value = UnityEngine.Random.Range(50, 100) / 100f;
        return string.Format("{0}元", value.ToString("f2"));
    }

    /// <summary>
    /// 终极目标提现: cb(true) once FinalLevel levels are passed, else cb(false).
    /// </summary>
    public static void ShareSchdule_WithdrawBtn(Action<bool> cb)
    {
        if (cb != null)
        {
            cb(MyGameInfo.instance.Alllevel >= FinalLevel);
        }
    }

    /// <summary>
    /// 提现: hands the key on to the cash-out server; cb(true) when it paid.
    /// </summary>
    public static void PushWithdraw(string key, Action<bool> cb)
    {
        WeChatContral.Instance.Withdraw(key, cb);
    }

    /// <summary>
    /// Progress toward the final goal, 0..1: scenelevel = levels passed, level = the goal (500).
    /// </summary>
    public static float ShareSchdule_SliderValue(out int scenelevel, out int level)
    {
        scenelevel = MyGameInfo.instance.Alllevel;
        level = FinalLevel;
        return Mathf.Clamp01(scenelevel / (float)level);
    }
}
