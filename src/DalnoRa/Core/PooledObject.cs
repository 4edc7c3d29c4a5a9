using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Marks an object made by an ObjectPool and names that pool.
    /// </summary>
    public class PooledObject : MonoBehaviour
    {
        public ObjectPool pool;
    }
}
