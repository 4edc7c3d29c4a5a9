using System.Collections.Generic;
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// A booster on the board. Cells are row-major: idx = x + y * scene.width, row 0 at the top.
    /// A horizontal bomb hits its row, a vertical bomb its column, dynamite the 3 × 3 square around
    /// it; ColorBomb overrides Resolve and ShowFx for its colour.
    /// </summary>
    public class Booster : TileEntity
    {
        /// <summary>
        /// The type of this booster.
        /// </summary>
        public BoosterType type;

        /// <summary>
        /// The combination this booster went off with, set by GameScene after ClickResolve.
        /// </summary>
        [HideInInspector]
        public ComeBoosterType comeType;

        /// <summary>
        /// Returns the objects in the cells this booster hits, its own cell included. Other
        /// boosters in those cells are listed too; GameScene sets them off in turn.
        /// </summary>
        public virtual List<GameObject> Resolve(GameScene scene, int idx)
        {
            var tiles = new List<GameObject>();
            int x = idx % scene.width;
            int y = idx / scene.width;
            switch (type)
            {
                case BoosterType.HorizontalBomb:
                    AddRow(tiles, scene, y);
                    break;

                case BoosterType.VerticalBomb:
                    AddColumn(tiles, scene, x);
                    break;

                case BoosterType.Dynamite:
                    AddSquare(tiles, scene, x, y, 1);
                    break;

                default:
                    AddTile(tiles, scene, x, y);
                    break;
            }
            return tiles;
        }

        /// <summary>
        /// Plays this booster's effect on its cell; the effect goes back to its pool by itself.
        /// </summary>
        public virtual void ShowFx(GamePools gamePools, GameScene scene, int idx)
        {
            ObjectPool pool;
            string sound;
            switch (type)
            {
                case BoosterType.HorizontalBomb:
                    pool = gamePools.horizontalBombParticlesPool;
                    sound = "LineBomb";
                    break;

                case BoosterType.VerticalBomb:
                    pool = gamePools.verticalBombParticlesPool;
                    sound = "LineBomb";
                    break;

                case BoosterType.Dynamite:
                    pool = gamePools.dynamiteParticlesPool;
                    sound = "Dynamite";
                    break;

                default:
                    pool = gamePools.colorBombParticlesPool;
                    sound = "ColorBomb";
                    break;
            }

            var particles = pool.GetObject();
            particles.AddComponent<AutoKillPooled>();
            particles.transform.position = scene.tilePositions[idx];
            foreach (var p in particles.GetComponentsInChildren<ParticleSystem>())
            {
                p.Play();
            }
            SoundManager.instance.PlaySound(sound);
        }

        /// <summary>
        /// Works out what a tap on this booster sets off. Every booster in the four cells next to
        /// it is taken in (added to usedBoosters) and the combination is reported through type:
        /// with a color bomb among them, two color bombs give ColorBombDouble, else dynamite gives
        /// DynamiteColorBomb, a horizontal bomb BombHColorBomb, a vertical bomb BombVColorBomb;
        /// without one, two dynamites give DynamiteDouble, dynamite and a line bomb DynamiteBomb,
        /// two line bombs BombDouble. list gets the cells hit: for the colour combinations the
        /// tiles of the color bomb's colour (each becomes a bomb), for ColorBombDouble every other
        /// tile, else the combination's area. With no neighbouring booster type is None and
        /// nothing is added.
        /// </summary>
        public void ClickResolve(GameScene scene, int idx, List<GameObject> list, out ComeBoosterType type, List<GameObject> usedBoosters)
        {
            type = ComeBoosterType.None;
            int x = idx % scene.width;
            int y = idx / scene.width;

            var partners = new List<Booster>();
            var neighbours = new List<TileDef>()
            {
                new TileDef(x, y - 1), new TileDef(x, y + 1), new TileDef(x - 1, y), new TileDef(x + 1, y)
            };
            foreach (var n in neighbours)
            {
                if (!IsValidTile(scene, n.x, n.y))
                    continue;
                var go = scene.tileEntities[n.x + n.y * scene.width];
                if (go == null || usedBoosters.Contains(go))
                    continue;
                var booster = go.GetComponent<Booster>();
                if (booster != null)
                {
                    partners.Add(booster);
                }
            }
            if (partners.Count == 0)
                return;

            // Counts over the tapped booster and the ones it takes in.
            var all = new List<Booster>(partners);
            all.Add(this);
            int colorBombs = 0, dynamites = 0, horizontals = 0, verticals = 0;
            ColorBomb colorBomb = null;
            foreach (var b in all)
            {
                switch (b.type)
                {
                    case BoosterType.ColorBomb:
                        colorBombs++;
                        // The tapped bomb's colour wins when it is a color bomb itself.
                        if (colorBomb == null || b == this)
                        {
                            colorBomb = b.GetComponent<ColorBomb>();
                        }
                        break;

                    case BoosterType.Dynamite:
                        dynamites++;
                        break;

                    case BoosterType.HorizontalBomb:
                        horizontals++;
                        break;

                    default:
                        verticals++;
                        break;
                }
            }

            if (colorBombs >= 2)
            {
                type = ComeBoosterType.ColorBombDouble;
            }
            else if (colorBombs == 1)
            {
                if (dynamites > 0)
                    type = ComeBoosterType.DynamiteColorBomb;
                else if (horizontals > 0)
                    type = ComeBoosterType.BombHColorBomb;
                else
                    type = ComeBoosterType.BombVColorBomb;
            }
            else if (dynamites >= 2)
            {
                type = ComeBoosterType.DynamiteDouble;
            }
            else if (dynamites == 1)
            {
                type = ComeBoosterType.DynamiteBomb;
            }
            else
            {
                type = ComeBoosterType.BombDouble;
            }

            foreach (var b in partners)
            {
                usedBoosters.Add(b.gameObject);
            }

            switch (type)
            {
                case ComeBoosterType.BombHColorBomb:
                case ComeBoosterType.BombVColorBomb:
                case ComeBoosterType.DynamiteColorBomb:
                    for (var i = 0; i < scene.height; i++)
                    {
                        for (var j = 0; j < scene.width; j++)
                        {
                            var tile = scene.tileEntities[j + i * scene.width];
                            if (tile == null)
                                continue;
                            var block = tile.GetComponent<Block>();
                            if (colorBomb != null && block != null && block.type == colorBomb.bType)
                            {
                                AddTile(list, scene, j, i);
                            }
                        }
                    }
                    break;

                case ComeBoosterType.ColorBombDouble:
                    for (var i = 0; i < scene.height; i++)
                    {
                        for (var j = 0; j < scene.width; j++)
                        {
                            var tile = scene.tileEntities[j + i * scene.width];
                            if (tile != null && tile != gameObject && !usedBoosters.Contains(tile))
                            {
                                AddTile(list, scene, j, i);
                            }
                        }
                    }
                    break;

                case ComeBoosterType.BombDouble:
                    AddRow(list, scene, y);
                    AddColumn(list, scene, x);
                    break;

                case ComeBoosterType.DynamiteBomb:
                    for (var d = -1; d <= 1; d++)
                    {
                        if (y + d >= 0 && y + d < scene.height)
                            AddRow(list, scene, y + d);
                        if (x + d >= 0 && x + d < scene.width)
                            AddColumn(list, scene, x + d);
                    }
                    break;

                case ComeBoosterType.DynamiteDouble:
                    AddSquare(list, scene, x, y, 2);
                    break;
            }
        }

        /// <summary>
        /// Adds the object in cell (x, y) when the cell is on the board, not empty and not listed yet.
        /// </summary>
        protected void AddTile(List<GameObject> tiles, GameScene scene, int x, int y)
        {
            if (!IsValidTile(scene, x, y))
                return;
            var tile = scene.tileEntities[x + y * scene.width];
            if (tile != null && !tiles.Contains(tile))
            {
                tiles.Add(tile);
            }
        }

        /// <summary>
        /// True when (x, y) is a cell of the board.
        /// </summary>
        protected bool IsValidTile(GameScene scene, int x, int y)
        {
            return x >= 0 && x < scene.width && y >= 0 && y < scene.height;
        }

        private void AddRow(List<GameObject> tiles, GameScene scene, int y)
        {
            for (var j = 0; j < scene.width; j++)
            {
                AddTile(tiles, scene, j, y);
            }
        }

        private void AddColumn(List<GameObject> tiles, GameScene scene, int x)
        {
            for (var i = 0; i < scene.height; i++)
            {
                AddTile(tiles, scene, x, i);
            }
        }

        /// <summary>
        /// Adds the square of cells within radius steps of (x, y) in both directions.
        /// </summary>
        private void AddSquare(List<GameObject> tiles, GameScene scene, int x, int y, int radius)
        {
            for (var i = y - radius; i <= y + radius; i++)
            {
                for (var j = x - radius; j <= x + radius; j++)
                {
                    AddTile(tiles, scene, j, i);
                }
            }
        }
    }
}
