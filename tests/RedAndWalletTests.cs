/*
 * Opens GameScene with isNew and isFirstRed set before the scene starts, then claims red envelopes
 * from its buttons, tiles and popups. Claim snapshots the balance and Schdule, runs the commands
 * that open a red, and checks that RedTwoPopup, the level gold and the progress texts report
 * exactly those gains before it closes the popup. Withdraw tests switch WithdrawPays on only
 * inside try/finally, so later tests still see withdrawals refused.
 */
using System;
using System.Linq;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;
using DalnoRa.Game.Scenes;
using DalnoRa.Game.UI;
using UnityEngine;
using Xunit;

/// <summary>The red envelopes, the red progress and the wallet, reached from GameScene's buttons.</summary>
public class RedAndWalletTests
{
    private static RedSchduleInfoMgr Reds => RedSchduleInfoMgr.RedSchdule;

    private static Start.Host OpenGame(Action setup = null)
    {
        return TestGame.Open("GameScene", () =>
        {
            TestGame.InitToday();
            PlayerPrefs.SetInt("isNew", 1);
            PlayerPrefs.SetInt("isFirstRed", 1);
            setup?.Invoke();
        });
    }

    /// <summary>Runs the commands that open a red, then checks RedTwoPopup tells what the balance and progress gained.</summary>
    private static string Claim(Start.Host host, string commands)
    {
        // Snapshots are taken before the commands run, so the gains can be measured from them.
        float rmb = MyGameInfo.instance.GameRmb, schdule = Reds.MCommonData.Schdule;
        string screen = host.Run(commands + "\nwait 3\nscreen");
        // Ending the popups line at a newline makes RedTwoPopup the only open popup.
        Assert.Contains("popups: RedTwoPopup(Clone)\n", screen);
        float added = MyGameInfo.instance.GameRmb - rmb;
        Assert.True(added > 0);
        // The gain is formatted to two decimals to match the display; a gain of 0.3 shows as 0.30.
        Assert.Contains($"RedTwoPopup(Clone)/txtAdd: {added:f2}元已存入", screen);
        Assert.Contains($"RedTwoPopup(Clone)/txtHave: {MyGameInfo.instance.GameRmb:f2}元", screen);
        Assert.Contains($"txtLevelGold: {MyGameInfo.instance.GameRmb:f2}元", screen);
        Assert.True(Reds.MCommonData.Schdule > schdule);
        // The progress gain is shown with a plus sign and two decimals.
        Assert.Contains($"txtProAdd: +{Reds.MCommonData.Schdule - schdule:f2}%", screen);
        Assert.Contains($"txtLevelPro: {Reds.MCommonData.Schdule:f2}%", screen);
        host.Run("click btnClose2\nwait 1");
        Assert.Null(TestGame.Find<RedTwoPopup>());
        return screen;
    }

    [Fact]
    public void ClearedRedTile_OpensTheRedAndCreditsIt()
    {
        Start.Host host = OpenGame(() =>
        {
            PlayerPrefs.SetInt("Alllevel", 2);
            PlayerPrefs.SetInt("next_level", 3);
            // Seed 1 fixes the level 3 board so that red tiles appear on it.
            UnityEngine.Random.InitState(1);
        });
        host.Run("wait 7");
        GameScene scene = TestGame.Find<GameScene>();
        var tiles = scene.tileEntities;
        var reds = tiles.Where(t => t.GetComponent<ColorTile>().isRed).ToList();
        Assert.NotEmpty(reds);
        // Every red tile shows its Red child.
        Assert.All(reds, t => Assert.True(t.transform.Find("Red").gameObject.activeSelf));
        GameObject red = reds.First(t =>
        {
            int i = tiles.IndexOf(t);
            // Picks a red tile with a same-type side neighbour, so the tap clears it. The
            // column-difference check rejects an i-1 or i+1 that wraps to another row, whose
            // column differs by width-1.
            return new[] { i - 1, i + 1, i - scene.width, i + scene.width }.Any(n => n >= 0 && n < tiles.Count
                && Math.Abs(n % scene.width - i % scene.width) <= 1
                && tiles[n].GetComponent<Block>().type == t.GetComponent<Block>().type);
        });
        Vector3 p = Camera.main.WorldToScreenPoint(red.transform.position);
        string screen = host.Run($"tap {p.x:0} {p.y:0}\nwait 1\nscreen");
        Assert.Contains("popups: OpenRedPopup3(Clone)\n", screen);
        Assert.Contains("txtType: 现金红包", screen);
        Claim(host, "click btnOpen");
    }

