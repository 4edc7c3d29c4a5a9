/*
 * Simulates app launches at chosen server times and checks how MyGameInfo rolls its daily state
 * over: a first launch, a second one the same day and one after midnight, along with the five
 * daily task ids, the newcomer day unlocks and the daily-task hint. Launch, also used by
 * ConfigRulesTests, clears MyGameInfo's private static _instance by reflection so the next access
 * builds a new object over the saved data, then sets the server clock and calls Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ServerClock = Tool.Utils.Time.GameClock2.GameClock;
using Xunit;

/// <summary>MyGameInfo's day change on launch and its daily-task hint.</summary>
public class DayRulesTests : IDisposable
{
    /// <summary>Leaves the server clock unset for the other tests.</summary>
    public void Dispose()
    {
        ServerClock.ServerDateTime.Value = default(DateTime);
    }

    /// <summary>
    /// 10:00, so 13.9 hours later is 23:54 the same day and 14.5 hours later is 00:30 the next.
    /// </summary>
    private static readonly DateTime Day1 = new DateTime(2026, 3, 1, 10, 0, 0);

    /// <summary>A launch at server time now: a new MyGameInfo over the saved data, then Init.</summary>
    internal static void Launch(DateTime now)
    {
        // Nulling the private static field makes the next access build a new object; if the field
        // is renamed, GetField returns null and SetValue throws a NullReferenceException.
        typeof(MyGameInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ServerClock.ServerDateTime.Value = now;
        MyGameInfo.instance.Init();
    }

    private static List<int> Tasks()
    {
        return Enumerable.Range(0, 5).Select(MyGameInfo.instance.GetTodayTaskId).ToList();
    }

    [Fact]
    public void FirstLaunch_SetsFiveDistinctTasksAndTheDay()
    {
        TestGame.Fresh();
        Launch(Day1);
        // A first launch records its own time as the online date.
        Assert.True(MyGameInfo.instance.isFirstLoging);
        Assert.Equal(Day1.ToString(), MyGameInfo.instance.OnlineDataTime);
        List<int> tasks = Tasks();
        Assert.Equal(5, tasks.Distinct().Count());
        // Ids are drawn from 1 to 8 and the five slots all differ.
        Assert.All(tasks, id => Assert.InRange(id, 1, 8));
    }

    [Fact]
    public void LaterLaunch_SameDayKeepsCounters_NewDayResetsThemAndRerollsTasks()
    {
        TestGame.Fresh();
        Launch(Day1);
        MyGameInfo g = MyGameInfo.instance;
        g.TodayVideo = 7;
        g.Todaylevel = 3;
        g.DayLotteryTime = 4;
        g.TodayLottery = 3;
        g.RemoveTile2 = 60;
        PigMoneyData.instance.TodayDayPigMoney = 2;
        for (int i = 0; i < 5; i++)
        {
            g.SetTodayTaskId(i, 8); // one id in every slot: a reroll gives five distinct ones
        }

        Launch(Day1.AddHours(13.9)); // 23:54, same day
        g = MyGameInfo.instance;
        Assert.False(g.isFirstLoging);
        // Same day: every counter is kept and OnLineDays stays at 1, so it counts days, not
        // launches.
        Assert.Equal(new[] { 7, 3, 4, 3, 60, 1 }, new[] { g.TodayVideo, g.Todaylevel, g.DayLotteryTime, g.TodayLottery, g.RemoveTile2, g.OnLineDays });
        Assert.All(Tasks(), id => Assert.Equal(8, id));
        // The online date keeps the first launch's time, not 23:54.
        Assert.Equal(Day1.ToString(), g.OnlineDataTime);

        DateTime day2 = Day1.AddHours(14.5); // 00:30 the next day
        Launch(day2);
        g = MyGameInfo.instance;
        // New day: the counters go back to 0 and OnLineDays rises to 2.
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 2 }, new[] { g.TodayVideo, g.Todaylevel, g.DayLotteryTime, g.TodayLottery, g.RemoveTile2, g.OnLineDays });
        // Yesterday's pig money, 2, moves to LastDayPigMoney and today's starts over at 0.
        Assert.Equal(2f, PigMoneyData.instance.LastDayPigMoney);
        Assert.Equal(0f, PigMoneyData.instance.TodayDayPigMoney);
        // After the all-8 setup, five distinct ids in 1..8 can only mean the tasks were drawn
        // again.
        Assert.Equal(5, Tasks().Where(id => id >= 1 && id <= 8).Distinct().Count());
        Assert.Equal(day2.ToString(), g.OnlineDataTime);
    }

    [Fact]
    public void NewDay_ClearsYesterdaysClaims()
    {
        TestGame.Fresh();
        Launch(Day1);
        // Slot 0 is claimed on day 1; the next day's launch drops the claim.
        MyGameInfo.instance.SetTodayTask(0);
        Launch(Day1.AddDays(1));
        Assert.False(MyGameInfo.instance.IsGetTodayTask(0));
    }

    [Fact]
    public void Tasks_DrawEveryIdOfTheTable()
    {
        TestGame.Fresh();
        var seen = new HashSet<int>();
        // 40 days of five draws each; every id from 1 to 8 has to come up at least once.
        for (int day = 0; day < 40; day++)
        {
            Launch(Day1.AddDays(day));
            seen.UnionWith(Tasks());
        }
        Assert.Equal(Enumerable.Range(1, 8), seen.OrderBy(id => id));
    }

    [Fact]
    public void NewcomerDays_EachFullyClaimedRowUnlocksOneDay_HoweverOftenChecked()
    {
        TestGame.Fresh();
        Launch(Day1);
        MyGameInfo g = MyGameInfo.instance;
        g.OnLineDays = 9;
        string[] types = { "levelTask", "videoTask", "propTask", "cashTask" };
        foreach (string type in types)
        {
            g.GetNewTask(0, type);
        }
        g.UpdateNewWD();
        // A second UpdateNewWD for the same claimed row unlocks nothing more: currPropDay ends at
        // 2.
        g.UpdateNewWD();
        Assert.Equal(2, g.currPropDay);

        for (int day = 1; day < g.newMenConfigs.Count; day++)
        {
            foreach (string type in types)
            {
                g.GetNewTask(day, type);
            }
        }
        // Claiming every row puts currPropDay one past the last row, at newMenConfigs.Count + 1.
        g.UpdateNewWD();
        Assert.Equal(g.newMenConfigs.Count + 1, g.currPropDay);
    }

    [Fact]
    public void DayTaskHint_ShowsForADoneUnclaimedSlotOnly()
    {
        TestGame.Fresh();
        Launch(Day1);
        MyGameInfo g = MyGameInfo.instance;
        int[] ids = { 1, 7, 5, 2, 3 }; // tiles of colour 1, videos, sign-in, colours 2 and 3
        for (int i = 0; i < 5; i++)
        {
            g.SetTodayTaskId(i, ids[i]);
        }

        // The colour-1 tile task in slot 0 needs 50: 49 gives no hint, 50 does, and claiming the
        // slot clears it.
        g.RemoveTile1 = 49;
        g.UpdateDayTasks();
        Assert.False(g.DayTaskHint.Value);
        g.RemoveTile1 = 50;
        g.UpdateDayTasks();
        Assert.True(g.DayTaskHint.Value);
        g.SetTodayTask(0);
        g.UpdateDayTasks();
        Assert.False(g.DayTaskHint.Value);

        g.TodayVideo = 5; // the setter checks the tasks again
        Assert.True(g.DayTaskHint.Value);
        g.SetTodayTask(1);
        g.UpdateDayTasks();
        Assert.False(g.DayTaskHint.Value);

        g.SiginDataTime = Day1.AddDays(-1).ToString(); // signed in yesterday only
        // A sign-in yesterday does not complete the sign-in task while today's date does, and this
        // setter rechecks the tasks just as TodayVideo's does.
        Assert.False(g.DayTaskHint.Value);
        g.SiginDataTime = Day1.ToString();
        Assert.True(g.DayTaskHint.Value);
    }
}
