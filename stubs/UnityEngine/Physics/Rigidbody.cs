// Stand-in for Unity's Rigidbody and ForceMode (UnityEngine): moves by its velocity each fixed step; no gravity, no collisions.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        static Rigidbody() { Physics.Init(); }

        bool kinematic;

        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>Kept for the scripts; gravity is not simulated.</summary>
        public bool useGravity { get; set; } = true;

        /// <summary>A kinematic body is not moved by the physics and drops its velocity.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (kinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>A push away from the explosion, falling off linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            Vector3 dir = dist > 1e-5f ? d / dist : Vector3.up;
            AddForce(dir * (explosionForce * (explosionRadius > 0f ? 1f - dist / explosionRadius : 1f)));
        }

        /// <summary>Nothing sleeps in the stand-in.</summary>
        public void WakeUp() { }

        internal void Step(float dt)
        {
            if (!kinematic) transform.position += velocity * dt;
        }
    }
}
