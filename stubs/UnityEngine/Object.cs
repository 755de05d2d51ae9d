// Stand-in for Unity's Object (UnityEngine): fake null, Instantiate (hierarchy clone), Destroy, Find.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.objName : objName;
            set { if (this is Component c && c.go != null) c.go.objName = value; else objName = value; }
        }

        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => GetInstanceID();

        // --- destroy ---
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            // Here Destroy outside a frame with no delay removes the object at once. Unity always
            // defers Destroy until the end of the current frame.
            if (t > 0f || Host.inFrame) Host.pendingDestroy.Add((obj, Time.time + t));
            else Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child object marks its root as kept. Unity only warns for a non-root object
            // and keeps nothing.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        // --- find ---
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T o in Host.FindAll<T>()) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Host.FindAll<T>()).ToArray();

        // --- instantiate ---
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Host.Clone(original, parent, true, position, rotation);

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }
}
