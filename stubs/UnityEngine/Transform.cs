// Stand-in for Unity's Transform (UnityEngine): local/world position, rotation, scale, and the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lpos = Vector3.zero, lscale = Vector3.one;
        internal Quaternion lrot = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value.normalized; }
        public Vector3 localScale { get => lscale; set => lscale = value; }

        public Vector3 position
        {
            get => par == null ? lpos : par.TransformPoint(lpos);
            set => lpos = par == null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par == null ? lrot : par.rotation * lrot;
            set => lrot = (par == null ? value : Quaternion.Inverse(par.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par == null ? lscale : Vector3.Scale(par.lossyScale, lscale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = par == null ? p : par.InverseTransformPoint(p);
            v = Quaternion.Inverse(lrot) * (v - lpos);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 t, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? t : TransformDirection(t);
        }
        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) localRotation = lrot * q;
            else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // --- hierarchy ---
        public Transform parent { get => par; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list in this stub,
        /// where Unity throws its own UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == par) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            par?.children.Remove(this);
            par = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (p != null) { Vector3 ps = p.lossyScale; lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
                else lscale = ws;
            }
            bool now = go.activeInHierarchy;
            if (was && !now) Host.Deactivated(go);
            else if (!was && now) Host.Activated(go);
        }

        /// <summary>Finds a child by name, or by a path of names "a/b".</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.objName == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>Puts another Transform (e.g. a RectTransform) in this one's place on the GameObject.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.lpos = lpos; t.lrot = lrot; t.lscale = lscale; t.par = par;
            if (par != null) par.children[par.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c.par = t; t.children.Add(c); }
            children.Clear();
            t.go = go;
            go.comps[go.comps.IndexOf(this)] = t;
            go.transform = t;
            destroyed = true;
        }
    }
}
