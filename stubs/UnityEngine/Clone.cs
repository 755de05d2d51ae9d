// Stand-in for Unity's Instantiate (UnityEngine.Object): clones a hierarchy as Unity's serializer would.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Host
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly HashSet<Type> baseTypes = new HashSet<Type>
            { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };

        internal static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = original.ShallowCopy();
                o.objName = original.objName + "(Clone)";
                return (T)o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component s, Component d)>();
            GameObject root = CopyTree(src, map, pairs);
            root.objName = src.objName + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            foreach (var (s, d) in pairs) d.AfterClone(s);

            Transform rt = root.transform, st = src.transform;
            if (parent != null) { rt.par = parent; parent.children.Add(rt); }
            if (pos != null) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (parent == null || worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
            if (root.activeInHierarchy) Activated(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.objName) { tag = s.tag, layer = s.layer };
            d.self = s.self;
            map[s] = d;
            if (s.transform.GetType() != typeof(Transform)) d.transform.ReplaceWith((Transform)Activator.CreateInstance(s.transform.GetType(), true));
            Transform dt = d.transform, st = s.transform;
            dt.lpos = st.lpos; dt.lrot = st.lrot; dt.lscale = st.lscale;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (n is Behaviour b) b.en = ((Behaviour)c).en;
                d.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in st.children)
            {
                GameObject dc = CopyTree(ch.go, map, pairs);
                dc.transform.par = dt;
                dt.children.Add(dc.transform);
            }
            return d;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); !baseTypes.Contains(t); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    object v = f.GetValue(s);
                    if (engine)
                    {
                        if (v is Object o && map.TryGetValue(o, out object m)) v = m;
                        else if (v is UnityEventBase e) v = e.CloneWith(map);
                        f.SetValue(d, v);
                    }
                    else if (Serialized(f) && TryCopy(v, f.FieldType, map, 0, out object c)) f.SetValue(d, c);
                }
            }
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// <summary>Copies a value the way Unity's serializer would; false when Unity would not serialize that type.</summary>
        static bool TryCopy(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (depth > 10) return false;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v != null && map.TryGetValue(v, out object m)) result = m;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                result = ((UnityEventBase)v)?.CloneWith(map);
                return true;
            }
            Type elem = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                if (elem.IsArray || elem.IsGenericType && elem.GetGenericTypeDefinition() == typeof(List<>)) return false;
                // A null array or list stays null in this stub, whereas Unity's serializer turns
                // it into an empty one.
                if (v == null) return true;
                var items = new List<object>();
                foreach (object x in (IEnumerable)v)
                {
                    if (!TryCopy(x, elem, map, depth + 1, out object cx)) return false;
                    items.Add(cx);
                }
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    result = a;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object x in items) list.Add(x);
                    result = list;
                }
                return true;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("System")) return false;
            if (type.IsValueType && IsEngine(type)) return true;
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return false;
            // A null field stays null in this stub, whereas Unity's serializer does not keep null
            // for a serializable custom class and gives a new default instance instead.
            if (v == null) return true;
            // The copy takes the runtime type of the value, so a derived instance keeps its own
            // type and fields; Unity's plain serialization uses the declared field type instead,
            // unless the field is marked SerializeReference.
            Type rt = v.GetType();
            object copy = rt.IsValueType ? v
                : rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(rt, true) : RuntimeHelpers.GetUninitializedObject(rt);
            for (Type t = rt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Serialized(f) && TryCopy(f.GetValue(v), f.FieldType, map, depth + 1, out object c)) f.SetValue(copy, c);
            result = copy;
            return true;
        }
    }
}
