// Stand-in for Unity's engine loop: the hooks that join the engine stand-in's parts (not Unity API).
using System;

namespace UnityEngine
{
    /// <summary>
    /// The host loop calls these; the physics, animation and navigation parts of the stand-in
    /// add themselves in their static constructors.
    /// </summary>
    internal static class EngineHooks
    {
        /// <summary>Each fixed step (0.02 s), after every script's FixedUpdate.</summary>
        internal static Action FixedStep;

        /// <summary>Each frame, after every script's Update and before LateUpdate; the argument is Time.deltaTime.</summary>
        internal static Action<float> FrameStep;

        /// <summary>When the world is reset (Host reset for tests): drop every static state.</summary>
        internal static Action Reset;
    }
}