    [Fact]
    public void StoredRedsButton_OpensARedWhileOneIsHeld()
    {
        // One stored red is available at the start; after it is claimed the count is 0, and
        // another click opens nothing.
        Start.Host host = OpenGame(() => MyGameInfo.instance.HaveClickRed = 1);
        host.Run("wait 7");
        string screen = Claim(host, "click imgClickRed\nwait 1\nclick btnOpen");
        Assert.Contains("txtHaveRed: 0", screen);
        Assert.Equal(0, MyGameInfo.instance.HaveClickRed);

        host.Run("click imgClickRed\nwait 1");
        Assert.Null(TestGame.Find<OpenRedPopup3>());
    }

    [Fact]
    public void TimedRed_PaysWhenDue_ThenCountsDownAgain()
    {
        Start.Host host = OpenGame();
        Assert.Contains("limitWDText: 可领取", host.Run("wait 7\nscreen"));
        string screen = Claim(host, "click btnLimt");
        // After a claim the countdown restarts, and the text starts with 00:5, so under a minute
        // remains.
        Assert.Contains("limitWDText: 00:5", screen);

        screen = host.Run("click btnLimt\nwait 0.5\nscreen");
        // An early click opens no popup and only shows a toast.
        Assert.Contains("popups: \n", screen);
        Assert.Contains("Toast: 还需稍等片刻才能领取红包哦。", screen);
        Assert.Contains("limitWDText: 可领取！", host.Run("wait 60\nscreen"));
    }

    [Fact]
    public void BubbleRed_PaysThenHidesTheBubbleForTenSeconds()
    {
        Start.Host host = OpenGame();
        host.Run("wait 7");
        // Claim's waits plus the close take 4 s, so the following 7 s wait passes the 10 s hide.
        Claim(host, "click btnPao");
        GameObject bubble = TestGame.Find<GameUi>().btnPao;
        Assert.False(bubble.activeSelf);
        host.Run("wait 7");
        Assert.True(bubble.activeSelf);

        // Line 1 withdrawn, the next red ends line 2: the bar fills to full, and closes.
        Reds.UpdateWithdrawInfo(1, true);
        Reds.AddSchdule(199.99f - Reds.MCommonData.Schdule);
        string screen = host.Run("click btnPao\nwait 3\nscreen");
        Assert.Equal(200f, Reds.MCommonData.Schdule);
        Assert.Contains("RedTwoPopup(Clone)/Progress/txtPro: 100.00%", screen);
        Assert.Contains("popups: \n", host.Run("click btnClose2\nwait 1\nscreen"));
    }

    [Fact]
    public void Wallet_ShowsBalanceAndFirstOpenLine_WithdrawsOnlyWhenPaid_QuestionListsTheRules()
    {
        Start.Host host = OpenGame(() =>
        {
            MyGameInfo.instance.GameRmb = 3.5f;
            // A progress of 100 fills the first tier line.
            Reds.AddSchdule(100);
        });
        string screen = host.Run("wait 7\nclick btnLevelWD\nwait 1\nscreen");
        Assert.Contains("WalletPopup(Clone)/txtIcon: 3.50<size=22>元</size>", screen);
        Assert.Contains("WalletPopup(Clone)/Progress/txtPro: 100.00%", screen);
        Assert.Contains("Tiers/tgl03/imgTimes/txtTimes: 剩余10次", screen);
        WalletPopup wallet = TestGame.Find<WalletPopup>();
        // tgl04 stays locked, with no times badge, until the tier before it has been withdrawn.
        Assert.True(wallet.tgl04.transform.Find("imgLock").gameObject.activeSelf);
        Assert.False(wallet.tgl04.transform.Find("imgTimes").gameObject.activeSelf);

        // While WithdrawPays is off, the withdraw click changes neither the withdrawn state nor
        // the count.
        host.Run("click btnWD\nwait 0.5");
        Assert.False(Reds.IsWithdrawed(1));
        Assert.Equal(0, Reds.MCommonData.WDTimes);

        WeChatContral.Instance.WithdrawPays = true;
        try
        {
            screen = host.Run("click btnWD\nwait 0.5\nscreen");
        }
        finally
        {
            WeChatContral.Instance.WithdrawPays = false;
        }
        Assert.True(Reds.IsWithdrawed(1));
        Assert.Equal(1, Reds.MCommonData.WDTimes);
        Assert.Equal(1, MyGameInfo.instance.AllWithDraw);
        Assert.Contains("Toast: 提现成功，请留意微信信息！", screen);
        // A paid withdrawal resets the shown progress to 0 and lowers the tier's remaining count
        // from 10 to 9.
        Assert.Contains("WalletPopup(Clone)/Progress/txtPro: 0.00%", screen);
        Assert.Contains("txtTimes: 剩余9次", screen);

        screen = host.Run("click QuestionBtn\nwait 0.5\nscreen");
        Assert.Contains("popups: WalletPopup(Clone), RulePanel(Clone)\n", screen);
        // The rule panel lists four rows.
        Assert.Equal(4, screen.Split('\n').Count(l => l.Contains("RulePanel(Clone)/Scroll/Content/Row")));
        Assert.Contains("Content/Row(Clone): 4.当前红包进度达到100%时，下一档红包进度才会增加。", screen);
        Assert.Contains("popups: WalletPopup(Clone)\n", host.Run("click KnowBtn\nwait 0.5\nscreen"));
    }

