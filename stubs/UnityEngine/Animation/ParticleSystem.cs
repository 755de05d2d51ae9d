// Stand-in for Unity's ParticleSystem (UnityEngine): play state and simulation speed only; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float simSpeed = 1f;

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                    if (p != this) p.isPlaying = true;
        }

        /// <summary>A handle: setting its members writes to the system, even through a copy.</summary>
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.simSpeed; set => ps.simSpeed = value; }
        }
    }
}
