using UnityEngine;

namespace DalnoRa.Game.Common
{
	/// <summary>
	/// Not a Block subclass, so ColorBomb's lookup by Block component does not pick it up.
	/// </summary>
	public class Blocker : TileEntity
    {
        /// <summary>
        /// The types of blockers.
        /// </summary>
        public BlockerType type;
    }

}
