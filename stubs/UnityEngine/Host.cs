// Stand-in host loop for Unity's player (not Unity API): runs frames, message order, coroutines, scenes, world reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the Unity player would do: the example and the tests drive the game through this.</summary>
    public static partial class Host
    {
        public const float FrameTime = 1f / 60f;
        public static bool QuitRequested;
        public static readonly List<string> Log = new List<string>();
        /// <summary>Every sound played, as "clip volume".</summary>
        public static readonly List<string> Sounds = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        static string pendingScene;
        internal static bool inFrame;
        static float fixedAcc;

        static Host()
        {
            // the engine parts join EngineHooks in their static constructors: run them all once
            foreach (Type t in typeof(Host).Assembly.GetTypes())
                if (t.TypeInitializer != null && !t.ContainsGenericParameters)
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
        }

        internal class Invocation { public MonoBehaviour mb; public string method; public float due, repeat; }

        // ---------- public host API ----------

        /// <summary>Destroys everything (no callbacks) and clears every static state; scene builders stay registered.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            pendingScene = null; activeScene = ""; inFrame = false; fixedAcc = 0; QuitRequested = false;
            Log.Clear(); Sounds.Clear();
            Time.Reset(); Input.Reset(); Random.Reset(); GUI.Reset(); PlayerPrefs.Reset(); Social.Reset();
            EngineHooks.Reset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>As SceneManager.LoadScene: inside a frame the load happens at the frame's end.</summary>
        public static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name;
            else DoLoad(name);
        }

        static void DoLoad(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.par == null && !g.keep) DestroyNow(g);
            activeScene = name;
            build();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps, Update, coroutines, Invoke, FrameStep, LateUpdate, OnGUI, end of frame.</summary>
        public static void Frame()
        {
            inFrame = true;
            try
            {
                // Every frame advances time by the same 1/60 s here, while Unity's frame time
                // follows the real frame.
                Time.Advance(FrameTime);
                Input.BeginFrame();
                RunStarts();
                fixedAcc += Time.deltaTime;
                while (fixedAcc >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
                {
                    fixedAcc -= Time.fixedDeltaTime;
                    Time.fixedT += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        Each("FixedUpdate");
                        EngineHooks.FixedStep?.Invoke();
                    }
                    finally { Time.inFixed = false; }
                }
                RunStarts();
                Each("Update");
                StepCoroutines(false);
                RunInvokes();
                EngineHooks.FrameStep?.Invoke(Time.deltaTime);
                Each("LateUpdate");
                GUI.inPass = true;
                // OnGUI runs once per frame here; Unity calls it several times a frame, once per
                // GUI event such as layout and repaint.
                Each("OnGUI");
                GUI.EndPass();
                StepCoroutines(true);
            }
            finally { inFrame = false; GUI.inPass = false; }
            for (bool any = true; any;)
            {
                any = false;
                foreach (var p in pendingDestroy.ToArray())
                    if (p.due <= Time.time) { pendingDestroy.Remove(p); any = true; DestroyNow(p.obj); }
            }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoad(s); }
        }

        public static void ClickGUI(string label) { GUI.click = label; }
        public static void SlideGUI(float value) { GUI.slide = value; }
        public static void SetMouseButton(int button, bool down) => Input.SetMouse(button, down);
        public static void SetMousePosition(Vector2 position) => Input.mousePos = position;
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];

        // ---------- life cycle ----------

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isOn && !mb.destroyed) Call(mb, message);
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.isOn || mb.destroyed) continue;
                    mb.started = any = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
            }
        }

        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.en && !mb.isOn && !mb.destroyed && mb.go.activeInHierarchy) { mb.isOn = true; Call(mb, "OnEnable"); }
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.isOn) return;
            mb.isOn = false;
            Call(mb, "OnDisable");
        }

        /// <summary>The GameObject has just become active in the hierarchy.</summary>
        internal static void Activated(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour mb) EnableBehaviour(mb);
            }
            foreach (Transform ch in g.transform.children.ToArray())
                if (ch.go.self && g.activeInHierarchy) Activated(ch.go);
        }

        /// <summary>The GameObject has just become inactive in the hierarchy: OnDisable, coroutines stop.</summary>
        internal static void Deactivated(GameObject g)
        {
            StopCoroutines(c => c.owner.go == g);
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) DisableBehaviour(mb);
            foreach (Transform ch in g.transform.children.ToArray())
                if (ch.go.self) Deactivated(ch.go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                var tree = new List<GameObject>();
                Subtree(g, tree);
                foreach (GameObject t in tree)
                    foreach (Component c in t.comps.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                g.transform.par?.children.Remove(g.transform);
                g.transform.par = null;
                foreach (GameObject t in tree)
                {
                    foreach (Component c in t.comps) Forget(c);
                    t.destroyed = true;
                    objects.Remove(t);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go.comps.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Subtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform ch in g.transform.children) Subtree(ch.go, list);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopCoroutines(x => x.owner == mb);
                invokes.RemoveAll(i => i.mb == mb);
            }
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (g is T tg) yield return tg;
                foreach (Component c in g.comps.ToArray()) if (c is T t && !c.destroyed) yield return t;
            }
        }

        // ---------- messages ----------

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Exists(x => SameSlot(x, m)))
                        list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool SameSlot(MethodInfo a, MethodInfo b)
        {
            MethodInfo x = a.GetBaseDefinition(), y = b.GetBaseDefinition();
            return x.MetadataToken == y.MetadataToken && x.Module == y.Module;
        }

        static MethodInfo Pick(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo zero = null;
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
            }
            return zero;
        }

        /// <summary>Calls a message method by name (any access); returns its result (an IEnumerator for coroutine methods).</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Pick(mb, name, arg, hasArg);
            return m == null ? null : Invoke(mb, m, arg);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>SendMessage to one behaviour: true when it has the method. Coroutine methods are started.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Pick(mb, name, arg, arg != null);
            if (m == null) return false;
            if (Invoke(mb, m, arg) is IEnumerator e) StartCoroutine(mb, e, name);
            return true;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (!i.mb.destroyed) Call(i.mb, i.method);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = mb, method = method };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (which(c)) { c.done = true; coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            object cur;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; coroutines.Remove(c); return; }
                cur = c.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true; coroutines.Remove(c);
                return;
            }
            if (c.done) return; // stopped from inside
            c.kind = 0;
            c.frame = Time.frameCount;
            // Any other yielded value, such as a WaitForFixedUpdate, resumes in the next frame
            // after Update here; Unity resumes a WaitForFixedUpdate after the next fixed step.
            switch (cur)
            {
                case WaitForSeconds w: c.kind = 1; c.until = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: c.kind = 3; break;
                case Coroutine inner: if (!inner.done) { c.kind = 4; c.waitFor = inner; } break;
                case IEnumerator nested:
                    Coroutine n = StartCoroutine(c.owner, nested, null);
                    if (n != null && !n.done) { c.kind = 4; c.waitFor = n; }
                    break;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready = endOfFrame ? c.kind == 3 : c.kind switch
                {
                    0 => Time.frameCount > c.frame,
                    1 => Time.time >= c.until,
                    4 => c.waitFor.done,
                    _ => false
                };
                if (ready) Advance(c);
            }
        }
    }
}
