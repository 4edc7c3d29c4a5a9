namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The state of the level being played.
    /// </summary>
    public class GameState
    {
        /// <summary>
        /// The score so far, carried over from the levels won before.
        /// </summary>
        public int score;
    }
}
