/*
 * Drives the daily features through the scripted host Start.Host: each test resets the game, fixes
 * the server clock at Day, opens a scene and sends Run scripts of click, wait and screen commands,
 * then checks both the saved values in MyGameInfo and the text each script returned. That text is
 * matched as "path: text" lines, and a click on a button that is not active appears in it as "no
 * active button" with the path. Progress reads the withdraw schedule that sign-in, tasks, the
 * lottery and the piggy bank credit, and lottery spins are steered by seeding UnityEngine.Random
 * first.
 */
using System;
using System.IO;
using DalnoRa.Game.Popups;
using UnityEngine;
using UnityEngine.UI;
using ServerClock = Tool.Utils.Time.GameClock2.GameClock;
using Xunit;

/// <summary>The daily features, each opened from its button and driven through its own buttons.</summary>
public class DailyFeaturesTests : IDisposable
{
    /// <summary>
    /// A fixed 10:00 server time, so dates a feature stores can be compared with Day.ToString().
    /// </summary>
    private static readonly DateTime Day = new DateTime(2026, 3, 2, 10, 0, 0);

    /// <summary>Leaves the server clock unset for the other tests.</summary>
    public void Dispose()
    {
        ServerClock.ServerDateTime.Value = default(DateTime);
    }

    /// <summary>
    /// A returning player (isNew 1, so the feature buttons show) launched on Day with today's
    /// tasks set; setup changes the save before the scene starts.
    /// </summary>
    private static Start.Host OpenScene(string scene, Action setup = null)
    {
        TestGame.Fresh();
        ServerClock.ServerDateTime.Value = Day;
        // Init fixes today's state for Day before setup runs, so setup's task ids and counters
        // replace what Init chose.
        MyGameInfo.instance.Init();
        PlayerPrefs.SetInt("isNew", 1);
        setup?.Invoke();
        TestGame.Output = new StringWriter();
        Start.Host host = new Start.Host(TestGame.Output);
        host.Open(scene);
        // Three seconds let the scene start before a test's first click.
        host.Run("wait 3");
        return host;
    }

    private static float Progress()
    {
        // In the units the SchduleAddValue text shows: +1.00% adds 1.
        return RedSchduleInfoMgr.RedSchdule.NowSchdule.Value;
    }

    [Fact]
    public void Sigin_VideoSignsInOnceADay()
    {
        Start.Host host = OpenScene("GameScene");
        // One script: open the popup, sign in, capture the screen, then try once more; that last
        // click's refusal is the end of the output.
        string s = host.Run("click btnSigin\nwait 0.5\nclick SiginPopup(Clone)/btnSigin\nwait 0.5\nscreen\n" +
            "click SiginPopup(Clone)/btnSigin");
        MyGameInfo g = MyGameInfo.instance;
        Assert.Equal(1, g.SiginTimes);
        // The stored date is the server time at sign-in, here Day.
        Assert.Equal(Day.ToString(), g.SiginDataTime);
        Assert.Contains("SchduleWD_2(Clone)/SchduleAddValue: +", s);
        Assert.True(Progress() > 0);
        SiginPopup popup = TestGame.Find<SiginPopup>();
        Assert.True(popup.list[0].transform.Find("imgMask").gameObject.activeSelf);
        Assert.True(popup.list[1].transform.Find("imgCheck").gameObject.activeSelf);
        // The second try: the button is off for the rest of the day.
        Assert.EndsWith("no active button SiginPopup(Clone)/btnSigin", s.Trim());
    }

