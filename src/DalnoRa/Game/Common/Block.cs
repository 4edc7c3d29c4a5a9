using UnityEngine;

namespace DalnoRa.Game.Common
{
	/// <summary>
	/// ColorBomb clears every Block whose type equals its own bType.
	/// </summary>
	public class Block : TileEntity
    {
        /// <summary>
        /// The existing types of blocks.
        /// </summary>
        public BlockType type;
    }

}
