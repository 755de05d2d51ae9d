// Replacement for More Effective Coroutines (MEC, namespace MovementEffects): a stand-in written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public enum Segment { Update, FixedUpdate, LateUpdate, SlowUpdate }

    /// <summary>A running coroutine; the default handle refers to none.</summary>
    public struct CoroutineHandle
    {
        internal Timing.Routine routine;
        internal CoroutineHandle(Timing.Routine r) { routine = r; }
        public bool IsRunning => routine != null && !routine.done;
    }

    /// <summary>
    /// Runs IEnumerator&lt;float&gt; coroutines. A yielded value is the time to wait in seconds
    /// (0: the next frame of the segment). The Update and LateUpdate segments step after every
    /// script's Update, SlowUpdate every 1/7 s, FixedUpdate after each fixed step.
    /// </summary>
    public static class Timing
    {
        public const float WaitForOneFrame = 0f;
        const float WaitMarker = float.NegativeInfinity; // WaitUntilDone: wait on the handle below
        const float SlowInterval = 1f / 7f;

        internal class Routine
        {
            public IEnumerator<float> co;
            public Segment segment;
            public GameObject owner;
            public bool tied, done;
            public float wait;
            public int steppedAt; // frame of the last step
            public Routine waitFor;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static Routine current, nested;
        static float slowTime;

        static Timing()
        {
            EngineHooks.FrameStep += dt =>
            {
                Tick(Segment.Update, dt);
                Tick(Segment.LateUpdate, dt);
                slowTime += dt;
                if (slowTime >= SlowInterval)
                {
                    Tick(Segment.SlowUpdate, slowTime);
                    slowTime = 0f;
                }
            };
            EngineHooks.FixedStep += () => Tick(Segment.FixedUpdate, Time.fixedDeltaTime);
            EngineHooks.Reset += () => { routines.Clear(); current = nested = null; slowTime = 0f; };
        }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> co) => Run(co, Segment.Update, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> co, GameObject gameObj) => Run(co, Segment.Update, gameObj);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> co, Segment segment) => Run(co, segment, null);

        public static float WaitForSeconds(float waitTime) => waitTime;

        /// <summary>Starts the nested coroutine; the yielding coroutine resumes once it has ended.</summary>
        public static float WaitUntilDone(IEnumerator<float> co)
        {
            nested = current != null ? Run(co, current.segment, current.owner).routine : Run(co, Segment.Update, null).routine;
            return WaitMarker;
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            if (handle.routine != null) Kill(handle.routine);
        }

        public static void KillCoroutines(GameObject gameObj)
        {
            foreach (var r in routines.ToArray())
                if (r.tied && ReferenceEquals(r.owner, gameObj)) Kill(r);
        }

        static void Kill(Routine r)
        {
            r.done = true;
            routines.Remove(r);
            if (r.waitFor != null && !r.waitFor.done) Kill(r.waitFor);
        }

        static CoroutineHandle Run(IEnumerator<float> co, Segment segment, GameObject owner)
        {
            var r = new Routine { co = co, segment = segment, owner = owner, tied = owner != null };
            routines.Add(r);
            Step(r);
            return new CoroutineHandle(r);
        }

        // Runs the coroutine up to its next wait.
        static void Step(Routine r)
        {
            var outer = current;
            current = r;
            r.steppedAt = Time.frameCount;
            try
            {
                while (true)
                {
                    nested = null;
                    if (!r.co.MoveNext()) { Kill(r); break; }
                    if (r.done) break; // killed itself while stepping
                    if (r.co.Current == WaitMarker && nested != null)
                    {
                        r.waitFor = nested;
                        if (!nested.done) break;
                        continue; // the nested one ended at once
                    }
                    r.waitFor = null;
                    r.wait = r.co.Current;
                    break;
                }
            }
            catch (Exception e)
            {
                Kill(r);
                Debug.LogError(e.ToString());
            }
            finally { current = outer; }
        }

        static void Tick(Segment segment, float dt)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done || r.segment != segment) continue;
                if (r.tied && (r.owner == null || !r.owner.activeInHierarchy)) { Kill(r); continue; }
                if (r.steppedAt == Time.frameCount && segment != Segment.FixedUpdate) continue; // started or stepped this frame
                if (r.waitFor != null)
                {
                    if (!r.waitFor.done) continue;
                    r.waitFor = null;
                }
                else
                {
                    r.wait -= dt;
                    if (r.wait > 1e-5f) continue;
                }
                Step(r);
            }
        }
    }
}
