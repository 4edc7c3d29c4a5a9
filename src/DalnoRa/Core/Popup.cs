using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Base class of the popups that a BaseScene opens.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        /// <summary>
        /// The scene that opened this popup (set right after the popup's Awake).
        /// </summary>
        [HideInInspector]
        public BaseScene parentScene;
        public Animator animator;

        protected virtual void Awake()
        {
            if (animator == null)
                animator = GetComponent<Animator>();
        }

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Takes the popup off its scene's list and destroys it.
        /// </summary>
        public void Close()
        {
            if (parentScene != null)
                parentScene.currentPopups.Remove(this);
            Destroy(gameObject);
        }
    }
}
