using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// The effect played where a tile or a blocker is cleared.
    /// </summary>
    public class TileParticles : MonoBehaviour
    {
        public ParticleSystem fragmentParticles;
    }
}