    [Fact]
    public void DayTask_DoneTaskClaimsAfterAVideo_UndoneOneGoesToItsPopup()
    {
        Start.Host host = OpenScene("GameScene", () =>
        {
            MyGameInfo.instance.SetTodayTaskId(0, 7); // 观看视频5次
            MyGameInfo.instance.SetTodayTaskId(1, 5); // 签到1次, not signed in
            MyGameInfo.instance.SetTodayTaskId(2, 8); // levels, none today
            // Five videos complete task 7, while slot 1's sign-in and slot 2's levels stay undone.
            PlayerPrefs.SetInt("TodayVideo", 5);
        });
        // The screen is captured before and after the claim, so s holds both 5/5 and the later
        // 6/5.
        string s = host.Run("click btnDayTask\nwait 0.5\nscreen\nclick Item1/btn\nwait 0.5\nscreen");
        Assert.Contains("Items/Item1/Text: 观看视频5次", s);
        Assert.Contains("Items/Item1/silder/txtPro: 5/5", s);
        MyGameInfo g = MyGameInfo.instance;
        Assert.True(g.IsGetTodayTask(0));
        Assert.Equal(1, g.TodayHaveGetTasks);
        Assert.Contains("Items/Item1/silder/txtPro: 6/5", s); // the claim's own video
        Assert.Contains("SchduleWD_2(Clone)/SchduleAddValue: +", s);
        Transform item1 = TestGame.Find<DayTaskPopup>().listItems[0];
        Assert.False(item1.Find("btn").GetComponent<Button>().interactable);

        // Dismisses what the claim opened before the undone sign-in task is clicked.
        s = host.Run("wait 3\nclick CloseBtn\nclick Item2/btn\nwait 0.5\nscreen");
        // An undone task leads to its own feature: the sign-in popup opens and the task popup
        // closes.
        Assert.Contains("popups: SiginPopup(Clone)", s);
        Assert.Null(TestGame.Find<DayTaskPopup>());

        // Going to play closes the popup and its message ad with it.
        host.Run("click SiginPopup(Clone)/btnClose\nclick btnDayTask\nwait 0.5");
        // Logged returns what is written to the log while the script runs.
        string log = TestGame.Logged(() => s = host.Run("click Item3/btn\nwait 0.5\nscreen"));
        // Nothing after "popups: " means no popup is open.
        Assert.Contains("popups: \n", s);
        Assert.Contains("[Ads] hide native", log);
    }

