// Stand-in for the Unity engine: the frame loop, the MonoBehaviour lifecycle, coroutines, Invoke, Destroy
// and scene loading, and the API the host uses in place of the Unity player.
//
// Host-facing API (not Unity's):
//   Engine.RegisterScene(name, build)  scene registry; build index = registration order (first = 0). Objects
//                                       that build makes get Awake/OnEnable after it returns, as in a loaded scene.
//   Engine.LoadScene(name)             what Application.LoadLevel does: at once between frames, at the end of
//                                       the frame during one. Destroys the roots not kept by DontDestroyOnLoad,
//                                       builds the scene, then calls OnLevelWasLoaded(index).
//   Engine.Frame()                     one frame of 1/60 s: Start, FixedUpdate, Update, Invoke, coroutines,
//                                       LateUpdate, WaitForEndOfFrame, Destroy queue, scene loads.
//   Engine.Run(seconds)                frames until that much unscaled time has passed or quit was asked.
//   Engine.QuitRequested               set by Application.Quit. Engine.Quit(): OnApplicationQuit once on all.
//   Engine.Roots()                     the live root GameObjects in creation order (prefabs left out).
//   Engine.CurrentScene                name of the loaded scene. Engine.ErrorCount: Debug.LogError + exceptions.
//   Engine.MakePrefab(go)              makes go a prefab asset: out of the scene (no callbacks, not found, not a
//                                       root, survives scene loads); Instantiate gives active copies. Call it
//                                       before adding components outside a scene build.
//   Input.InjectTouch(screenPosition, phase), Input.InjectKey(key)   seen during the next frame only.
//   Resources.Register(path, obj)      what Resources.Load(path) returns for non-text assets.
//   Screen is 640x960; Camera.orthographicSize 8 (60 px per world unit), centred on the camera's position.
//   Random starts with seed 0; Random.InitState(seed) reseeds. All state is static: one game per process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        const float Eps = 1e-4f;

        static readonly List<string> scenes = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool busy, building, quitDone;
        static int tick;

        class Invocation { public MonoBehaviour owner; public string name; public float at; }

        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; set; }
        public static int ErrorCount { get { return Debug.errors; } }

        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) scenes.Add(name);
            builders[name] = build;
        }
        internal static int SceneIndex(string name) { return scenes.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index] : "#" + index; }

        public static List<GameObject> Roots()
        {
            return objects.FindAll(g => !g.destroyed && g.transform.parentT == null && !g.prefab);
        }

        public static void MakePrefab(GameObject go) { go.prefab = true; }

        public static void LoadScene(string name)
        {
            pendingScene = name;
            if (!busy) FlushLoads();
        }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            asyncOps.Add(op);
            return op;
        }
        static void FlushLoads()
        {
            while (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingOp;
                pendingScene = null;
                pendingOp = null;
                busy = true;
                DoLoad(name);
                busy = false;
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }
        static void DoLoad(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject g in Roots()) if (!g.keep) DestroyNow(g);
            CurrentScene = name;
            building = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            foreach (MonoBehaviour b in behaviours.ToArray()) Refresh(b);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Object.Alive(b) && b.go.activeInHierarchy) Message(b, "OnLevelWasLoaded", SceneIndex(name));
        }

        public static void Frame()
        {
            busy = true;
            tick++;
            Input.NextFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.isOn && !b.started) RunStart(b);
            // FixedUpdate runs exactly once per frame here, where Unity runs it as many times as
            // its fixed timestep fits into the elapsed time, which can be zero or several per
            // frame.
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.isOn && b.started) Message(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isOn && !b.started) RunStart(b);
                if (b.isOn) Message(b, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.isOn && b.started) Message(b, "LateUpdate");
            tick++;
            RunCoroutines(true);

            foreach (var e in destroyQueue.ToArray())
            {
                if (e.Value > Time.time + Eps) continue;
                destroyQueue.Remove(e);
                DestroyNow(e.Key);
            }
            foreach (AsyncOperation op in asyncOps.ToArray())
            {
                // Progress climbs by 0.3 a frame whatever the scene, where Unity's follows the
                // actual loading. It reaches 0.3, then 0.6, then 0.9 on the third frame. On a
                // later frame with allowSceneActivation true, the load is queued and done by
                // FlushLoads at the end of that frame, which then sets progress to 1 and isDone.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    asyncOps.Remove(op);
                    pendingScene = op.scene;
                    pendingOp = op;
                }
            }
            busy = false;
            FlushLoads();
        }

        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (!QuitRequested && Time.unscaledTime < end - Eps) Frame();
        }

        public static void Quit()
        {
            if (quitDone) return;
            quitDone = true;
            // Only OnApplicationQuit is sent, and only to behaviours on active objects. Nothing is
            // disabled or destroyed, whereas Unity goes on to call OnDisable and OnDestroy as it
            // shuts down.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Object.Alive(b) && b.go.activeInHierarchy) Message(b, "OnApplicationQuit");
        }

        // ---- object registry and lifecycle (used by the engine's own classes) ----

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Track(MonoBehaviour b) { behaviours.Add(b); }
        internal static List<GameObject> Objects() { return objects.FindAll(g => !g.destroyed); }
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (GameObject g in Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToArray()) if (type.IsInstanceOfType(c) && Object.Alive(c)) yield return c;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && (found == null || m.GetParameters().Length == 0)) found = m;
            return methods[(type, name)] = found;
        }
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
        static object Message(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            return Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        static void RunStart(MonoBehaviour b)
        {
            b.started = true;
            if (Message(b, "Start") is IEnumerator e) StartCoroutine(b, e, "Start");
        }

        // Brings Awake/OnEnable/OnDisable up to date with the object's activity and the behaviour's enabled flag.
        internal static void Refresh(MonoBehaviour b)
        {
            if (building || b.destroyed || b.go == null) return;
            if (!b.awoken && b.go.activeInHierarchy)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            bool on = !b.destroyed && b.enabled && b.go.activeInHierarchy;
            if (on && !b.isOn) { b.isOn = true; Message(b, "OnEnable"); }
            else if (!on && b.isOn) { b.isOn = false; Message(b, "OnDisable"); }
            if (!b.go.activeInHierarchy) StopCoroutines(b, c => true);
        }
        internal static void RefreshTree(GameObject g)
        {
            if (building) return;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                g.transform.parentT?.children.Remove(g.transform);
                Kill(g);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                KillComponent(c);
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Kill(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b && b.isOn) { b.isOn = false; Message(b, "OnDisable"); }
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
            foreach (Component c in g.comps.ToArray()) KillComponent(c);
            g.destroyed = true;
            objects.Remove(g);
        }
        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.isOn) { b.isOn = false; Message(b, "OnDisable"); }
                if (b.awoken) Message(b, "OnDestroy");
                StopCoroutines(b, co => true);
                CancelInvokes(b, null);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                object y;
                try
                {
                    if (!co.routine.MoveNext()) { Finish(co); return; }
                    y = co.routine.Current;
                }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
                co.wait = y;
                co.tick = tick;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                if (y is Coroutine child)
                {
                    if (child.done) continue;
                    child.waiters.Add(co);
                }
                return;
            }
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters) if (!w.done && Object.Alive(w.owner)) Step(w);
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.tick >= tick) continue;
                bool ready;
                if (endOfFrame) ready = co.wait is WaitForEndOfFrame;
                else if (co.wait is WaitForEndOfFrame || co.wait is Coroutine) ready = false;
                else if (co.wait is WaitForSeconds) ready = Time.time + Eps >= co.until;
                else if (co.wait is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Step(co);
            }
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (ReferenceEquals(co.owner, owner) && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + time });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name));
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time + Eps < i.at) continue;
                invokes.Remove(i);
                MethodInfo m = FindMethod(i.owner.GetType(), i.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Call(i.owner, m, null);
            }
        }
    }
}
