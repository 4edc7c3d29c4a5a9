// Stand-in for the Unity engine's 2D physics: BoxCollider2D, Rigidbody2D and Physics2D.Raycast (not Unity's code).
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    /// <summary>Holds its settings; nothing is simulated.</summary>
    public sealed class Rigidbody2D : Component
    {
        [field: SerializeField] public RigidbodyConstraints2D constraints { get; set; }
        [field: SerializeField] public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
    }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
    }

    /// <summary>An axis-aligned box: size times lossyScale around the transformed offset (rotation ignored).</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);

        /// <summary>
        /// The nearest enabled BoxCollider2D of an active object along the ray; a box holding the origin is
        /// hit at distance 0, and a zero direction tests only the origin point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            float bestDistance = float.PositiveInfinity;
            foreach (BoxCollider2D c in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()))
            {
                if (!c.enabled || !Enter(c.bounds, origin, dir, out float d) || d > distance || d >= bestDistance) continue;
                bestDistance = d;
                best = new RaycastHit2D { collider = c, point = origin + dir * d, distance = d };
            }
            return best;
        }

        /// <summary>Where the ray enters the box (0 when it starts inside), by the slab method.</summary>
        static bool Enter(Bounds b, Vector2 o, Vector2 d, out float t)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            bool Axis(float oi, float di, float lo, float hi)
            {
                if (Math.Abs(di) < 1e-9f) return oi >= lo && oi <= hi;
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                return tMin <= tMax;
            }
            bool hit = Axis(o.x, d.x, b.min.x, b.max.x) && Axis(o.y, d.y, b.min.y, b.max.y);
            t = tMin;
            return hit;
        }
    }
}
