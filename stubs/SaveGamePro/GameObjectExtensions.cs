// Stand-in for the SaveGamePro save library's GameObject helpers (own code, not SaveGamePro's).
using UnityEngine;

namespace BayatGames.SaveGamePro.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>Destroys every child of the object (at the end of the frame, like Object.Destroy).</summary>
        public static void DestroyChilds(this GameObject gameObject)
        {
            Transform t = gameObject.transform;
            for (int i = t.childCount - 1; i >= 0; i--) Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
