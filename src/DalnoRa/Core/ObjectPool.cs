using System.Collections.Generic;
using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Keeps inactive copies of a prefab under itself and hands them out on demand.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        public GameObject prefab;
        public int initialSize;

        private readonly List<GameObject> freeObjects = new List<GameObject>();
        private readonly List<GameObject> takenObjects = new List<GameObject>();

        private void Awake()
        {
            for (var i = 0; i < initialSize; i++)
                freeObjects.Add(CreateObject());
        }

        /// <summary>
        /// Activates and returns a free copy, making a new one when none is left.
        /// </summary>
        public GameObject GetObject()
        {
            GameObject obj = null;
            while (obj == null && freeObjects.Count > 0)
            {
                obj = freeObjects[freeObjects.Count - 1];
                freeObjects.RemoveAt(freeObjects.Count - 1);
            }
            if (obj == null)
                obj = CreateObject();
            obj.SetActive(true);
            takenObjects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Deactivates the object and puts it back under the pool.
        /// </summary>
        public void ReturnObject(GameObject obj)
        {
            if (obj == null)
                return;
            obj.SetActive(false);
            obj.transform.SetParent(transform, false);
            if (takenObjects.Remove(obj))
                freeObjects.Add(obj);
        }

        /// <summary>
        /// Returns every object taken from the pool.
        /// </summary>
        public void Reset()
        {
            foreach (var obj in takenObjects.ToArray())
                ReturnObject(obj);
            takenObjects.Clear();
        }

        private GameObject CreateObject()
        {
            GameObject obj = Instantiate(prefab, transform, false);
            obj.SetActive(false);
            var pooled = obj.GetComponent<PooledObject>();
            if (pooled == null)
                pooled = obj.AddComponent<PooledObject>();
            pooled.pool = this;
            return obj;
        }
    }
}
