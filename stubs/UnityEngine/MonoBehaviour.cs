// Stand-in for Unity's MonoBehaviour and coroutine yields (UnityEngine): coroutines, Invoke; messages run by Host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(IEnumerator<float> routine) => Host.StartCoroutine(this, routine, null);
        public void StopCoroutine(Coroutine routine) { if (routine != null) Host.StopCoroutines(c => c == routine); }
        public void StopAllCoroutines() => Host.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { mb = this, method = methodName, due = Time.time + time, repeat = -1 });

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal int kind;        // 0 next frame, 1 scaled time, 3 end of frame, 4 another coroutine
        internal float until;
        internal int frame;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }
}
