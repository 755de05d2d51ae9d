// Stand-in for Unity's Collider, BoxCollider and SphereCollider (UnityEngine): shapes the plain physics overlap-tests.
namespace UnityEngine
{
    public class Collider : Component
    {
        static Collider() { Physics.Init(); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The first Rigidbody on this object or its parents.</summary>
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World-space box around the shape.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>Stand-in only: the world radius and centre for a sphere, -1 for a box.</summary>
        internal virtual float WorldSphere(out Vector3 center) { center = transform.position; return -1f; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        // The box of the eight transformed corners (rotation and lossy scale included).
        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                var b = new Bounds();
                b.SetMinMax(min, max);
                return b;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get { float r = WorldSphere(out Vector3 c); return new Bounds(c, Vector3.one * (2f * r)); }
        }

        internal override float WorldSphere(out Vector3 c)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }
}
