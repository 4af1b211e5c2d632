// Stand-in of Unity's physics: Physics and RaycastHit, Physics2D and RaycastHit2D, the 3D and 2D
// colliders, Rigidbody2D, ForceMode2D and Collision2D. Plain: bodies move by their velocity and
// gravity each fixed step, nothing is solved; queries test each collider's world bounds (its local
// box through its transform). The host delivers collisions and triggers (HostPhysics.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>3D collider. enabled comes from Behaviour.</summary>
    public class Collider : Behaviour
    {
        internal virtual void LocalBox(out Vector3 min, out Vector3 max) { min = new Vector3(-0.5f, -0.5f, -0.5f); max = -min; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] internal Vector3 sizeValue = Vector3.one;
        [SerializeField] internal Vector3 centerValue;
        public Vector3 size { get => sizeValue; set => sizeValue = value; }
        public Vector3 center { get => centerValue; set => centerValue = value; }
        internal override void LocalBox(out Vector3 min, out Vector3 max) { min = centerValue - sizeValue / 2; max = centerValue + sizeValue / 2; }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] internal Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }

        /// <summary>The box of the mesh's vertices; without a mesh (or vertices), a unit square.</summary>
        internal override void LocalBox(out Vector3 min, out Vector3 max)
        {
            Vector3[] v = mesh != null ? mesh.vertices : null;
            if (v == null || v.Length == 0) { min = new Vector3(-0.5f, -0.5f, 0); max = new Vector3(0.5f, 0.5f, 0); return; }
            min = max = v[0];
            foreach (Vector3 p in v) { min = Shapes.Min(min, p); max = Shapes.Max(max, p); }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        /// <summary>Where the point lies inside the collider's bounds, (0,0) at the lower left to (1,1).</summary>
        public Vector2 textureCoord { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider the ray enters; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled))
            {
                c.LocalBox(out Vector3 lmin, out Vector3 lmax);
                Shapes.World(c.transform, lmin, lmax, out Vector3 min, out Vector3 max);
                float t = Shapes.Enter(origin, dir, min, max, 3, float.PositiveInfinity);
                if (t < 0 || t >= best) continue;
                best = t;
                Vector3 p = origin + dir * t;
                hitInfo.point = p;
                hitInfo.textureCoord = new Vector2(Shapes.Frac(p.x, min.x, max.x), Shapes.Frac(p.y, min.y, max.y));
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>2D collider; its shape is a box in the x,y plane.</summary>
    public class Collider2D : Behaviour
    {
        [SerializeField] internal Vector2 offsetValue;
        public Vector2 offset { get => offsetValue; set => offsetValue = value; }
        internal virtual Vector2 half => new Vector2(0.5f, 0.5f);

        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 o = offsetValue, h = half;
            Shapes.World(transform, o - h, o + h, out min, out max);
        }

        public bool OverlapPoint(Vector2 point)
        {
            WorldBox(out Vector3 min, out Vector3 max);
            return enabled && point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] internal Vector2 sizeValue = Vector2.one;
        public Vector2 size { get => sizeValue; set => sizeValue = value; }
        internal override Vector2 half => sizeValue / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        internal float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> Colliders() => Engine.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        /// <summary>Every enabled 2D collider the ray meets within distance, nearest first; a ray starting inside one hits it at 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                float t = Shapes.Enter(origin, direction.normalized, min, max, 2, distance);
                if (t >= 0 || t == Shapes.Inside) hits.Add(new RaycastHit2D { collider = c, distance = Math.Max(t, 0) });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c =>
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                float dx = Math.Max(Math.Max(min.x - point.x, point.x - max.x), 0), dy = Math.Max(Math.Max(min.y - point.y, point.y - max.y), 0);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        /// <summary>One fixed step: each live body that is not kinematic takes gravity and the pending forces; every one moves by its velocity.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D b in Engine.FindAll(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToList())
            {
                if (!b.isKinematic) b.velocity += (gravity * b.gravityScale + b.force) * dt;
                b.force = Vector2.zero;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
        }
    }

    /// <summary>A 2D body of mass 1: it moves by its velocity; gravity and forces change the velocity.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField] internal float gravityScaleValue = 1f;
        [SerializeField] internal bool kinematic;
        internal Vector2 force;
        public Vector2 velocity { get; set; }
        public float gravityScale { get => gravityScaleValue; set => gravityScaleValue = value; }
        public bool isKinematic { get => kinematic; set => kinematic = value; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force; else this.force += force;
        }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) => AddForce(transform.TransformDirection(relativeForce), mode);
    }

    /// <summary>What a 2D collision tells one side about the other; the host builds it (Host.Collide).</summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
            rigidbody = other.GetComponentInParent<Rigidbody2D>();
        }
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>Box geometry shared by the queries.</summary>
    internal static class Shapes
    {
        internal const float Inside = -2f;

        internal static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        internal static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        internal static float Frac(float v, float min, float max) => max > min ? (v - min) / (max - min) : 0f;

        /// <summary>The world bounds of a local box: its eight corners through the transform.</summary>
        internal static void World(Transform t, Vector3 lmin, Vector3 lmax, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3((i & 1) == 0 ? lmin.x : lmax.x, (i & 2) == 0 ? lmin.y : lmax.y, (i & 4) == 0 ? lmin.z : lmax.z));
                min = Min(min, p); max = Max(max, p);
            }
        }

        /// <summary>
        /// How far along dir the ray enters the box (over the first `axes` axes) within maxDist;
        /// Inside when it starts inside, -1 when it misses.
        /// </summary>
        internal static float Enter(Vector3 o, Vector3 dir, Vector3 min, Vector3 max, int axes, float maxDist)
        {
            float[] po = { o.x, o.y, o.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int a = 0; a < axes; a++)
            {
                if (d[a] == 0)
                {
                    if (po[a] < lo[a] || po[a] > hi[a]) return -1;
                    continue;
                }
                float t1 = (lo[a] - po[a]) / d[a], t2 = (hi[a] - po[a]) / d[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0 || near > maxDist) return -1;
            return near < 0 ? Inside : near;
        }
    }
}
