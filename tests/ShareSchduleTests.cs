/*
 * Drives the game scene through the start program's text commands and checks the dividend panel's
 * screen text and the ShareRedSchduleData it updates. OpenGame opens GameScene with today's date
 * set, isNew stored as 1 and an optional setup that seeds saved videos or levels. Each test then
 * waits 7 seconds before clicking or reading the screen. Withdrawals are refused unless
 * WeChatContral.Instance.WithdrawPays is set, which one test turns on and always turns back off.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The dividend panel (ShareSchdulePanel): videos fill the tiers' bars, full tiers are withdrawn.</summary>
public class ShareSchduleTests
{
    /// <summary>
    /// Path prefix shared by every tier row of the panel's scroll list, so one text check can match
    /// any tier item.
    /// </summary>
    private const string Item = "Canvas/ShareSchdulePanel(Clone)/Scroll/Content/ShareSchduleItem(Clone)/";

    private static Start.Host OpenGame(Action setup = null)
    {
        return TestGame.Open("GameScene", () =>
        {
            // InitToday runs before setup, so videos added in setup count against the same day the
            // scene then shows.
            TestGame.InitToday();
            PlayerPrefs.SetInt("isNew", 1);
            setup?.Invoke();
        });
    }

    [Fact]
    public void VideoUsesOneOfTodaysAndFillsEveryTier_QuestionShowsTheRules()
    {
        Start.Host host = OpenGame();
        string screen = host.Run("wait 7\nclick btnFH\nwait 1\nscreen");
        // btnFH opens the panel; before any video all 20 remain.
        Assert.Contains("VideoBtn/Remains: 今日剩余:(20/20)", screen);
        Assert.Contains(Item + "RmbText: 0.3元", screen);

        screen = host.Run("click VideoBtn\nwait 1.1\nscreen");
        Assert.Contains("VideoBtn/Remains: 今日剩余:(19/20)", screen);
        // One video is 1/10, 1/25 and 1/100 of the three bars, printed with three decimals.
        Assert.Contains(Item + "Slider/SliderText: 10.000%", screen);  // 10 videos a bar
        Assert.Contains(Item + "Slider/SliderText: 4.000%", screen);   // 25
        Assert.Contains(Item + "Slider/SliderText: 1.000%", screen);   // 100
        Assert.Equal(1, ShareRedSchduleData.Instance.mCommonData.AllVideos);

        screen = host.Run("click QuestionBtn\nwait 1\nscreen");
        Assert.Contains("popups: ShareSchdulePanel(Clone), RulePanel(Clone)", screen);
        Assert.Contains("RulePanel(Clone)/Scroll/Content/Row(Clone): 2.阶段目标的奖励进度达到100%时，可提现当前档位的奖励金额；", screen);
    }

    [Fact]
    public void OpensItselfOnTheFifthLevel_LastVideoStopsTheButton()
    {
        Start.Host host = OpenGame(() =>
        {
            // Four levels passed plus 19 of today's 20 videos: the panel opens by itself, and one
            // more video uses the last.
            PlayerPrefs.SetInt("Alllevel", 4);
            ShareRedSchduleData.Instance.AddVideoNumbers(19);
        });
        string screen = host.Run("wait 7\nscreen");
        Assert.Contains("popups: ShareSchdulePanel(Clone)", screen);
        Assert.Contains("Final/Slider/SliderText: 已通过4关", screen);

        screen = host.Run("click VideoBtn\nwait 1.1\nscreen");
        Assert.Contains("VideoBtn/Remains: 今日剩余:(0/20)", screen);
        Assert.False(TestGame.Find<ShareSchdulePanel>().VideoBtn.GetComponent<Animator>().enabled);

        // With none left, the click only shows the out-of-videos message and AllVideos stays at
        // 20.
        screen = host.Run("click VideoBtn\nwait 0.1\nscreen");
        Assert.Contains("今日视频次数已经用完,请明日再来", screen);
        Assert.Equal(20, ShareRedSchduleData.Instance.mCommonData.AllVideos);
    }

    [Fact]
    public void FullTierWithdraws_RefusedLeavesIt_PaidStartsItsNextBar()
    {
        Start.Host host = OpenGame(() => ShareRedSchduleData.Instance.AddVideoNumbers(10));
        string screen = host.Run("wait 7\nclick btnFH\nwait 1\nscreen");
        // Ten videos fill tier 1's bar exactly, shown without decimals.
        Assert.Contains(Item + "Slider/SliderText: 100%", screen);

        // WithdrawPays is still false here, so the withdrawal is refused and nothing is counted.
        host.Run("click btnWithdraw\nwait 0.1");
        Assert.Equal(0, ShareRedSchduleData.Instance.GetWDTimes(1));

        WeChatContral.Instance.WithdrawPays = true;
        try
        {
            screen = host.Run("click VideoBtn\nwait 0.1\nclick btnWithdraw\nwait 1.1\nscreen");
        }
        finally
        {
            // Restored in finally because WeChatContral.Instance is not among the singletons
            // TestGame.Fresh resets, so the flag would carry into later tests.
            WeChatContral.Instance.WithdrawPays = false;
        }
        Assert.Contains("提现成功，请留意微信信息！", screen);
        Assert.Equal(1, ShareRedSchduleData.Instance.GetWDTimes(1));
        Assert.Equal(1, MyGameInfo.instance.AllWithDraw);
        Assert.Contains(Item + "Slider/SliderText: 10.000%", screen);  // 11 videos, one bar withdrawn
    }
}
