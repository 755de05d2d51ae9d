// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): walks straight toward its destination on the ground plane, no NavMesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        static NavMeshAgent()
        {
            EngineHooks.FrameStep += dt => { foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>()) if (a.enabled) a.Step(dt); };
        }

        bool hasPath;
        Vector3 target;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        /// <summary>Each frame (scaled time): a straight step on x/z, facing the way it walks; it takes whole steps and stops once within stoppingDistance; at speed 0 it neither steps nor turns.</summary>
        void Step(float dt)
        {
            if (!hasPath || isStopped || speed <= 0f) return;
            Vector3 pos = transform.position, to = target - pos;
            to.y = 0f;
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            Vector3 dir = to / dist;
            transform.position = pos + dir * Mathf.Min(speed * dt, dist);
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
