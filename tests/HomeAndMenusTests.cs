/*
 * Opens the home, game and level scenes through TestGame.Open and drives them with host script
 * commands (click, key, tap, wait, screen). The checks read the screen dump, saved PlayerPrefs and
 * the scene's popup stack. OpenHome seeds today's data and sets isNew to 1 through the setup
 * callback given to Open, while the GameScene tests leave isNew unset, which makes Home lead
 * straight back into play.
 */
using System.Linq;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using UnityEngine;
using Xunit;

/// <summary>The home scene, the level map, settings, pause and exit, driven through the start program.</summary>
public class HomeAndMenusTests
{
    /// <summary>
    /// Popup names are returned in the order of currentPopups, with "(Clone)" removed so they match
    /// prefab names.
    /// </summary>
    private static string[] PopupNames() =>
        TestGame.Find<BaseScene>().currentPopups.Select(p => p.name.Replace("(Clone)", "")).ToArray();

    /// <summary>A player past the first red envelope, on the home scene.</summary>
    private static Start.Host OpenHome(System.Action setup = null)
    {
        return TestGame.Open("HomeScene", () =>
        {
            TestGame.InitToday();
            PlayerPrefs.SetInt("isNew", 1);
            setup?.Invoke();
        });
    }

    [Fact]
    public void HomeShowsLevelAndProgressAndItsButtonsOpenTheirPopups()
    {
        Start.Host host = OpenHome(() =>
        {
            // Four cleared levels show as 5 on the play button, and 37.5 progress shows as 37.50%.
            PlayerPrefs.SetInt("Alllevel", 4);
            RedSchduleInfoMgr.RedSchdule.AddSchdule(37.5f);
        });
        string screen = host.Run("wait 0.1\nscreen");
        Assert.Contains("text Canvas/btnPlay/txtLevel: 5", screen);
        Assert.Contains("text Canvas/Buttons/btnWD/txtLevelPrro: 37.50%", screen);

        // Not signed in today: sign-in opens by itself; then each button opens its popup.
        string[] buttons = { "Top/btnSetting", "Buttons/btnLottery", "Buttons/btnWD", "Buttons/btnSigin", "Buttons/btnNewWD",
            "Buttons/btnDayTask", "Buttons/btnFH", "Buttons/btnPig", "Buttons/btnOverLevel" };
        // All buttons are clicked in one run. Sign-in is already open because the player has not
        // signed in today, btnFH opens ShareSchdulePanel, and btnWD opens WalletPopup.
        host.Run(string.Join("\n", buttons.Select(b => "click Canvas/" + b)));
        Assert.Equal(new[] { "SiginPopup", "SettingPopup", "LottryPopup", "WalletPopup", "SiginPopup", "NewManPopup",
            "DayTaskPopup", "ShareSchdulePanel", "PigMoneyPopup", "OverLevelPopup" }, PopupNames());

        // The timed red is ready on a new save: it credits what RedTwoPopup says it deposits.
        float rmb = MyGameInfo.instance.GameRmb;
        // On a new save the timed red is ready, so the click pays straight away.
        string red = host.Run("click Canvas/Buttons/btnLimt\nwait 1\nscreen");
        float added = MyGameInfo.instance.GameRmb - rmb;
        Assert.True(added > 0);
        Assert.Contains($"RedTwoPopup(Clone)/txtAdd: {added:f2}元已存入", red);
        Assert.Contains($"RedTwoPopup(Clone)/txtHave: {MyGameInfo.instance.GameRmb:f2}元", red);

        Assert.Contains("scene: GameScene", host.Run("click Canvas/btnPlay\nwait 1\nscreen"));
    }

