// The host's scene-building helpers: objects, components, prefabs, buttons, and the auto-fill that
// gives a component's unset object fields blank children (or the scene's existing object of that
// type), so that a scene lists only the values that matter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        static readonly List<GameObject> unfilled = new List<GameObject>();

        /// <summary>A prefab asset: out of the scene; the game instantiates copies. The next AutoFill fills it.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            Engine.MakePrefab(go);
            unfilled.Add(go);
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            return go;
        }

        /// <summary>A button: a tk2dUIItem that sends method to target on a click.</summary>
        public static tk2dUIItem Button(string name, Transform parent, GameObject target, string method)
        {
            tk2dUIItem item = Obj<tk2dUIItem>(name, parent);
            item.sendMessageTarget = target;
            item.SendMessageOnClickMethodName = method;
            return item;
        }

        public static tk2dUIToggleButton Toggle(string name, Transform parent, GameObject target, string method)
        {
            tk2dUIToggleButton t = Obj<tk2dUIToggleButton>(name, parent);
            t.uiItem = t.gameObject.AddComponent<tk2dUIItem>();
            t.sendMessageTarget = target;
            t.SendMessageOnToggleMethodName = method;
            return t;
        }

        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            { typeof(tk2dBaseSprite), typeof(tk2dSprite) },
            { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(Collider2D), typeof(BoxCollider2D) },
        };

        /// <summary>Fields of these types point at what the game sets while it runs.</summary>
        static readonly List<Type> runtime = new List<Type> { typeof(Grid), typeof(Tile), typeof(UsableItem) };
        static readonly HashSet<string> runtimeFields = new HashSet<string> { "tileEffect", "objectiveCounter", "otherObjects" };

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
                && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                    {
                        yield return f;
                    }
                }
            }
        }

        static Component Parent(Transform t, Type type)
        {
            for (; t != null; t = t.parent)
            {
                Component c = t.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills what the inspector would have: unset object fields of the game's own types get the
        /// scene's object of that type (on the component's own object or a parent, or one that
        /// existed before filling began), else a blank child named as the field (a blank prefab
        /// where the field names a prefab); unset lists, arrays, strings and serializable classes
        /// get empty ones, as Unity's serializer gives.
        /// </summary>
        public static void AutoFill(params GameObject[] roots)
        {
            List<MonoBehaviour> existing = new List<MonoBehaviour>();
            List<GameObject> all = new List<GameObject>(roots);
            all.AddRange(unfilled);
            unfilled.Clear();
            foreach (GameObject r in all)
            {
                existing.AddRange(r.GetComponentsInChildren<MonoBehaviour>(true));
            }
            Dictionary<Type, object> prefabs = new Dictionary<Type, object>();
            Queue<MonoBehaviour> todo = new Queue<MonoBehaviour>(existing);
            while (todo.Count > 0)
            {
                MonoBehaviour c = todo.Dequeue();
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    object v = f.GetValue(c);
                    Type t = f.FieldType;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(t))
                    {
                        if ((UnityEngine.Object)v != null || runtime.Exists(r => r.IsAssignableFrom(t)) || runtimeFields.Contains(f.Name))
                        {
                            continue;
                        }
                        bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
                        GameObject go;
                        if (!prefab && typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace != "TMPro" && !t.Name.StartsWith("tk2d") && (v = Parent(c.transform, t) ?? existing.Find(e => t.IsInstanceOfType(e))) != null)
                        {
                            f.SetValue(c, v);
                            continue;
                        }
                        if (prefab && prefabs.TryGetValue(t, out v))
                        {
                            f.SetValue(c, v);
                            continue;
                        }
                        go = prefab ? Prefab(f.Name) : Obj(f.Name, c.transform);
                        if (t == typeof(GameObject))
                        {
                            f.SetValue(c, go);
                        }
                        else if (t == typeof(Transform))
                        {
                            f.SetValue(c, go.transform);
                        }
                        else if (typeof(Component).IsAssignableFrom(t))
                        {
                            Component added = go.AddComponent(concrete.ContainsKey(t) ? concrete[t] : t);
                            if (added is tk2dBaseSprite)
                            {
                                go.AddComponent<MeshRenderer>();
                            }
                            f.SetValue(c, added);
                            if (prefab)
                            {
                                prefabs[t] = added;
                            }
                            if (added is MonoBehaviour)
                            {
                                todo.Enqueue((MonoBehaviour)added);
                            }
                        }
                    }
                    else if (v == null && t == typeof(string))
                    {
                        f.SetValue(c, "");
                    }
                    else if (v == null && t.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    }
                    else if (v == null && (typeof(IList).IsAssignableFrom(t) || (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)))
                    {
                        f.SetValue(c, Activator.CreateInstance(t));
                    }
                }
            }
        }
    }
}
