using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Returns its pooled object to its pool after time seconds, then removes itself. It also
    /// removes itself when the object goes back to the pool earlier.
    /// </summary>
    public class AutoKillPooled : MonoBehaviour
    {
        public float time = 2.0f;

        private float accTime;
        private bool done;

        private void Update()
        {
            if (done)
                return;
            accTime += Time.deltaTime;
            if (accTime < time)
                return;
            done = true;
            var pooled = GetComponent<PooledObject>();
            if (pooled != null && pooled.pool != null)
                pooled.pool.ReturnObject(gameObject);
            Destroy(this);
        }

        private void OnDisable()
        {
            if (done)
                return;
            done = true;
            Destroy(this);
        }
    }
}
