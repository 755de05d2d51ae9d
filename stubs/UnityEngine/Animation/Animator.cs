// Stand-in for Unity's Animator (UnityEngine): parameters, layers and a plain state machine that the scene builder declares.
using System;
using System.Collections.Generic;

/*
 * BUILDER API (not Unity's; for the host's scene builders). Declare on the Animator before it first runs;
 * Instantiate gives every clone its own copy of the table and of the behaviours.
 *   int        AddLayer(string name, float weight = 1f)
 *                  returns the layer index; add "Base" first (layer 0, its weight counts as 1).
 *   State      AddState(string name, float length = 1f, bool loop = false, int layer = 0)
 *                  length in seconds at speed 1; the first state of a layer is its default state.
 *   void       SetDefaultState(string name, int layer = 0)
 *   State      State.AddBehaviour(StateMachineBehaviour behaviour)    (returns the same State)
 *   State      State.AddEvent(float normalizedTime, string methodName)
 *                  sent with SendMessage (no argument) to the Animator's GameObject when the state's time crosses it.
 *   Transition AddTransition(string from, string to, int layer = 0, float exitTime = 0f)
 *                  from == null: from any state (never to the state itself); exitTime > 0: only once
 *                  normalizedTime >= exitTime. Conditions, all must hold (each returns the same Transition):
 *   Transition Transition.IfBool(string parameter, bool value)
 *   Transition Transition.IfTrigger(string parameter)          (the trigger is consumed when the transition is taken)
 *   Transition Transition.IfGreater(string parameter, float value) / IfLess(string parameter, float value)
 * "null" needs no declaring: it is an empty state (Play("null", layer) clears a layer); declare it to make it a default.
 *
 * Each frame (after Update, Time.deltaTime * speed), layer by layer: the state's normalizedTime advances, the events
 * crossed fire (not on a layer other than 0 whose weight is 0), OnStateUpdate reaches its behaviours, then the first
 * transition that holds is taken (any-state ones first): OnStateExit of the old state, OnStateEnter of the new one.
 * A non-looping state that reaches its end with no transition taken goes back to its layer's default state
 * (a default state holds). Play, PlayInFixedTime and CrossFadeInFixedTime enter the state at once (no blending).
 * An Animator left inactive or disabled for a frame starts over on its next use: default states, parameters
 * cleared, layer weights back to their declared values (as Unity rebinds on enable).
 */
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static Animator()
        {
            EngineHooks.FrameStep += dt =>
            {
                foreach (Animator a in Object.FindObjectsOfType<Animator>())
                    if (a != null && a.isActiveAndEnabled) a.Tick(dt);
            };
        }

        public class State
        {
            public readonly string name;
            public readonly float length;
            public readonly bool loop;
            internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            internal readonly List<(float time, string method)> events = new List<(float, string)>();

            internal State(string name, float length, bool loop) { this.name = name; this.length = length; this.loop = loop; }

            public State AddBehaviour(StateMachineBehaviour behaviour) { behaviours.Add(behaviour); return this; }
            public State AddEvent(float normalizedTime, string methodName) { events.Add((normalizedTime, methodName)); return this; }

            internal State Copy()
            {
                var s = new State(name, length, loop);
                foreach (StateMachineBehaviour b in behaviours) s.behaviours.Add(b.Copy());
                s.events.AddRange(events);
                return s;
            }
        }

        public class Transition
        {
            internal State from, to;
            internal float exitTime;
            // kind: 0 bool equals, 1 trigger, 2 greater, 3 less
            internal List<(int kind, string param, float value)> conds = new List<(int, string, float)>();

            public Transition IfBool(string parameter, bool value) { conds.Add((0, parameter, value ? 1f : 0f)); return this; }
            public Transition IfTrigger(string parameter) { conds.Add((1, parameter, 1f)); return this; }

            internal bool Holds(Animator a, float time)
            {
                if (exitTime > 0f && time < exitTime) return false;
                foreach (var c in conds)
                {
                    bool ok = c.kind == 0 ? a.GetBool(c.param) == (c.value != 0f)
                        : c.kind == 1 ? a.GetBool(c.param)
                        : c.kind == 2 ? a.GetFloat(c.param) > c.value
                        : a.GetFloat(c.param) < c.value;
                    if (!ok) return false;
                }
                return true;
            }
        }

        class Layer
        {
            public string name;
            public float weight, declaredWeight;
            public List<State> states = new List<State>();
            public List<Transition> transitions = new List<Transition>();
            public State def, current;
            public float time;
        }

        List<Layer> layers = new List<Layer>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        bool running;
        int seenFrame;

        public float speed { get; set; } = 1f;
        /// <summary>Kept for the scripts; there is no root motion.</summary>
        public bool applyRootMotion { get; set; }

        // ---------- builder ----------

        public int AddLayer(string name, float weight = 1f)
        {
            layers.Add(new Layer { name = name, weight = weight, declaredWeight = weight });
            return layers.Count - 1;
        }

        public State AddState(string name, float length = 1f, bool loop = false, int layer = 0)
        {
            var s = new State(name, length, loop);
            Layer l = layers[layer];
            l.states.Add(s);
            if (l.def == null) l.def = s;
            return s;
        }

        public Transition AddTransition(string from, string to, int layer = 0, float exitTime = 0f)
        {
            Layer l = layers[layer];
            var t = new Transition { from = from == null ? null : Find(l, from), to = Find(l, to), exitTime = exitTime };
            if (t.to == null || from != null && t.from == null) throw new ArgumentException("Animator.AddTransition: no state " + from + " or " + to);
            l.transitions.Add(t);
            return t;
        }

        static State Find(Layer l, string name)
        {
            State s = l.states.Find(x => x.name == name);
            if (s == null && name == "null") l.states.Add(s = new State("null", 1f, true));
            return s;
        }

        protected internal override void AfterClone(Component source)
        {
            var map = new Dictionary<State, State>();
            var copies = new List<Layer>();
            foreach (Layer o in layers)
            {
                var n = new Layer { name = o.name, weight = o.declaredWeight, declaredWeight = o.declaredWeight };
                foreach (State s in o.states) n.states.Add(map[s] = s.Copy());
                n.def = o.def == null ? null : map[o.def];
                foreach (Transition t in o.transitions)
                    n.transitions.Add(new Transition { from = t.from == null ? null : map[t.from], to = map[t.to], exitTime = t.exitTime, conds = new List<(int, string, float)>(t.conds) });
                copies.Add(n);
            }
            layers = copies;
            bools = new Dictionary<string, bool>();
            floats = new Dictionary<string, float>();
            running = false;
            seenFrame = 0;
        }

        // ---------- running ----------

        /// <summary>Starts over after a frame spent inactive, then enters the default states on first use.</summary>
        void Sync()
        {
            if (seenFrame > 0 && seenFrame < Time.frameCount - 1)
            {
                running = false;
                seenFrame = 0;
                bools.Clear();
                floats.Clear();
                foreach (Layer l in layers) { l.current = null; l.weight = l.declaredWeight; }
            }
            if (running) return;
            running = true;
            for (int i = 0; i < layers.Count; i++)
                if (layers[i].def != null) Enter(i, layers[i].def, 0f);
        }

        void Tick(float dt)
        {
            Sync();
            seenFrame = Time.frameCount;
            dt *= speed;
            for (int i = 0; i < layers.Count; i++)
            {
                Layer l = layers[i];
                State s = l.current;
                if (s == null) continue;
                float prev = l.time;
                l.time += s.length > 0f ? dt / s.length : 1f;
                if (i == 0 || l.weight > 0f)
                    foreach (var e in s.events.ToArray())
                        if (Crossed(e.time, prev, l.time, s.loop) && l.current == s)
                            gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
                if (l.current != s) continue;
                foreach (StateMachineBehaviour b in s.behaviours.ToArray())
                    Safe(() => b.OnStateUpdate(this, Info(i), i));
                if (l.current != s) continue;

                Transition take = l.transitions.Find(t => t.from == null && t.to != s && t.Holds(this, l.time))
                    ?? l.transitions.Find(t => t.from == s && t.Holds(this, l.time));
                if (take != null)
                {
                    foreach (var c in take.conds) if (c.kind == 1) bools[c.param] = false;
                    Enter(i, take.to, 0f);
                }
                else if (!s.loop && l.time >= 1f && s != l.def && l.def != null) Enter(i, l.def, 0f);
            }
        }

        static bool Crossed(float at, float from, float to, bool loop)
        {
            if (!loop) return from <= at && at < to;
            float k = Mathf.Ceil(from - at);
            return at + k < to;
        }

        void Enter(int i, State s, float time)
        {
            Layer l = layers[i];
            State old = l.current;
            if (old != null)
            {
                AnimatorStateInfo info = Info(i);
                foreach (StateMachineBehaviour b in old.behaviours.ToArray()) Safe(() => b.OnStateExit(this, info, i));
            }
            l.current = s;
            l.time = time;
            foreach (StateMachineBehaviour b in s.behaviours.ToArray()) Safe(() => b.OnStateEnter(this, Info(i), i));
        }

        static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        AnimatorStateInfo Info(int i)
        {
            Layer l = layers[i];
            State s = l.current;
            return s == null ? default : new AnimatorStateInfo { name = s.name, layerName = l.name, normalizedTime = l.time };
        }

        Layer At(int layer)
        {
            if (layer >= 0 && layer < layers.Count) return layers[layer];
            Debug.LogWarning("Invalid Layer Index '" + layer + "' (" + name + ")");
            return null;
        }

        /// <summary>Enters the state at once; layer -1 means the first layer that has it; time in state time or seconds.</summary>
        void Go(string stateName, int layer, float time, bool seconds)
        {
            Sync();
            if (layer < 0) layer = layers.FindIndex(l => l.states.Exists(x => x.name == stateName));
            Layer l = At(layer);
            State s = l == null ? null : Find(l, stateName);
            if (s == null)
            {
                if (l != null) Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName + " (" + name + ")");
                return;
            }
            Enter(layer, s, !seconds ? time : s.length > 0f ? time / s.length : 0f);
        }

        // ---------- Unity API ----------

        public bool GetBool(string name) { Sync(); return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { Sync(); bools[name] = value; }
        public void SetTrigger(string name) { Sync(); bools[name] = true; }
        public void ResetTrigger(string name) { Sync(); bools[name] = false; }
        public float GetFloat(string name) { Sync(); return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetFloat(string name, float value) { Sync(); floats[name] = value; }

        /// <summary>Moves toward value, closing about 63% of the gap per dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(name);
            floats[name] = dampTime > 0f ? cur + (value - cur) * (1f - Mathf.Exp(-deltaTime / dampTime)) : value;
        }

        public int GetLayerIndex(string layerName) => layers.FindIndex(l => l.name == layerName);
        public float GetLayerWeight(int layerIndex) => At(layerIndex)?.weight ?? 0f;
        public void SetLayerWeight(int layerIndex, float weight)
        {
            Sync();
            Layer l = At(layerIndex);
            if (l != null) l.weight = weight;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Sync(); return At(layerIndex) == null ? default : Info(layerIndex); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Go(stateName, layer, normalizedTime > 0f ? normalizedTime : 0f, false);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) =>
            Go(stateName, layer, fixedTime > 0f ? fixedTime : 0f, true);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) =>
            Go(stateName, layer, fixedTimeOffset, true);
    }
}
