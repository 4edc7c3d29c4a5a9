/*
 * Checks two progress stores against their saved state. RedSchduleInfoMgr adds progress to a saved
 * total that halts at the end of the earliest line not yet withdrawn. ShareRedSchduleData counts
 * watched videos, capped per day, into several tiers whose bars and paid withdrawals are tracked
 * separately. Each test calls TestGame.Fresh first so the singletons and PlayerPrefs start empty;
 * otherwise totals from earlier tests would leak in.
 */
using Xunit;

/// <summary>The red-envelope lines (RedSchduleInfoMgr) and the video-reward tiers (ShareRedSchduleData).</summary>
public class RedSchduleTests
{
    [Fact]
    public void AddSchdule_AddsToTheTotalAndPushesIt()
    {
        TestGame.Fresh();
        RedSchduleInfoMgr mgr = RedSchduleInfoMgr.RedSchdule;
        mgr.AddSchdule(30);
        mgr.AddSchdule(12.5f);
        Assert.Equal(42.5f, mgr.MCommonData.Schdule);
        Assert.Equal(42.5f, mgr.NowSchdule.Value);
        // startSchdule holds the total before the latest call (30), and addSchdule holds the
        // amount that call actually added (12.5).
        Assert.Equal(30f, mgr.startSchdule);
        Assert.Equal(12.5f, mgr.addSchdule);
        Assert.Equal(42.5f, new RedSchduleInfoMgr().MCommonData.Schdule); // kept for the next launch
    }

    [Fact]
    public void AddSchdule_StopsAtTheEndOfTheFirstLineNotWithdrawn()
    {
        TestGame.Fresh();
        RedSchduleInfoMgr mgr = RedSchduleInfoMgr.RedSchdule;
        mgr.AddSchdule(90);
        mgr.UpdateWithdrawInfo(2, true); // a later line withdrawn does not lift the stop
        mgr.AddSchdule(25);
        Assert.Equal(100f, mgr.MCommonData.Schdule);
        Assert.Equal(10f, mgr.addSchdule);
        mgr.AddSchdule(5);
        Assert.Equal(100f, mgr.MCommonData.Schdule);
        Assert.Equal(0f, mgr.addSchdule);
        // A negative amount leaves the capped total at 100 as well.
        mgr.AddSchdule(-30);
        Assert.Equal(100f, mgr.MCommonData.Schdule);
    }

    [Fact]
    public void Withdraw_MarksTheLineOnce_ThenProgressMovesOnToTheNextStop()
    {
        TestGame.Fresh();
        RedSchduleInfoMgr mgr = RedSchduleInfoMgr.RedSchdule;
        mgr.AddSchdule(100);
        mgr.UpdateWithdrawInfo(1, true);
        // Withdrawing the same line again does not raise WDTimes past 1.
        mgr.UpdateWithdrawInfo(1, true);
        Assert.True(mgr.IsWithdrawed(1));
        Assert.Equal(1, mgr.MCommonData.WDTimes);

        mgr.AddSchdule(30);
        Assert.Equal(1f, mgr.GetSchdule(1));
        Assert.Equal(0.3f, mgr.GetSchdule(2), 4);
        Assert.Equal(0f, mgr.GetSchdule(3));
        mgr.AddSchdule(200); // line 2 not withdrawn: stops at 200
        Assert.Equal(200f, mgr.MCommonData.Schdule);

        // Passing false undoes the mark and takes WDTimes back down.
        mgr.UpdateWithdrawInfo(1, false);
        Assert.False(mgr.IsWithdrawed(1));
        Assert.Equal(0, mgr.MCommonData.WDTimes);

        // Thirty lines withdrawn lift the cap to 3000, which AddSchdule(5000) reaches.
        for (int line = 1; line <= 30; line++)
        {
            mgr.UpdateWithdrawInfo(line, true);
        }
        mgr.AddSchdule(5000); // all withdrawn: the end of the last line
        Assert.Equal(3000f, mgr.MCommonData.Schdule);
        Assert.Equal(30, mgr.MCommonData.WDTimes);
    }

    [Fact]
    public void ShareVideos_FillEveryTiersBar()
    {
        TestGame.Fresh();
        ShareRedSchduleData share = ShareRedSchduleData.Instance;
        // Each video counts toward every tier at once; a bar's value is videos divided by that
        // tier's size, e.g. 4 / 25 = 0.16.
        share.AddVideoNumbers(4);
        Assert.Equal(0.4f, share.GetNowSchdule(1), 4);   // 10 a bar
        Assert.Equal(0.16f, share.GetNowSchdule(2), 4);  // 25 a bar
        Assert.Equal(0.04f, share.GetNowSchdule(3), 4);  // 100 a bar
        Assert.Equal(0f, share.GetNowSchdule(9));        // no such tier
    }

    [Fact]
    public void ShareVideos_AreLimitedByTodaysRemainingVideos_RenewedNextDay()
    {
        TestGame.Fresh();
        ShareRedSchduleData share = ShareRedSchduleData.Instance;
        share.AddVideoNumbers(15);
        // A negative count does not give videos back: 20 - 15 leaves 5.
        share.AddVideoNumbers(-3);
        Assert.Equal(5, share.mCommonData.MDaydata.RemainVideos);
        // Only 5 of these 8 are counted and the next call adds none, so the total is 20 and tier 1
        // reads 2, a bar value above 1.
        share.AddVideoNumbers(8);
        Assert.Equal(0, share.mCommonData.MDaydata.RemainVideos);
        share.AddVideoNumbers(1);
        Assert.Equal(2f, share.GetNowSchdule(1)); // 20 videos

        // Moving today forward one day renews the allowance to 20 without any call on share.
        MyGameInfo.instance.today = MyGameInfo.instance.today.AddDays(1);
        Assert.Equal(20, share.mCommonData.MDaydata.RemainVideos);
        share.AddVideoNumbers(1);
        Assert.Equal(2.1f, share.GetNowSchdule(1), 4);
    }

    [Fact]
    public void ShareWithdraw_CountsPaidOnes_DoneWhenEveryKeyIsUsed()
    {
        TestGame.Fresh();
        ShareRedSchduleData share = ShareRedSchduleData.Instance;
        share.UpdateWithdrawInfo(2, false); // refused
        Assert.Equal(0, share.GetWDTimes(2));
        // Only paid withdrawals count; tier 2 needs three of them and tier 3 one before
        // IsWithdrawed turns true.
        share.UpdateWithdrawInfo(2, true);
        share.UpdateWithdrawInfo(2, true);
        Assert.Equal(2, share.GetWDTimes(2));
        Assert.False(share.IsWithdrawed(2)); // 3 keys
        share.UpdateWithdrawInfo(2, true);
        Assert.True(share.IsWithdrawed(2));
        Assert.Equal(0, share.GetWDTimes(3));
        Assert.False(share.IsWithdrawed(3));
        share.UpdateWithdrawInfo(3, true);
        Assert.True(share.IsWithdrawed(3)); // 1 key
        Assert.False(share.IsWithdrawed(9)); // no such tier
    }
}
