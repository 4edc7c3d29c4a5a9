using System.Collections.Generic;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The game's settings, read by GameScene from Resources/game_configuration.json.
    /// </summary>
    public class GameConfiguration
    {
        /// <summary>
        /// The size a cleared group needs for each booster type.
        /// </summary>
        public Dictionary<BoosterType, int> boosterNeededMatches = new Dictionary<BoosterType, int>();
        /// <summary>
        /// The score for breaking each type of blocker.
        /// </summary>
        public Dictionary<BlockerType, int> blockerScores = new Dictionary<BlockerType, int>();
        /// <summary>
        /// The score of one cleared tile.
        /// </summary>
        public int tileScore;
        /// <summary>
        /// The camera shows the board's width times this (1 = from the first to the last column's centre).
        /// </summary>
        public float zoomLevel = 1;
        /// <summary>
        /// Red-envelope tiles appear from this many levels passed on ...
        /// </summary>
        public int startCreate;
        /// <summary>
        /// ... on every level whose count of levels passed is a multiple of this ...
        /// </summary>
        public int createInvterval = 1;
        /// <summary>
        /// ... this many at the start of the level.
        /// </summary>
        public int initNum;

        /// <summary>
        /// The score for breaking a blocker of that type (0 when none is set).
        /// </summary>
        public int GetBlockerScore(BlockerType type)
        {
            int score;
            return blockerScores.TryGetValue(type, out score) ? score : 0;
        }

        /// <summary>
        /// The score of a cleared tile.
        /// </summary>
        public int GetScore(TileEntity tile)
        {
            return tileScore;
        }

        public float GetZoomLevel()
        {
            return zoomLevel;
        }
    }
}
