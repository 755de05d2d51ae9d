// Stand-in for Unity's GameObject (UnityEngine): components, activation, tags, layers, find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;
        internal bool keep; // DontDestroyOnLoad (on a root)
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is taken as a tag here; Unity raises an error for a tag not defined in the
        /// tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept as a layer here; Unity logs an error for a value outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name)
        {
            objName = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.go.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            bool was = activeInHierarchy;
            self = value;
            bool now = activeInHierarchy;
            if (was && !now) Host.Deactivated(this);
            else if (!was && now) Host.Activated(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent is added here; Unity adds every type
            // the attribute names, up to three.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                transform.ReplaceWith(t); // RectTransform replaces the plain Transform
                return t;
            }
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Host.EnableBehaviour(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform ch in g.transform.children) Collect(ch.go, list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.go.activeInHierarchy) continue;
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Calls the method (any access, 0 or 1 parameter) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return; // messages reach active objects only
            bool found = false;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Host.Send(mb, methodName, value)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + objName + ")");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Host.objects)
            {
                if (g.destroyed || !g.activeInHierarchy || g.objName != parts[0]) continue;
                if (name.StartsWith("/") && g.transform.parent != null) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Host.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }
}
