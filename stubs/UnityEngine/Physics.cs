// Stand-in for the Unity engine: colliders, the character controller and ray casts (not the engine's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        /// <summary>The world box, as its lowest and highest corners.</summary>
        internal virtual (Vector3 min, Vector3 max) Bounds => (transform.position, transform.position);

        /// <summary>The distance along the ray to where it enters this collider, or -1.</summary>
        internal virtual float Cast(Ray ray) => Slab(ray.origin, ray.direction, Bounds.min, Bounds.max);

        internal static float Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < lo[i] || os[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }

        internal bool Overlaps(Collider other)
        {
            var (a0, a1) = Bounds;
            var (b0, b1) = other.Bounds;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }

    /// <summary>A box in its transform's position, rotation and scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)));
                    min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                    max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
                }
                return (min, max);
            }
        }

        // Cast in the box's own space: the ray's parameter is the same there.
        internal override float Cast(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin), s = transform.lossyScale;
            Vector3 d = Quaternion.Inverse(transform.rotation) * ray.direction;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            return Slab(o, d, center - size * 0.5f, center + size * 0.5f);
        }
    }

    /// <summary>An upright box of its radius and height that walks and stands on other colliders.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 center = Vector3.zero;
        public bool isGrounded { get; private set; }

        internal override (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 e = new Vector3(radius * Math.Abs(s.x), height / 2 * Math.Abs(s.y), radius * Math.Abs(s.z));
                Vector3 c = transform.position + Vector3.Scale(center, s);
                return (c - e, c + e);
            }
        }

        /// <summary>Moves the transform; its foot stops on the top of a collider it comes down on.</summary>
        public void Move(Vector3 motion)
        {
            // Only landing is resolved here: sideways and upward motion pass through other
            // colliders, whereas Unity's controller is stopped by them and slides along them.
            // OnControllerColliderHit is sent only for the collider landed on, not for each
            // collider touched during the move.
            var (min, max) = Bounds;
            float oldFoot = min.y, newFoot = min.y + motion.y, top = float.NegativeInfinity;
            Collider ground = null;
            foreach (Collider c in Host.Colliders())
            {
                if (c.isTrigger || c == this || Physics.ignored.Contains((this, c)) || Within(c.transform)) continue;
                var (cmin, cmax) = c.Bounds;
                if (max.x + motion.x <= cmin.x || min.x + motion.x >= cmax.x || max.z + motion.z <= cmin.z || min.z + motion.z >= cmax.z) continue;
                if (oldFoot >= cmax.y - 0.001f && newFoot <= cmax.y && cmax.y > top)
                {
                    top = cmax.y;
                    ground = c;
                }
            }
            isGrounded = ground != null;
            if (isGrounded) motion.y = top - oldFoot;
            transform.position += motion;
            if (isGrounded) Host.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = ground });
        }

        bool Within(Transform t)
        {
            for (; t != null; t = t.parent) if (t == transform) return true;
            return false;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        /// <summary>The pair no longer meets.</summary>
        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Ray ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (Collider c in Host.Colliders())
            {
                float t = c.Cast(ray);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = c, point = origin + ray.direction * t, distance = t });
            }
            return hits.ToArray();
        }
    }
}
