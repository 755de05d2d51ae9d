// Stand-in for Unity's Physics and RaycastHit (UnityEngine): plain trigger overlaps each fixed step, raycasts, overlap spheres.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        /// <summary>Pairs (either side a trigger) that overlapped at the last fixed step.</summary>
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        /// <summary>Pairs of layers that never trigger each other (the layer collision matrix).</summary>
        static readonly bool[,] ignored = new bool[32, 32];

        static Physics()
        {
            EngineHooks.FixedStep += Step;
            EngineHooks.Reset += () => { touching.Clear(); System.Array.Clear(ignored); };
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        /// <summary>Colliders and Rigidbodies call this from their static constructors so the hooks are in place.</summary>
        internal static void Init() { }

        struct Shape { public Collider c; public Bounds b; public Vector3 center; public float radius; }

        static Shape Of(Collider c)
        {
            var s = new Shape { c = c, b = c.bounds };
            s.radius = c.WorldSphere(out s.center);
            return s;
        }

        /// <summary>Enabled colliders on active objects, with their world shapes.</summary>
        static List<Shape> Live(int layerMask)
        {
            var list = new List<Shape>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(Of(c));
            return list;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (!a.b.Intersects(b.b)) return false;
            if (a.radius >= 0 && b.radius >= 0) return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (a.radius >= 0) return (b.b.ClosestPoint(a.center) - a.center).sqrMagnitude <= a.radius * a.radius;
            if (b.radius >= 0) return (a.b.ClosestPoint(b.center) - b.center).sqrMagnitude <= b.radius * b.radius;
            // Two boxes count as touching whenever their world-aligned enclosing boxes meet, even
            // when rotated. Unity tests the actual oriented shapes.
            return true;
        }

        static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(Time.fixedDeltaTime);

            List<Shape> live = Live(AllLayers);
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i].c, b = live[j].c;
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]
                        || !Overlap(live[i], live[j])) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    // as in Unity, a pair needs a Rigidbody on one side; parts of one body never trigger each other
                    if (ra != b.attachedRigidbody) now.Add((a, b));
                }

            var before = touching;
            touching = now;
            // Only OnTriggerEnter and OnTriggerExit are sent here. Unity also sends OnTriggerStay
            // each step while a pair keeps touching, and collision messages for non-trigger pairs.
            foreach (var p in before)
                if (!now.Contains(p)) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); }
            foreach (var p in now)
                if (!before.Contains(p)) { Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1); }
        }

        /// <summary>To the collider's object and, when it is another object, to its Rigidbody's object.</summary>
        static void Send(Collider to, string message, Collider other)
        {
            if (to == null || !to.gameObject.activeInHierarchy) return;
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject)
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider hit (triggers included); a ray starting inside a collider does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Shape s in Live(layerMask))
            {
                // A box is hit at its world-aligned enclosing box, so a rotated BoxCollider is hit
                // at its bounds. Unity tests the rotated box itself.
                float t = s.radius >= 0 ? RaySphere(origin, d, s.center, s.radius) : RayBox(origin, d, s.b);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + d * t, collider = s.c };
                }
            }
            return hitInfo.collider != null;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r;
            if (q <= 0 || b > 0) return -1;
            float disc = b * b - q;
            return disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
        }

        static float RayBox(Vector3 o, Vector3 d, Bounds box)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 min = box.min, max = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            return tmin > tmax || tmin < 0 ? -1 : tmin;
        }

        /// <summary>Enabled colliders on active objects (triggers included) touching the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var probe = new Shape { b = new Bounds(position, Vector3.one * (2f * radius)), center = position, radius = radius };
            var found = new List<Collider>();
            foreach (Shape s in Live(layerMask)) if (Overlap(probe, s)) found.Add(s.c);
            return found.ToArray();
        }

        /// <summary>Unordered pairs by reference (a destroyed Collider still equals null under Unity's fake null).</summary>
        class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2) ||
                ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1);
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
