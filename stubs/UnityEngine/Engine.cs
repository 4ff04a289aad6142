// Stand-in for the Unity engine: the player loop (frames, messages, activation, destruction, Invoke, scene loading). Engine is the one static entry the Player and the tests use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ---- the entry ----
        /// <summary>The game clock's step per frame, in seconds.</summary>
        public const float FrameStep = 1f / 30f;

        public static string DataDir { get; private set; }

        /// <summary>Starts the engine on a data folder and a scene table, and loads scene 0.</summary>
        public static void Start(string dataDir, string sceneTablePath)
        {
            Shutdown();
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(DataDir);
            Debug.OpenLog(Path.Combine(DataDir, "player.log"));
            Time.s_Time = 0; Time.s_UnscaledTime = 0; Time.s_FrameCount = 0; Time.timeScale = 1f;
            LoadAssemblies();
            Scenes.Load(sceneTablePath);
            Debug.Log("Engine start: data " + DataDir);
            LoadScene(0, null);
        }

        /// <summary>Destroys every object and forgets all state (tests call Start again afterwards).</summary>
        public static void Shutdown()
        {
            if (s_Roots.Count > 0)
            {
                foreach (var mb in s_Behaviours.ToArray())
                    if (mb.IsAlive && mb.m_Awoken) InvokeMessage(mb, "OnApplicationQuit");
            }
            foreach (var go in s_Roots.ToArray()) DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            s_PendingLoad = null;
            s_PendingAwake = null;
            Coroutines.Clear();
            Placeholders.Reset();
            LoadedLevel = -1;
            LoadedLevelName = "";
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Network replies arrive in real time; while one is awaited a frame waits a little for it,
            // so that frame-counted timeouts in the game measure at least real time.
            if (WWW.PendingCount > 0) WWW.WaitPending(30);

            // The clock moves a fixed 1/30 s per frame however much real time passes, unlike
            // Unity, where Time.time follows the measured frame time; 30 frames make one second of
            // game time, or 60 frames when timeScale is 0.5, while unscaled time always gains 1/30
            // s.
            Time.s_FrameCount++;
            Time.s_Time += FrameStep * Time.timeScale;
            Time.s_UnscaledTime += FrameStep;

            var snapshot = s_Behaviours.ToArray();
            foreach (var mb in snapshot)
            {
                if (!Runs(mb) || mb.m_Started || Doomed(mb)) continue;
                mb.m_Started = true;
                var r = InvokeMessage(mb, "Start");
                if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
            }
            // Only Start, Update and LateUpdate are sent each frame; unlike Unity, no FixedUpdate
            // or OnGUI is sent and nothing is rendered.
            foreach (var mb in snapshot)
                if (Runs(mb) && mb.m_Started) InvokeMessage(mb, "Update");
            RunInvokes();
            Coroutines.Tick(false);
            foreach (var mb in snapshot)
                if (Runs(mb) && mb.m_Started) InvokeMessage(mb, "LateUpdate");
            Coroutines.Tick(true);
            RunDestroyQueue();
            if (s_PendingLoad != null)
            {
                var p = s_PendingLoad;
                s_PendingLoad = null;
                LoadScene(p.Value.index, p.Value.op);
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.IsAlive && mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy;
        }

        // Destroyed (with no delay) before its first frame: Unity never starts it.
        static bool Doomed(MonoBehaviour mb)
        {
            if (mb.m_DestroyPending) return true;
            for (var t = mb.transform; t != null; t = t.m_Parent) if (t.gameObject.m_DestroyPending) return true;
            return false;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Runs the game clock on by the given seconds (unscaled).</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.s_UnscaledTime + seconds;
            do Step(); while (Time.s_UnscaledTime < end - 1e-4f);
        }

        /// <summary>Game time that nothing may be pending before RunUntilIdle stops: a reply's routines
        /// unwind and a fade runs (0.5 s) before the next request or scene load is made.</summary>
        public const float QuietSeconds = 1f;

        /// <summary>Runs at least minSeconds of game time, then on until nothing has been pending for
        /// QuietSeconds (at most maxSeconds of game time in all).</summary>
        public static void RunUntilIdle(float minSeconds, float maxSeconds)
        {
            float start = Time.s_UnscaledTime;
            float quietSince = start;
            while (Time.s_UnscaledTime - start < maxSeconds
                && (Time.s_UnscaledTime - start < minSeconds || Time.s_UnscaledTime - quietSince < QuietSeconds - 1e-4f))
            {
                Step();
                if (Busy) quietSince = Time.s_UnscaledTime;
            }
        }

        /// <summary>Whether a network request, a scene load, or a routine whose awaited routine has ended is pending.</summary>
        public static bool Busy { get { return WWW.PendingCount > 0 || Coroutines.AnyWaitingOnNetwork() || Coroutines.AnyUnwinding() || s_PendingLoad != null; } }

        /// <summary>The root objects of the scene (including those kept across loads), in creation order.</summary>
        public static IReadOnlyList<GameObject> RootObjects() { return s_Roots.Where(g => g.IsAlive).ToList(); }

        /// <summary>The component of type T on the object if it has one; unlike GetComponent, a placeholder does not make it.</summary>
        public static T ExistingComponent<T>(GameObject go) where T : class
        {
            return go == null ? null : go.GetExistingComponent(typeof(T)) as T;
        }

        /// <summary>The current scene's name in the scene table.</summary>
        public static string SceneName { get { return LoadedLevelName; } }

        /// <summary>Sends OnApplicationPause(paused) to every script, as a phone does when the app goes to the background and back.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.IsAlive && mb.m_Awoken && mb.gameObject.activeInHierarchy && InvokeMessage(mb, "OnApplicationPause", paused) is System.Collections.IEnumerator e)
                    mb.StartCoroutine(e);   // OnApplicationPause may be a coroutine
        }

        // ---- scene state ----
        internal static int LoadedLevel { get; private set; } = -1;
        internal static string LoadedLevelName { get; private set; } = "";
        static (int index, AsyncOperation op)? s_PendingLoad;


        internal static string Dir(string sub)
        {
            var d = Path.Combine(DataDir ?? Path.GetFullPath("playerdata"), sub);
            Directory.CreateDirectory(d);
            return d;
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            var op = new AsyncOperation();
            if (index < 0 || index >= Scenes.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            s_PendingLoad = (index, op);
            return op;
        }

        static void LoadScene(int index, AsyncOperation op)
        {
            foreach (var go in s_Roots.ToArray())
                if (go.IsAlive && !go.m_DontDestroyOnLoad) DestroyNow(go);
            LoadedLevel = index;
            LoadedLevelName = Scenes.Name(index);
            Debug.Log("Loading scene " + index + " " + LoadedLevelName);
            BeginDeferAwake();
            Scenes.Build(index);
            EndDeferAwake();
            if (op != null) op.m_IsDone = true;
            foreach (var mb in s_Behaviours.ToArray())
                if (mb.IsAlive && mb.m_Awoken && mb.gameObject.activeInHierarchy) InvokeMessage(mb, "OnLevelWasLoaded", index);
        }

        // ---- objects ----
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        internal static void RegisterRoot(GameObject go) { if (!go.m_IsAsset && !s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void UnregisterRoot(GameObject go) { s_Roots.Remove(go); }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (var r in s_Roots.ToArray())
                foreach (var g in r.transform.SelfAndDescendants(true)) yield return g;
        }

        internal static IEnumerable<Object> SceneObjectsOfType(Type type)
        {
            foreach (var g in AllSceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject root = s_Roots.FirstOrDefault(r => r.IsAlive && r.activeInHierarchy && r.name == parts[0]);
                if (root == null && !name.StartsWith("/"))
                {
                    // a relative path may start anywhere
                    foreach (var g in AllSceneObjects())
                        if (g.activeInHierarchy && g.name == parts[0])
                        {
                            var t = parts.Length > 1 ? FindExisting(g.transform, parts[1]) : g.transform;
                            if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                        }
                }
                // Unity's GameObject.Find gives null when the root does not exist; here
                // Placeholders.MakeBlankRoot is asked for one instead, and the rest of the path is
                // looked up under it.
                if (root == null) root = Placeholders.MakeBlankRoot(parts[0]);
                if (parts.Length == 1) return root;
                var found = root.transform.Find(parts[1]);
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            foreach (var g in AllSceneObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            // Unity's GameObject.Find gives null when no active object has the name; here
            // Placeholders.MakeBlankRoot supplies the result instead.
            return Placeholders.MakeBlankRoot(name);
        }

        static Transform FindExisting(Transform t, string path)
        {
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children) if (!c.m_Destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        // ---- components and messages ----
        static List<MonoBehaviour> s_PendingAwake;
        static int s_DeferDepth;

        internal static void BeginDeferAwake()
        {
            if (s_DeferDepth++ == 0) s_PendingAwake = new List<MonoBehaviour>();
        }

        internal static void EndDeferAwake()
        {
            if (--s_DeferDepth > 0) return;
            var list = s_PendingAwake;
            s_PendingAwake = null;
            foreach (var mb in list) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.IsAlive || mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
            mb.m_Awoken = true;
            var type = mb.GetType();
            s_Constructing.TryGetValue(type, out var n);
            s_Constructing[type] = n + 1;
            try { InvokeMessage(mb, "Awake"); }
            finally { s_Constructing[type] = n; }
            if (mb.IsAlive && mb.m_Enabled && mb.gameObject.activeInHierarchy) InvokeMessage(mb, "OnEnable");
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill, int depth = 0)
        {
            if (go == null || go.m_Destroyed) return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && go.GetExistingComponent(t) == null && !t.IsAbstract) AddComponent(go, t, fill, depth);
            s_Constructing.TryGetValue(type, out var n);
            s_Constructing[type] = n + 1;
            try { return MakeComponent(go, type, fill, depth); }
            finally { s_Constructing[type] = n; }
        }

        static readonly Dictionary<Type, int> s_Constructing = new Dictionary<Type, int>();

        internal static bool IsConstructing(Type t) { return s_Constructing.TryGetValue(t, out var n) && n > 0; }

        static Component MakeComponent(GameObject go, Type type, bool fill, int depth)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_Behaviours.Add(mb);
                // Unity's serializer leaves no serialized string, array, list or [Serializable] field null
                Placeholders.FillPlain(mb, 0);
            }
            if (fill) Placeholders.Fill(c, depth);
            if (mb != null && !go.m_IsAsset)
            {
                if (s_PendingAwake != null) s_PendingAwake.Add(mb);
                else AwakeAndEnable(mb);
            }
            return c;
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (!nowActive) { Deactivate(go, true); return; }
            var list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (var mb in list)
            {
                if (!mb.IsAlive || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.m_Awoken)
                {
                    if (s_PendingAwake != null) { if (!s_PendingAwake.Contains(mb)) s_PendingAwake.Add(mb); }
                    else AwakeAndEnable(mb);
                }
                else if (mb.m_Enabled) InvokeMessage(mb, "OnEnable");
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf) return;
            foreach (var c in go.m_Components)
                if (c is MonoBehaviour mb && !mb.m_Destroyed) list.Add(mb);
            foreach (var ch in go.transform.m_Children.ToArray()) Collect(ch.gameObject, list);
        }

        // go has just become inactive in the hierarchy (or is being destroyed while active).
        static void Deactivate(GameObject go, bool top)
        {
            if (go.m_Destroyed) return;
            if (!top && !go.m_ActiveSelf) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !mb.m_Awoken) continue;
                if (mb.m_Enabled) InvokeMessage(mb, "OnDisable");
                Coroutines.StopAll(mb);
            }
            foreach (var ch in go.transform.m_Children.ToArray()) Deactivate(ch.gameObject, false);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b, bool enabled)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            InvokeMessage(mb, enabled ? "OnEnable" : "OnDisable");
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> s_MethodCache = new Dictionary<(Type, string), MethodInfo[]>();

        // Unity's message methods are found by name whatever their access, the most derived first.
        static MethodInfo[] Candidates(Type type, string name)
        {
            if (s_MethodCache.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            var seen = new HashSet<int>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    if (seen.Add(ps.Length)) list.Add(m);
                }
            ms = list.ToArray();
            s_MethodCache[(type, name)] = ms;
            return ms;
        }

        internal static MethodInfo FindMessageMethod(Type type, string name, object arg)
        {
            var ms = Candidates(type, name);
            if (ms.Length == 0) return null;
            if (arg != null)
            {
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
                }
            }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return ms[0];
        }

        /// <summary>Calls a message method on a script if it has one; an exception inside is logged, as Unity does.</summary>
        internal static object InvokeMessage(Object target, string name, object arg = null)
        {
            var m = FindMessageMethod(target.GetType(), name, arg);
            if (m == null) return null;
            return Call(target, m, arg);
        }

        static object Call(Object target, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (arg == null || !pt.IsInstanceOfType(arg))
                    arg = arg == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : ConvertArg(arg, pt);
                args = new[] { arg };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static object ConvertArg(object arg, Type pt)
        {
            try { return Convert.ChangeType(arg, pt); } catch { return pt.IsValueType ? Activator.CreateInstance(pt) : null; }
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var m = FindMessageMethod(mb.GetType(), name, value);
                if (m == null) continue;
                received = true;
                var r = Call(mb, m, value);
                if (r is System.Collections.IEnumerator e && m.ReturnType == typeof(System.Collections.IEnumerator)) mb.StartCoroutine(e);
            }
            return received;
        }

        // ---- destruction ----
        static readonly List<(Object obj, float time)> s_DestroyQueue = new List<(Object, float)>();

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyPending && delay <= 0) return;
            if (delay <= 0) obj.m_DestroyPending = true;
            s_DestroyQueue.Add((obj, Time.s_Time + Math.Max(0f, delay)));
        }

        static void RunDestroyQueue()
        {
            var due = s_DestroyQueue.Where(d => d.time <= Time.s_Time + 1e-5f).ToList();
            if (due.Count == 0) return;
            s_DestroyQueue.RemoveAll(d => d.time <= Time.s_Time + 1e-5f);
            foreach (var d in due) if (d.obj.IsAlive) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go, true);
                DestroyTree(go);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                s_Roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) InvokeMessage(mb, "OnDisable");
                    if (mb.m_Awoken) InvokeMessage(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                    CancelInvoke(mb, null);
                    s_Behaviours.Remove(mb);
                }
                c.gameObject?.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                obj.OnEngineDestroy();
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var ch in go.transform.m_Children.ToArray()) DestroyTree(ch.gameObject);
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && !mb.m_Destroyed) InvokeMessage(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                    CancelInvoke(mb, null);
                    s_Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        // ---- Invoke ----
        class PendingInvoke { public MonoBehaviour mb; public string name; public float time; public float repeat; }
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        internal static void ScheduleInvoke(MonoBehaviour mb, string name, float delay, float repeat)
        {
            s_Invokes.Add(new PendingInvoke { mb = mb, name = name, time = Time.s_Time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            s_Invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return s_Invokes.Any(i => i.mb == (object)mb && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!inv.mb.IsAlive) { s_Invokes.Remove(inv); continue; }
                if (inv.time > Time.s_Time + 1e-5f) continue;
                if (inv.repeat > 0) inv.time += inv.repeat; else s_Invokes.Remove(inv);
                if (inv.mb.gameObject.activeInHierarchy || inv.repeat <= 0)
                {
                    var m = FindMessageMethod(inv.mb.GetType(), inv.name, null);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
                    else Call(inv.mb, m, null);
                }
            }
        }

        // ---- types ----
        static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();

        static void LoadAssemblies()
        {
            foreach (var n in new[] { "Assembly-CSharp", "NGUI", "LWF", "Plugins" })
            {
                try { Assembly.Load(new AssemblyName(n)); } catch { }
            }
        }

        /// <summary>Finds a component type by name (simple or full) in the loaded assemblies.</summary>
        public static Type FindType(string name)
        {
            if (s_TypeCache.TryGetValue(name, out var t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var x in types)
                    if ((x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x)) { t = x; break; }
                if (t != null) break;
            }
            if (t != null) s_TypeCache[name] = t;
            return t;
        }
    }
}