    /// <summary>A seed whose first draw of Random.Range(0, 100) falls in [lo, hi).</summary>
    private static int SeedFor(int lo, int hi)
    {
        // Tries seeds 0, 1, 2 and so on; lo < hi within 0..100 is needed, since a range no draw
        // can reach keeps the loop going forever.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            int r = UnityEngine.Random.Range(0, 100);
            if (r >= lo && r < hi)
            {
                return seed;
            }
        }
    }

    private static string Spin(Start.Host host, int lo, int hi)
    {
        // The spin's first Random.Range(0, 100) draw after this seed is the one SeedFor tested.
        UnityEngine.Random.InitState(SeedFor(lo, hi));
        return host.Run("click btnStart\nscreen");
    }

    [Fact]
    public void Lottery_EachSpinCreditsItsRow_UntilTodaysSpinsRunOut()
    {
        // Seven of the ten daily spins are used, so the popup shows 10 − 7 = 3 left.
        Start.Host host = OpenScene("GameScene", () => PlayerPrefs.SetInt("DayLotteryTime", 7));
        string s = host.Run("click btnLottery\nwait 0.5\nscreen");
        Assert.Contains("LottryPopup(Clone)/txtTimes: 今日剩余(3/10)", s);
        Assert.Contains("LottryPopup(Clone)/imgPan/Item2: 横排炸弹x1", s);

        // Weights 25, 12, 15, 12, 10, ... : 0-24 is row 1 (type 1, 1 %), 25-36 row 2 (booster 0),
        // 64-73 row 5 (nothing).
        s = Spin(host, 0, 25);
        // A draw in 0-24 hits row 1 and adds its 1 % to progress.
        Assert.Equal(1f, Progress());
        Assert.Contains("SchduleWD_2(Clone)/SchduleAddValue: +1.00%", s);
        s = Spin(host, 25, 37);
        // A draw in 25-36 hits row 2, which pays one booster 0 and toasts it.
        Assert.Equal(4, PlayerPrefs.GetInt("num_boosters_0", 3));
        Assert.Contains("Canvas/Toast: 获得横排炸弹x1", s);
        // A draw in 64-73 hits row 5, which pays nothing, and uses the last spin: progress stays 1
        // and (0/10) remains.
        s = Spin(host, 64, 74);
        Assert.Contains("Canvas/Toast: 谢谢参与", s);
        Assert.Equal(1f, Progress());
        Assert.Contains("LottryPopup(Clone)/txtTimes: 今日剩余(0/10)", s);

        // A fourth spin is refused and changes nothing: DayLotteryTime stays at 10, TodayLottery
        // counts the three spins made, and progress stays 1.
        s = Spin(host, 0, 25);
        Assert.Contains("Canvas/Toast: 今日抽奖次数已用完", s);
        MyGameInfo g = MyGameInfo.instance;
        Assert.Equal(10, g.DayLotteryTime);
        Assert.Equal(3, g.TodayLottery);
        Assert.Equal(1f, Progress());
    }

    [Fact]
    public void NewMan_ReachedTasksClaim_AndAFullyClaimedDayUnlocksTheNext()
    {
        Start.Host host = OpenScene("GameScene", () =>
        {
            PlayerPrefs.SetInt("Alllevel", 5);
            PlayerPrefs.SetInt("AllVideo", 2);
            PlayerPrefs.SetInt("TodayHaveGetTasks", 1);
            PlayerPrefs.SetInt("AllWithDraw", 1);
            PlayerPrefs.SetInt("OnLineDays", 2);
        });
        // Day 1's level task is done (5 of 5) but its video task is not (2 of 3), so the click on
        // the video task is refused.
        string s = host.Run("click btnNewWD\nwait 0.5\nscreen\nclick 1-videoTask/btn");
        Assert.Contains("Content/1-levelTask/txtTask: 第1天 通关5关", s);
        Assert.Contains("Content/1-levelTask/txtPro: 5/5", s);
        Assert.Contains("Content/1-videoTask/txtPro: 2/3", s);
        Assert.Contains("Content/1-videoTask/btn/Text: 未完成", s);
        Assert.Contains("no active button 1-videoTask/btn", s);
        // Rows of day 2 stay hidden while day 1 is unclaimed.
        Assert.DoesNotContain("2-levelTask", s);

        s = host.Run("click 1-levelTask/btn\nscreen");
        Assert.True(MyGameInfo.instance.IsNewWDGet(0, "levelTask"));
        Assert.Contains("Content/1-levelTask/btn/Text: 已领取", s);

        // A third video finishes day 1's video task; the popup is reopened before the other three
        // tasks are claimed.
        PlayerPrefs.SetInt("AllVideo", 3);
        s = host.Run("click NewManPopup(Clone)/btnClose\nclick btnNewWD\nwait 0.5\n" +
            "click 1-videoTask/btn\nclick 1-propTask/btn\nclick 1-cashTask/btn\nscreen");
        // With all four of day 1's tasks claimed, day 2 appears, and its 10-level task is undone
        // at 5 levels.
        Assert.True(MyGameInfo.instance.IsNewWDGet(0, "cashTask"));
        Assert.Contains("Content/2-levelTask/txtTask: 第2天 通关10关", s);
        Assert.Contains("Content/2-levelTask/btn/Text: 未完成", s);
    }

    [Fact]
    public void Activity_ApplyToday_ClaimNextDayThroughAVideo()
    {
        Start.Host host = OpenScene("GameScene");
        string s = host.Run("click btnXS\nwait 0.5\nclick btnApply\nscreen");
        MyGameInfo g = MyGameInfo.instance;
        Assert.Equal(Day.ToString(), g.ActivityDataTime1);
        Assert.Contains("ActivityPopup(Clone)/btnApplyed/Text: 已申请", s);
        Assert.DoesNotContain("ActivityPopup(Clone)/btnGet", s);

        // Moving the application back a day lets the reward be claimed today.
        g.ActivityDataTime1 = Day.AddDays(-1).ToString();
        s = host.Run("click ActivityPopup(Clone)/btnClose\nclick btnXS\nwait 0.5\nclick btnGet\nwait 0.5\nscreen");
        Assert.Equal(1, g.IsActivity1Get);
        // Claiming credits 1 to GameRmb and opens the red-packet popup, after which the activity
        // shows 2元 and the apply button again.
        Assert.Equal(1f, g.GameRmb);
        Assert.Contains("RedTwoPopup(Clone)", s);
        Assert.Contains("ActivityPopup(Clone)/txtHongbao: 2元", s);
        Assert.Contains("ActivityPopup(Clone)/btnApply/Text: 立即申请", s);
    }

    [Fact]
    public void PigMoney_YesterdaysAmountClaims_AWatchedVideoFillsToday()
    {
        Start.Host host = OpenScene("GameScene", () => PigMoneyData.instance.LastDayPigMoney = 5);
        // Claiming moves yesterday's 5 into progress, from 0 to 5, and clears it.
        string s = host.Run("click btnPig\nwait 0.5\nscreen\nclick PigMoneyPopup(Clone)/btnGet\nwait 3");
        Assert.Contains("PigMoneyPopup(Clone)/txtIcon: 5.00%<size=30>进度</size>", s);
        Assert.Equal(5f, Progress());
        Assert.Equal(0f, PigMoneyData.instance.LastDayPigMoney); // cleared with the progress it gave

        // Once what the claim opened is closed, the popup shows 0.00% and no claim button.
        s = host.Run("click CloseBtn\nwait 0.5\nscreen");
        Assert.Equal(0f, PigMoneyData.instance.LastDayPigMoney);
        Assert.Contains("PigMoneyPopup(Clone)/txtIcon: 0.00%", s);
        Assert.DoesNotContain("PigMoneyPopup(Clone)/btnGet", s);

        // The sign-in video counts as a watched video and adds 0.5 to 1.5 to today's pig money,
        // which the popup shows with two decimals.
        s = host.Run("click PigMoneyPopup(Clone)/btnClose\nclick btnSigin\nwait 0.5\nclick SiginPopup(Clone)/btnSigin\n" +
            "wait 3\nclick CloseBtn\nclick SiginPopup(Clone)/btnClose\nclick btnPig\nwait 0.5\nscreen");
        float today = PigMoneyData.instance.TodayDayPigMoney;
        Assert.InRange(today, 0.5f, 1.5f);
        Assert.Contains("PigMoneyPopup(Clone)/txtIcon: " + today.ToString("f2") + "%", s);
    }

    [Fact]
    public void OverLevel_VideosAddProgress_FullUnlockedItemClaims_WithdrawChecksInOrder()
    {
        Start.Host host = OpenScene("HomeScene", () =>
        {
            MyGameInfo.instance.SiginDataTime = Day.ToString(); // no sign-in popup on the way in
            PlayerPrefs.SetInt("Alllevel", 10);
            PlayerPrefs.SetFloat("1-CGPro", 90);
        });
        string s = host.Run("click btnOverLevel\nwait 0.5\nclick btnWD\nscreen");
        // With Alllevel 10 and item 1 at 90, the popup lists four items and all 12 daily videos
        // remain; withdrawing with nothing in hand is the first refusal.
        Assert.Equal(4, TestGame.Find<OverLevelPopup>().Content.childCount);
        Assert.Contains("OverLevelPopup(Clone)/txtTimes: 今日剩余(12/12)", s);
        Assert.Contains("Canvas/Toast: 余额不足", s);

        s = host.Run("click btnVideo\nwait 1.5\nscreen");
        MyGameInfo g = MyGameInfo.instance;
        // One video takes item 1 from 90 to 100 and puts item 2 at 5.
        Assert.Equal(1, g.todayCGVideos);
        Assert.Equal(100f, g.GetCGPro(1));
        Assert.Equal(5f, g.GetCGPro(2));
        Assert.Contains("OverLevelPopup(Clone)/txtTimes: 今日剩余(11/12)", s);
        Assert.Contains("OverLevelItem(Clone)/btnGet/Text: 领取", s);

        s = host.Run("click btnGet\nclick btnWD\nscreen");
        // Item 1's reward adds 1 to CGRmb, and its claim button goes away.
        Assert.Equal(1f, g.CGRmb);
        Assert.True(g.IsCGGet(1));
        Assert.Contains("OverLevelPopup(Clone)/txtHave: 1<size=30>元</size>", s);
        Assert.DoesNotContain("OverLevelItem(Clone)/btnGet/Text", s);
        // The second check: 1 is below the 10 needed.
        Assert.Contains("Canvas/Toast: 余额满10元可提现", s);

        // At 10 the balance checks pass and the third, every item unlocked, refuses.
        g.CGRmb = 10;
        s = host.Run("click btnWD\nscreen");
        Assert.Contains("Canvas/Toast: 解锁所有红包后可提现", s);
    }
}
