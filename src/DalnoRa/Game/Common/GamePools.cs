using System.Collections.Generic;
using DalnoRa.Core;
using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The object pools of the game scene. Every pool is a child of this object, so that
    /// GameScene can reset them all with GetComponentsInChildren&lt;ObjectPool&gt;().
    /// </summary>
    public class GamePools : MonoBehaviour
    {
        /// <summary>
        /// One pool per tile colour, indexed by (int)BlockType: Block1 at 0 … Block6 at 5.
        /// </summary>
        public List<ObjectPool> tilePools = new List<ObjectPool>();
        /// <summary>
        /// The clearing effect of each tile colour, indexed like tilePools.
        /// </summary>
        public List<ObjectPool> tileParticlesPools = new List<ObjectPool>();

        public ObjectPool horizontalBombPool;
        public ObjectPool verticalBombPool;
        public ObjectPool dynamitePool;
        public ObjectPool colorBombPool;

        public ObjectPool horizontalBombParticlesPool;
        public ObjectPool verticalBombParticlesPool;
        public ObjectPool dynamiteParticlesPool;
        public ObjectPool colorBombParticlesPool;

        public ObjectPool boosterSpawnParticlesPool;
        public ObjectPool assimilateParticlesPool;
        public ObjectPool doubleColorParticlesPool;
        public ObjectPool laserParticlesPool;
        public ObjectPool headPathParticlesPool;
        public ObjectPool iceParticlesPool;

        /// <summary>
        /// Takes a tile of a random colour among types (colour indices 0–5) from that colour's pool.
        /// </summary>
        public TileEntity GetTileEntity(List<int> types)
        {
            var type = types[Random.Range(0, types.Count)];
            return tilePools[type].GetObject().GetComponent<TileEntity>();
        }

        /// <summary>
        /// Takes the clearing effect for the tile's colour from its pool, or returns null when the
        /// tile is not a coloured block or its colour has no effect pool.
        /// </summary>
        public GameObject GetParticles(TileEntity tile)
        {
            var block = tile as Block;
            if (block == null)
                return null;
            var index = (int)block.type;
            if (index < 0 || index >= tileParticlesPools.Count || tileParticlesPools[index] == null)
                return null;
            return tileParticlesPools[index].GetObject();
        }
    }
}
