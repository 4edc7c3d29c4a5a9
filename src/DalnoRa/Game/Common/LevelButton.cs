using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// A level's button on the level map.
    /// </summary>
    public class LevelButton : MonoBehaviour
    {
        /// <summary>
        /// The 1-based level this button stands for.
        /// </summary>
        public int numLevel;
    }
}
