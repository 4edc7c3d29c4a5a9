/*
 * Checks two kinds of game data without running a scene: the game configuration as read from its
 * JSON file, and the list of cells a colour bomb resolves on a board built by hand. The board test
 * fills the scene's tileEntities list row by row on a 4 × 3 board, so a cell's index is row × 4 +
 * column and the bomb at row 1, column 2 is index 6, the index passed to Resolve.
 */
using System.Collections.Generic;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using FullSerializer;
using UnityEngine;
using Xunit;

/// <summary>The game's configuration file and the colour bomb on a board.</summary>
public class BoardTests
{
    [Fact]
    public void GameConfiguration_LoadsFromItsFile_AsGameSceneDoes()
    {
        TestGame.Fresh();
        var config = FileUtils.LoadJsonFile<GameConfiguration>(new fsSerializer(), "game_configuration");
        Assert.Equal(6, config.boosterNeededMatches[BoosterType.HorizontalBomb]);
        Assert.Equal(7, config.boosterNeededMatches[BoosterType.VerticalBomb]);
        Assert.Equal(8, config.boosterNeededMatches[BoosterType.Dynamite]);
        Assert.Equal(9, config.boosterNeededMatches[BoosterType.ColorBomb]);
        Assert.Equal(100, config.GetBlockerScore(BlockerType.Ice));
        Assert.Equal(10, config.tileScore);
        Assert.Equal(1.2f, config.GetZoomLevel());
        Assert.Equal(new[] { 1, 2, 2 }, new[] { config.startCreate, config.createInvterval, config.initNum });

        // A file that does not exist gives null, not an exception.
        Assert.Null(FileUtils.LoadJsonFile<GameConfiguration>(new fsSerializer(), "no_such_file"));
    }

    /// <summary>
    /// Puts a block component of type T with the given block type on a new GameObject named after
    /// its index and appends it, so the order of calls fixes each tile's cell.
    /// </summary>
    private static GameObject Tile<T>(List<GameObject> board, BlockType type) where T : Block
    {
        var go = new GameObject("Tile" + board.Count);
        go.AddComponent<T>().type = type;
        board.Add(go);
        return go;
    }

    [Fact]
    public void ColorBomb_ResolvesEveryBlockOfItsColour_ThenItsOwnCell()
    {
        TestGame.Fresh();
        var holder = new GameObject("GameScene");
        holder.SetActive(false);
        GameScene scene = holder.AddComponent<GameScene>();
        scene.width = 4;
        scene.height = 3;
        var board = scene.tileEntities;
        // Row 0: B2 B1 B2 (empty)
        GameObject a = Tile<ColorTile>(board, BlockType.Block2);
        Tile<ColorTile>(board, BlockType.Block1);
        // b is a plain Block, not a ColorTile, yet it is hit, as is the red tile c below.
        GameObject b = Tile<Block>(board, BlockType.Block2);
        // Index 3 is a null cell, which Resolve passes over.
        board.Add(null);
        // Row 1: B3 B2(red) bomb(Block2) colour bomb(Block2)
        Tile<ColorTile>(board, BlockType.Block3);
        GameObject c = Tile<ColorTile>(board, BlockType.Block2);
        c.GetComponent<ColorTile>().isRed = true;
        var bombGo = new GameObject("Bomb");
        ColorBomb bomb = bombGo.AddComponent<ColorBomb>();
        bomb.bType = BlockType.Block2;
        board.Add(bombGo);
        // A second colour bomb with the same bType sits at index 7 and is not in the expected
        // result.
        var other = new GameObject("OtherBomb");
        other.AddComponent<ColorBomb>().bType = BlockType.Block2;
        board.Add(other);
        // Row 2: B4 B1 B2 B3
        Tile<ColorTile>(board, BlockType.Block4);
        Tile<ColorTile>(board, BlockType.Block1);
        GameObject d = Tile<ColorTile>(board, BlockType.Block2);
        Tile<ColorTile>(board, BlockType.Block3);

        // Matching cells come back in board order (0, 2, 5, 10), then the bomb's own index 6 last.
        List<GameObject> hit = bomb.Resolve(scene, 6);
        Assert.Equal(new[] { a, b, c, d, bombGo }, hit);

        // With Block4 only index 8 matches, again followed by the bomb itself.
        bomb.bType = BlockType.Block4;
        Assert.Equal(new[] { board[8], bombGo }, bomb.Resolve(scene, 6));
    }
}
