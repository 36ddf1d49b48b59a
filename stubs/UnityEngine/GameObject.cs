// Stand-in for the Unity engine: GameObject (components, activation, tags and layers, messages, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, keep, prefab;
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws a UnityException when the tag
        /// is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                    if (!t.gameObject.selfActive || t.gameObject.prefab) return false;
                return true;
            }
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.RefreshTree(this);
        }

        void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        internal Component AddComponentQuiet(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b) Engine.Track(b);
            return c;
        }
        public Component AddComponent(Type componentType)
        {
            Component c = AddComponentQuiet(componentType);
            if (c is MonoBehaviour b) Engine.Refresh(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && Alive(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in comps) if (c.GetType().Name == type && Alive(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (c is T t && Alive(c)) list.Add(t);
            return list.ToArray();
        }
        public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }

        internal List<Component> Collect(Type type, bool children, bool includeInactive)
        {
            var list = new List<Component>();
            Walk(this, type, children, includeInactive, list);
            return list;
        }
        static void Walk(GameObject g, Type type, bool children, bool includeInactive, List<Component> list)
        {
            if (children && !includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.comps) if (type.IsInstanceOfType(c) && Alive(c)) list.Add(c);
            if (children) foreach (Transform t in g.tr.children.ToArray()) Walk(t.gameObject, type, true, includeInactive, list);
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<Component> l = Collect(typeof(T), true, includeInactive);
            return l.Count > 0 ? (T)(object)l[0] : default(T);
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> l = Collect(type, true, includeInactive);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Collect(typeof(T), true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        }
        /// <summary>
        /// This stub also searches objects that are not active, whereas Unity by default skips
        /// components on objects that are inactive in the hierarchy.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
            {
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            foreach (Component c in Collect(typeof(Transform), true, false)) got |= c.gameObject.Deliver(methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Deliver(string methodName, object value)
        {
            bool got = false;
            if (!activeInHierarchy) return false;
            foreach (Component c in comps.ToArray())
            {
                if (!(c is MonoBehaviour) || !Alive(c)) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                got = true;
                ParameterInfo[] ps = m.GetParameters();
                object arg = value;
                if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
                Engine.Call(c, m, ps.Length == 0 ? null : new[] { arg });
            }
            return got;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string p = name.TrimStart('/');
                    int i = p.IndexOf('/');
                    if (g.tr.parentT == null && g.name == p.Substring(0, i))
                    {
                        Transform t = g.tr.Find(p.Substring(i + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (g.name == name) return g;
            }
            return null;
        }
        /// <summary>
        /// In this stub an undefined tag just gives null, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Engine.Objects()) if (g.activeInHierarchy && g.tag == tag) return g;
            return null;
        }
    }
}
