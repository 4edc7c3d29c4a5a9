/*
 * Plays levels the way a player would, by tapping cells on screen. GroupedTiles scans the board in
 * tileEntities for cells that have a same-type side neighbour. Tap turns a tile's world position
 * into a screen tap followed by a 1.5 s wait, and PlayToEnd keeps tapping the first grouped cell
 * until the scene reports gameFinished. The tests then check level text, goal score, saved
 * progress and the popups shown after a win or a loss.
 */
using System.Collections.Generic;
using System.Linq;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;
using DalnoRa.Game.Scenes;
using UnityEngine;
using Xunit;

/// <summary>A level played as a player plays it: through the start program, from the loading screen to its end.</summary>
public class PlayLevelTests
{
    private static GameScene Scene => TestGame.Find<GameScene>();

    private static BlockType TypeAt(GameObject tile) => tile.GetComponent<Block>().type;

    /// <summary>The cells of the board that share a side with a tile of the same colour.</summary>
    private static List<GameObject> GroupedTiles()
    {
        GameScene scene = Scene;
        List<GameObject> grouped = new List<GameObject>();
        for (int i = 0; i < scene.tileEntities.Count; i++)
        {
            GameObject tile = scene.tileEntities[i];
            if (tile == null)
            {
                continue;
            }
            // Cells are stored row by row: with width 10, index 23 is x 3, y 2.
            int x = i % scene.width, y = i / scene.width;
            // Left, right, lower and upper neighbours are listed; edge cells get -1 in place of a
            // neighbour that would wrap to another row, so with width 10, index 9 has no right
            // neighbour even though index 10 exists.
            foreach (int n in new[] { x > 0 ? i - 1 : -1, x < scene.width - 1 ? i + 1 : -1, y > 0 ? i - scene.width : -1, y < scene.height - 1 ? i + scene.width : -1 })
            {
                if (n >= 0 && scene.tileEntities[n] != null && TypeAt(scene.tileEntities[n]) == TypeAt(tile))
                {
                    grouped.Add(tile);
                    break;
                }
            }
        }
        return grouped;
    }

    private static string Tap(GameObject tile)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(tile.transform.position);
        // Screen coordinates are rounded to whole pixels, and the 1.5 s wait lets the clear and
        // the falling tiles settle.
        return $"tap {p.x:0} {p.y:0}\nwait 1.5";
    }

    /// <summary>Taps groups until none is left and the end of the level has been shown.</summary>
    private static void PlayToEnd(Start.Host host)
    {
        while (!Scene.gameFinished)
        {
            // The board is scanned again on every pass, because each clear moves tiles.
            host.Run(Tap(GroupedTiles()[0]));
        }
        // The 30 s wait lets the end-of-level sequence and its popup appear.
        host.Run("wait 30");
    }

    [Fact]
    public void StartReachesLevelOneWithItsGoal()
    {
        Start.Host host = TestGame.Open("LoadingScene");
        // The bar fills from empty over 1.5 s.
        UnityEngine.UI.Image bar = TestGame.Find<LoadingScene>().imgPro;
        // Halfway through the 1.5 s fill, the bar should be near half full.
        host.Run("wait 0.75");
        Assert.InRange(bar.fillAmount, 0.4f, 0.6f);
        string screen = host.Run("wait 8.25\nscreen");

        Assert.Contains("scene: GameScene", screen);
        Assert.Contains("levelText: 第1关", screen);
        Assert.Contains("txtGoalScore: 1000", screen);
        // The screen dump lists one tile-pool sprite for each of the 100 cells.
        Assert.Equal(100, screen.Split('\n').Count(l => l.StartsWith("sprite GamePools/TilePool")));
        // The clock answered and MyGameInfo.Init set today's tasks.
        Assert.NotEqual(0, MyGameInfo.instance.GetTodayTaskId(0));
    }

    [Fact]
    public void TapOnGroupClearsItAndScoresIt_LoneTileClearsNothing()
    {
        Start.Host host = TestGame.Open("GameScene", TestGame.InitToday);
        host.Run("wait 7");
        // A lone tile has no same-type side neighbour, so tapping it clears nothing and the score
        // stays 0.
        GameObject lone = Scene.tileEntities.First(t => !GroupedTiles().Contains(t));
        host.Run(Tap(lone));
        Assert.Equal(100, Scene.tileEntities.Count(t => t != null));
        Assert.Equal("0", Scene.gameUi.txtAllSocres.text);

        List<GameObject> group = new List<GameObject>();
        GameObject tapped = GroupedTiles()[0];
        int index = Scene.tileEntities.IndexOf(tapped);
        host.Run(Tap(tapped));
        int cleared = 100 - Scene.tileEntities.Count(t => t != null);
        // The score is the sum of the first `cleared` addScore entries; clearing 3 tiles adds
        // entries 0, 1 and 2.
        int score = ConfigMgr.Instance.scoreConfigs.Take(cleared).Sum(c => c.addScore);

        Assert.True(cleared >= 2);
        Assert.Equal(score.ToString(), Scene.gameUi.txtAllSocres.text);
        Assert.Equal($"{cleared}连消{score}分", Scene.gameUi.txtHitTimes.text);
    }

    [Fact]
    public void WonLevelSavesTheNextAndStartsItThroughTheRedPopups()
    {
        // Seed 3 fixes the board, so the greedy play in PlayToEnd wins level 1.
        Start.Host host = TestGame.Open("GameScene", () => { TestGame.InitToday(); UnityEngine.Random.InitState(3); });
        host.Run("wait 7");
        PlayToEnd(host);

        Assert.Equal(2, PlayerPrefs.GetInt("next_level"));
        // Alllevel counts cleared levels: 1 after the first win, while next_level already points
        // to 2.
        Assert.Equal(1, MyGameInfo.instance.Alllevel);
        Assert.NotNull(TestGame.Find<OpenRedPopup3>());
        string screen = host.Run("click btnOpen\nwait 3\nclick btnClose2\nwait 9\nscreen");

        Assert.Contains("levelText: 第2关", screen);
        Assert.Contains("txtGoalScore: 2500", screen);
        // The balance equals newRed, so the red popups in this sequence credited exactly that
        // amount.
        Assert.Equal(MyGameInfo.instance.newRed, MyGameInfo.instance.GameRmb);
    }

    [Fact]
    public void LostLevelOpensFailedPopupWhoseReplayStartsLevelOne()
    {
        // Starting at level 60, greedy play ends in a loss.
        Start.Host host = TestGame.Open("GameScene", () => { TestGame.InitToday(); PlayerPrefs.SetInt("next_level", 60); });
        host.Run("wait 7");
        PlayToEnd(host);

        Assert.NotNull(TestGame.Find<FailedPopup>());
        // A loss leaves next_level untouched, yet Replay restarts level 1 with a score of 0.
        Assert.Equal(60, PlayerPrefs.GetInt("next_level"));
        string screen = host.Run("click btnReplay\nwait 9\nscreen");

        Assert.Null(TestGame.Find<FailedPopup>());
        Assert.Contains("levelText: 第1关", screen);
        Assert.Contains("txtGoalScore: 1000", screen);
        Assert.Contains("txtAllSocres: 0", screen);
    }
}
