/*
 * Saves and restores a target transform under one key, defaulting the target to this object's own
 * transform, and can destroy the whole hierarchy that holds the target.
 */
using UnityEngine;

namespace BayatGames.SaveGamePro.Examples
{

    public class SaveTransform : MonoBehaviour
    {

        public Transform target;

        private void Awake()
        {
            // With this default, Save and Load have a transform to use when none was assigned.
            if (target == null)
                target = transform;
        }

        public void DestroyTarget()
        {
            // Destroys the topmost ancestor and all under it, or target itself when it has no
            // parent.
            Transform root = target;
            while (root.parent != null)
            {
                root = root.parent;
            }
            Destroy(root.gameObject);
        }

        public void Save()
        {
            SaveGame.Save<Transform>("transform", target);
        }

        public void Load()
        {
            // Unity treats a destroyed object as null here, so after DestroyTarget a load creates
            // a new transform instead of writing into the destroyed one.
            if (target == null)
            {
                target = SaveGame.Load<Transform>("transform");
            }
            else
            {
                SaveGame.LoadInto<Transform>("transform", target);
            }
        }

    }

}