    [Fact]
    public void SettingsSlidersChangeWhatSaveKeeps()
    {
        Start.Host host = OpenHome();
        // Never saved, sound is off for SoundManager as for the popup: the home screen's sound button turns it on.
        host.Run("click Canvas/Top/btnSound");
        Assert.Equal(1, PlayerPrefs.GetInt("sound_enabled"));
        string help = host.Run("click Canvas/Top/btnSetting\nwait 0.1\nclick btnHelp\nwait 0.1\nscreen\nclick btnOk");
        Assert.Contains("AlertPopup(Clone)/bodyText: Do you need help?", help);

        // In the settings popup, sound is switched back off and music on; Save stores both and
        // closes the popup.
        host.Run("click btnSound\nclick btnMusic\nclick btnSave");
        Assert.Equal(0, PlayerPrefs.GetInt("sound_enabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("music_enabled"));
        Assert.DoesNotContain("SettingPopup", PopupNames());
    }

    [Fact]
    public void PauseRestartsTheBoardAndHomePlaysAtOnceForANewPlayer()
    {
        Start.Host host = TestGame.Open("GameScene", TestGame.InitToday);
        host.Run("wait 7");
        GameScene scene = TestGame.Find<GameScene>();
        // Tiles are tapped in index order until a tap clears a group, which leaves a null slot in
        // tileEntities.
        for (int i = 0; scene.tileEntities.All(t => t != null); i++)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(scene.tileEntities[i].transform.position);
            host.Run($"tap {p.x:0} {p.y:0}\nwait 1.5");
        }

        // Restart refills all 100 cells and resets the score text to 0.
        host.Run("click btnPause\nwait 0.1\nclick btnRestart\nwait 0.1");
        Assert.Equal(100, scene.tileEntities.Count(t => t != null));
        Assert.Equal("0", scene.gameUi.txtAllSocres.text);

        // isNew is 0: home opens, then plays level 1 again at once.
        Animator clickRed = scene.gameUi.imgClickRed.GetComponent<Animator>();
        // Without isNew, Home shows the home scene and then moves straight back to GameScene.
        Assert.Contains("scene: HomeScene", host.Run("wait 3\nclick btnPause\nwait 0.1\nclick btnHome\nwait 0.6\nscreen"));
        // The left scene's click-red hint no longer follows the count.
        bool enabled = clickRed.enabled;
        // Flipping the flag after the scene has been left must not reach the old Animator, which
        // shows its listener was dropped.
        MyGameInfo.instance.HaveClickRedHint.Value = !MyGameInfo.instance.HaveClickRedHint.Value;
        Assert.Equal(enabled, clickRed.enabled);
        Assert.Contains("scene: GameScene", host.Run("wait 1\nscreen"));
    }

    [Fact]
    public void EscapeOpensTheExitPopupWhoseConfirmQuits()
    {
        Start.Host host = TestGame.Open("GameScene", TestGame.InitToday);
        host.Run("wait 7\nkey escape\nwait 0.1");
        Assert.Equal(new[] { "ExitPopup" }, PopupNames());
        host.Run("click sure");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void AvatarMovesFromTheLastPlayedLevelToTheNextOne()
    {
        Start.Host host = TestGame.Open("LevelScene", () =>
        {
            // A last selected level of 1 with the next level unlocked puts the avatar at button 1,
            // ready to move to button 2.
            PlayerPrefs.SetInt("next_level", 2);
            PuzzleMatchManager.instance.lastSelectedLevel = 1;
            PuzzleMatchManager.instance.unlockedNextLevel = true;
        });
        Vector3 Button(int n) => Engine.AllObjects().Select(g => g.GetComponent<LevelButton>())
            .First(b => b != null && b.numLevel == n).transform.position;
        Transform avatar = TestGame.Find<LevelAvatar>().transform;
        // The avatar sits 0.75 units above its level button.
        Assert.Equal(Button(1) + new Vector3(0, 0.75f, 0), avatar.position);

        host.Run("wait 1.5");
        Assert.Equal(Button(2).x, avatar.position.x, 3);
        // After the move, x matches button 2 exactly, and the vertical offset is allowed from 0.74
        // to 0.91.
        Assert.InRange(avatar.position.y - Button(2).y, 0.74f, 0.91f);
    }
}
