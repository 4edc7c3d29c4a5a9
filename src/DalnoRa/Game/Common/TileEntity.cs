using UnityEngine;

namespace DalnoRa.Game.Common
{
    /// <summary>
    /// Base class of everything that sits in a cell of the board: blocks, boosters and blockers.
    /// Tiles come from the pools in GamePools and go back to them when cleared.
    /// </summary>
    public class TileEntity : MonoBehaviour
    {
        /// <summary>
        /// Readies a tile just taken from its pool: full size, highlight off and the animator back
        /// to its idle state, whatever the tile showed when it was last cleared.
        /// </summary>
        public void Spawn()
        {
            transform.localScale = Vector3.one;
            SetHighlight(false);
            var animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.SetTrigger("Reset");
            }
        }

        /// <summary>
        /// What the tile itself does when it is cleared: the highlight goes off and the tile
        /// shrinks away. The caller plays the particles and returns the tile to its pool; Spawn
        /// restores the size when the tile is used again.
        /// </summary>
        public void Explode()
        {
            SetHighlight(false);
            transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Shows or hides the "HLight" child, when the tile has one.
        /// </summary>
        private void SetHighlight(bool show)
        {
            var hLight = transform.Find("HLight");
            if (hLight != null)
            {
                hLight.gameObject.SetActive(show);
            }
        }
    }
}
