/*
 * Samples ConfigMgr's random reward rolls 300 at a time and checks every sample against the ranges
 * in its tables. GetRedVoucher2 picks a section from the value it is given; GetLevelRedPro picks a
 * row by the current withdraw line's progress and scales the roll by a rate looked up from today's
 * video count, while GetEliminateRedPro reads the same row unscaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>ConfigMgr's reward rolls against the tables in Resources/EasyExcel.</summary>
public class ConfigRulesTests : IDisposable
{
    /// <summary>Leaves the server clock unset for the other tests.</summary>
    public void Dispose()
    {
        // xUnit creates a new instance for each test and disposes it afterwards, so this runs
        // after every test in the class.
        Tool.Utils.Time.GameClock2.GameClock.ServerDateTime.Value = default(DateTime);
    }

    /// <summary>
    /// The Contains checks below count on some of these 300 draws reaching a range's ends or
    /// passing a threshold.
    /// </summary>
    private static List<float> Rolls(Func<float> roll)
    {
        var list = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            list.Add(roll());
        }
        return list;
    }

    [Fact]
    public void RedVoucher_RollsInsideTheBalancesSection_BothEndsReachable()
    {
        TestGame.Fresh();
        // 5 lies in the [0, 10) section, whose rolls run from 0.3 to 0.5 with both ends included.
        List<float> rolls = Rolls(() => ConfigMgr.Instance.GetRedVoucher2(5));
        Assert.All(rolls, v => Assert.InRange(v, 0.3f, 0.5f));
        Assert.Contains(0.3f, rolls);
        Assert.Contains(0.5f, rolls);
    }

    [Fact]
    public void RedVoucher_SectionsAreHalfOpen_AndNoSectionGivesOneCent()
    {
        TestGame.Fresh();
        // 10 opens [10, 30) (0.2..0.4), not [0, 10) (0.3..0.5).
        List<float> atTen = Rolls(() => ConfigMgr.Instance.GetRedVoucher2(10));
        Assert.All(atTen, v => Assert.InRange(v, 0.2f, 0.4f));
        Assert.Contains(atTen, v => v < 0.3f);
        // 99 opens [99, ...) (0.01 only), not [95, 99) (0.01..0.05).
        Assert.All(Rolls(() => ConfigMgr.Instance.GetRedVoucher2(99)), v => Assert.Equal(0.01f, v));
        // 98.99 still lies in [95, 99), so rolls above 0.01 appear.
        Assert.Contains(Rolls(() => ConfigMgr.Instance.GetRedVoucher2(98.99f)), v => v > 0.01f);
        // Below every section.
        Assert.All(Rolls(() => ConfigMgr.Instance.GetRedVoucher2(-5)), v => Assert.Equal(0.01f, v));
    }

    [Fact]
    public void LevelRed_IsScaledByTodaysVideoDamping()
    {
        TestGame.Fresh();
        DayRulesTests.Launch(new DateTime(2026, 3, 1, 10, 0, 0));
        // Line 1 at 0 %: 15..25 before damping.
        Assert.All(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => Assert.InRange(v, 15f, 24.99f));
        // 80 % turns 15..24.99 into 12..19.992; the bound 19.993 leaves room for float rounding.
        MyGameInfo.instance.TodayVideo = 20; // [20, 40): 80 %
        List<float> damped = Rolls(ConfigMgr.Instance.GetLevelRedPro);
        Assert.All(damped, v => Assert.InRange(v, 12f, 19.993f));
        MyGameInfo.instance.TodayVideo = 45; // [40, 60): 50 %
        // Half of 15..25 is 7.5..12.5.
        Assert.All(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => Assert.InRange(v, 7.5f, 12.5f));
        MyGameInfo.instance.TodayVideo = 100000; // past every row: not damped
        // 24.99 × 0.8 stays under 20, so a roll above 20 shows that no rate was applied.
        Assert.Contains(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => v > 20f);
    }

    [Fact]
    public void LevelRed_UsesTheCurrentLinesProgressThreshold()
    {
        TestGame.Fresh();
        DayRulesTests.Launch(new DateTime(2026, 3, 1, 10, 0, 0));
        RedSchduleInfoMgr mgr = RedSchduleInfoMgr.RedSchdule;
        mgr.UpdateWithdrawInfo(1, true);
        mgr.AddSchdule(179); // line 2 at 79 %: the 50 row, 8..12
        Assert.All(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => Assert.InRange(v, 8f, 11.99f));
        mgr.AddSchdule(1); // line 2 at 80 %: the 80 row, 3..5
        // One more point reaches 80 %, which already selects the 80 row, so that threshold is
        // inclusive.
        Assert.All(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => Assert.InRange(v, 3f, 4.99f));
        mgr.UpdateWithdrawInfo(2, true);
        mgr.AddSchdule(70); // 250: line 3 at 50 %, not line 2 at 100 %
        Assert.All(Rolls(ConfigMgr.Instance.GetLevelRedPro), v => Assert.InRange(v, 8f, 11.99f));
        // The elimination roll reads the same row's _b columns (1.5..2.5), undamped.
        MyGameInfo.instance.TodayVideo = 45;
        // 45 videos would halve a damped roll, yet this one stays in the undamped 1.5..2.49.
        Assert.All(Rolls(ConfigMgr.Instance.GetEliminateRedPro), v => Assert.InRange(v, 1.5f, 2.49f));
    }
}