    [Fact]
    public void WalletTiers_LockedTierFallsBack_ShortProgressOrBalanceRefuses_HundredOpensTheHint()
    {
        Start.Host host = OpenGame(() => MyGameInfo.instance.GameRmb = 120f);
        host.Run("wait 7\nclick btnLevelWD\nwait 1");
        WalletPopup wallet = TestGame.Find<WalletPopup>();
        // Clicking the locked tier shows a toast and leaves tgl03 selected.
        Assert.Contains("Toast: 请先提现上一档额度。", host.Run("click tgl04\nwait 0.2\nscreen"));
        Assert.True(wallet.tgl03.isOn);
        // Progress is 0 here, so the withdrawal is refused even with a balance of 120; tgl50 is
        // then refused on balance.
        Assert.Contains("Toast: 提现进度不足。", host.Run("click btnWD\nwait 0.2\nscreen"));
        Assert.Contains("Toast: 余额不足。", host.Run("click tgl50\nclick btnWD\nwait 0.2\nscreen"));

        // With tgl20, the withdraw click opens the hint popup instead of paying.
        string screen = host.Run("click tgl20\nclick btnWD\nwait 0.5\nscreen");
        Assert.Contains("popups: WalletPopup(Clone), WDHintPopup(Clone)\n", screen);
        Assert.Contains("WDHintPopup(Clone)/txtHint: 需连续签到（0/30）天，\\n每日看（0/20）视频。", screen);
        // A video click raises the hint's video count from 0 to 1.
        Assert.Contains("每日看（1/20）视频", host.Run("click btnVideo\nwait 0.5\nscreen"));
        Assert.Contains("popups: WalletPopup(Clone)\n", host.Run("click WDHintPopup(Clone)/btnClose\nwait 0.5\nscreen"));
    }

    [Fact]
    public void WithdrawPopup_FromBothButtons_ShowsTheBalanceAndRefuses()
    {
        Start.Host host = OpenGame(() => MyGameInfo.instance.GameRmb = 2.5f);
        host.Run("wait 7");
        // Both buttons open the same WithdrawPopup, and a balance of 2.5 is refused each time.
        foreach (string button in new[] { "btnGameWD", "Buttons/btnWD" })
        {
            string screen = host.Run($"click {button}\nwait 0.5\nclick WithdrawPopup(Clone)/btnWD\nwait 0.2\nscreen");
            Assert.Contains("WithdrawPopup(Clone)/txtGold: 2.50元", screen);
            Assert.Contains("Toast: 余额不足，继续游戏，赚取红包！", screen);
            Assert.Contains("popups: \n", host.Run("click WithdrawPopup(Clone)/btnClose\nwait 0.5\nscreen"));
        }
    }

    [Fact]
    public void SignIn_ShowsTheProgressItAddedInSchduleWD2()
    {
        Start.Host host = OpenGame();
        string screen = host.Run("wait 7\nclick Buttons/btnSigin\nwait 1\nclick SiginPopup(Clone)/btnSigin\nwait 3\nscreen");
        // A fresh save starts progress at 0, so the whole Schdule value is the gain from signing
        // in.
        float schdule = Reds.MCommonData.Schdule;
        Assert.True(schdule > 0);
        Assert.Contains($"SchduleWD_2(Clone)/SchduleAddValue: +{schdule:0.00}%", screen);
        Assert.Contains($"SchduleWD_2(Clone)/Slider/SliderText: {schdule:0.00}%", screen);
        Assert.Contains("popups: SiginPopup(Clone)\n", host.Run("click SchduleWD_2(Clone)/CloseBtn\nwait 0.5\nscreen"));
    }
}
