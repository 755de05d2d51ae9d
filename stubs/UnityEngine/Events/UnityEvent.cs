// Stand-in for Unity's UnityEvent/UnityAction (UnityEngine.Events): listener lists, copied per clone by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added at run time are kept here; Unity also keeps persistent listeners
        /// set in the inspector.
        /// </summary>
        internal List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { int i = calls.LastIndexOf(d); if (i >= 0) calls.RemoveAt(i); }
        public void RemoveAllListeners() => calls.Clear();
        protected Delegate[] Snapshot() => calls.ToArray();

        /// <summary>A copy for a clone: listeners on objects of the cloned hierarchy point at their clones.</summary>
        internal UnityEventBase CloneWith(IDictionary<object, object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls)
                e.calls.Add(d.Target != null && map.TryGetValue(d.Target, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// No RemoveListener here, unlike Unity's UnityEvent&lt;T0&gt;.
        /// </summary>
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 a) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(a); }
    }
}
