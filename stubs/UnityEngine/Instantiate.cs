// Stand-in for the Unity engine: Instantiate as Unity does it, a deep copy of the object tree. Components
// are made with their constructors (so unserialized fields keep their initializers), then their serialized
// fields are copied; references into the copied tree are re-pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Copier
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Copy(Object original, Action<Transform> place)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.ShallowCopy();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform, st = src.transform;
            rt.localPosition = st.position;
            rt.localRotation = st.rotation;
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
            place?.Invoke(rt);
            root.selfActive = src.selfActive;
            Engine.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            d.selfActive = false;
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            foreach (Component c in s.comps)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                Component dc = d.AddComponentQuiet(c.GetType());
                map[c] = dc;
                pairs.Add(new KeyValuePair<Component, Component>(c, dc));
            }
            foreach (Transform child in s.transform.children)
            {
                GameObject dchild = CloneTree(child.gameObject, map, pairs);
                dchild.selfActive = child.gameObject.selfActive;
                dchild.transform.parentT = d.transform;
                d.transform.children.Add(dchild.transform);
            }
            return d;
        }

        // Unity's rule: public fields and [SerializeField] private ones of serializable types, walking base
        // classes; the engine's own components keep all their fields but the [NonSerialized] bookkeeping.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (t.Assembly != engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays here, and lists of lists on the next line, pass this test, though
            // Unity does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == engine) return t.IsValueType;
            return Plain(t);
        }
        static bool Plain(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum && t.Assembly != engine
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null array, list or plain serializable class stays null in the copy, whereas
            // Unity's serializer gives such a field an empty or newly made value.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (Plain(t) && depth < 10)
            {
                object r = t.GetConstructor(Type.EmptyTypes) != null || t.IsValueType
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return v;
        }
    }
}
