// Stand-in for Unity's engine (UnityEngine): the player loop itself — what the host and tests drive (frames, scenes, device state),
// object lifecycle messages, coroutines, end-of-frame destruction; plus Time, Input and Debug.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's own side: the host and tests call only these.</summary>
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly List<string> log = new List<string>();
        static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
        internal static int building; // > 0 while prefab trees are built: new objects are kept out of the scene
        static int phase; // 0 outside a frame, 1 in it, 2 in its end-of-frame part
        static bool quitRequested;
        static bool paused; // the app is in the background: no frames run
        static double lastFrame;

        public static bool HasQuit { get; private set; }
        public static NetworkReachability Reachability { get; set; }
        public static string DeviceLanguage { get; set; } = "en";
        public static HashSet<string> InstalledApps { get; } = new HashSet<string>();
        public static IReadOnlyList<string> Log { get { lock (log) return log.ToArray(); } }
        public static List<GameObject> RootObjects => Live().Where(g => g.transform.parent == null).ToList();

        /// <summary>Full reset: every object is dropped (no messages), paths point into dataFolder, device state is fresh.</summary>
        public static void Start(string dataFolder)
        {
            foreach (GameObject g in objects)
                MarkDestroyed(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            while (posted.TryDequeue(out _)) { }
            scenes.Clear();
            sceneOrder.Clear();
            SceneManager.Reset();
            ClearLog();
            InstalledApps.Clear();
            Resources.cache.Clear();
            Input.Reset();
            HasQuit = quitRequested = paused = false;
            phase = 0;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DeviceLanguage = "en";
            SetScreen(2048, 1536, 264f);
            Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dataFolder, "persistent")).FullName;
            Application.temporaryCachePath = Directory.CreateDirectory(Path.Combine(dataFolder, "cache")).FullName;
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
            PlayerPrefs.Load();
            Random.InitState(Environment.TickCount);
            Time.Reset();
            clock.Restart();
            lastFrame = 0;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = build;
        }
        public static void LoadScene(string name) => SceneManager.LoadScene(name);

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
        public static void PressBack() => Input.Press(KeyCode.Escape);
        /// <summary>The app goes to the background (no frames run until it comes back) or comes back.</summary>
        public static void Pause(bool pause)
        {
            paused = pause;
            Broadcast("OnApplicationPause", pause);
        }
        public static bool SendNativeMessage(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            go?.SendMessage(method, arg);
            return go != null;
        }
        /// <summary>Thread-safe: runs the action on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) => posted.Enqueue(action);
        public static void ClearLog() { lock (log) log.Clear(); }
        /// <summary>Records a line in Log (and prints it): Debug and the device stand-ins write here.</summary>
        public static void Record(string line)
        {
            lock (log) log.Add(line);
            Console.Out.WriteLine(line);
        }

        public static void Run(float seconds) => RunUntil(() => false, seconds);
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            while (!condition())
            {
                if (HasQuit || clock.Elapsed.TotalSeconds >= end)
                    return condition();
                double next = clock.Elapsed.TotalSeconds + 1.0 / 60;
                Frame();
                double wait = Math.Min(next, end) - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            return true;
        }

        /// <summary>One frame: posted actions, scene loads, Start, Update, coroutines, LateUpdate, end of frame, destruction.</summary>
        public static void Frame()
        {
            if (HasQuit || paused)
                return;
            double now = clock.Elapsed.TotalSeconds;
            Time.Advance((float)(now - lastFrame), (float)now);
            lastFrame = now;
            Input.NextFrame();
            phase = 1;
            try
            {
                while (posted.TryDequeue(out Action a))
                    Guard(a);
                SceneManager.Step();
                // There is no physics step and no FixedUpdate message here. Coroutines waiting on
                // WaitForFixedUpdate resume exactly once per frame, before Start and Update. In
                // Unity they resume after each fixed step, which can happen zero or several times
                // in one frame.
                RunCoroutines(c => c.wait is WaitForFixedUpdate);
                StartPending();
                SendToStarted("Update");
                RunCoroutines(c => !(c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate));
                SendToStarted("LateUpdate");
                phase = 2;
                RunCoroutines(c => c.wait is WaitForEndOfFrame);
                DestroyPending();
            }
            finally
            {
                phase = 0;
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            if (quitRequested)
                Quit();
        }

        static void StartPending()
        {
            for (int round = 0; round < 10; round++)
            {
                MonoBehaviour[] pending = behaviours.Where(b => b.live && !b.started).ToArray();
                if (pending.Length == 0)
                    return;
                foreach (MonoBehaviour b in pending)
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        CallMessage(b, "Start", null);
                    }
            }
        }

        internal static void Quit()
        {
            if (phase != 0)
            {
                quitRequested = true;
                return;
            }
            Broadcast("OnApplicationQuit", null);
            foreach (GameObject g in RootObjects)
                DestroyNow(g);
            HasQuit = true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToArray();
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject g in Live())
            {
                if (!includeInactive && !g.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(g))
                    yield return g;
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        // ---- messages (found by reflection on public and private methods, most derived first)
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMessage(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo m))
                    return m;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(type, name)] = m;
            }
        }
        internal static bool HasMessage(Type type, string name) => FindMessage(type, name) != null;

        /// <summary>Calls a message (its one parameter gets arg); an IEnumerator result runs as a coroutine. Exceptions are logged.</summary>
        internal static void CallMessage(Object target, string name, object arg)
        {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message whose result is an IEnumerator runs as a coroutine here, including
                // Awake, OnEnable and Update. Unity lets Start and some event messages be
                // coroutines but reports a script error for Update and similar messages.
                if (result is IEnumerator e && target is MonoBehaviour mb)
                    StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Message " + name + " on " + target.name + ": " + e.Message);
            }
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started)
                    CallMessage(b, message, null);
        }

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.go.activeInHierarchy)
                    CallMessage(b, message, arg);
        }
        internal static void BroadcastLevelLoaded(int index) => Broadcast("OnLevelWasLoaded", index);

        // ---- activation: Awake the first time an object is active, OnEnable/OnDisable when enabled && active changes
        internal static void RefreshTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is Behaviour b)
                    Refresh(b, g.activeInHierarchy);
            foreach (Transform child in g.transform.children.ToArray())
                RefreshTree(child.gameObject);
        }
        internal static void Refresh(Behaviour b, bool goActive)
        {
            if (b.destroyed)
                return;
            if (goActive && !b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour)
                    CallMessage(b, "Awake", null);
                goActive = b.go.activeInHierarchy;
            }
            bool live = goActive && b.m_enabled && !b.destroyed;
            if (live == b.live)
                return;
            b.live = live;
            if (!goActive && b is MonoBehaviour m)
                StopCoroutines(c => c.owner == m);
            if (b is MonoBehaviour)
                CallMessage(b, live ? "OnEnable" : "OnDisable", null);
        }

        // ---- destruction
        internal static void DestroyLater(Object obj)
        {
            if (obj != null)
                toDestroy.Add(obj);
        }
        static void DestroyPending()
        {
            for (int i = 0; i < 100 && toDestroy.Count > 0; i++)
            {
                Object[] now = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in now)
                    DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
                return;
            }
            if (obj is GameObject g)
            {
                var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                if (!g.isAsset)
                    foreach (GameObject x in all)
                        foreach (Behaviour b in x.components.OfType<Behaviour>().ToArray())
                            Disable(b);
                foreach (GameObject x in all)
                    foreach (MonoBehaviour b in x.components.OfType<MonoBehaviour>().ToArray())
                        if (b.awoken && !b.destroyed)
                            CallMessage(b, "OnDestroy", null);
                g.transform.m_parent?.children.Remove(g.transform);
                g.transform.m_parent = null;
                foreach (GameObject x in all)
                    MarkDestroyed(x);
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour m && m.awoken)
                        CallMessage(m, "OnDestroy", null);
                }
                comp.go?.components.Remove(comp);
            }
            else if (obj is ScriptableObject so)
            {
                CallMessage(so, "OnDisable", null);
                CallMessage(so, "OnDestroy", null);
            }
            obj.destroyed = true;
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
        static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour m)
                StopCoroutines(c => c.owner == m);
            if (b.live && !b.destroyed)
            {
                b.live = false;
                if (b is MonoBehaviour)
                    CallMessage(b, "OnDisable", null);
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.Where(c => which(c)).ToArray())
                End(c);
        }
        static void End(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    End(c);
                    return;
                }
            }
            catch (Exception e)
            {
                End(c);
                Debug.LogException(e);
                return;
            }
            object y = c.routine.Current;
            c.frame = Time.frameCount + (y is WaitForEndOfFrame && phase != 1 ? 1 : 0);
            c.wait = y is IEnumerator inner && !(y is CustomYieldInstruction) ? StartCoroutine(c.owner, inner) : y;
            if (y is WaitForSeconds w)
                c.until = Time.time + w.seconds;
        }

        static void RunCoroutines(Func<Coroutine, bool> inPhase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !inPhase(c))
                    continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    End(c);
                    continue;
                }
                bool ready = c.wait switch
                {
                    WaitForSeconds _ => Time.time >= c.until,
                    WaitForEndOfFrame _ => c.frame <= Time.frameCount,
                    Coroutine inner => inner.done,
                    AsyncOperation op => op.isDone,
                    CustomYieldInstruction ci => !ci.keepWaiting,
                    _ => c.frame < Time.frameCount,
                };
                if (ready)
                    Step(c);
            }
        }
    }

    public static partial class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// There is no timeScale, so deltaTime and time always follow real frame time, capped as
        /// below; Unity scales both by Time.timeScale.
        /// </summary>
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static float Realtime { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = Realtime = 0f;
            frameCount = 0;
        }
        internal static void Advance(float realDelta, float now)
        {
            deltaTime = Math.Min(realDelta, 1f / 3); // Unity's default maximumDeltaTime
            time += deltaTime;
            Realtime = now;
            frameCount++;
        }
    }

    /// <summary>
    /// Only Escape is defined; Unity's KeyCode lists every key and gives Escape this same value.
    /// </summary>
    public enum KeyCode { Escape = 27 }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Press(KeyCode key) { lock (pressed) pressed.Add(key); }
        internal static void Reset() { lock (pressed) pressed.Clear(); down.Clear(); }
        internal static void NextFrame()
        {
            down.Clear();
            lock (pressed)
            {
                down.UnionWith(pressed);
                pressed.Clear();
            }
        }
    }

    public static partial class Debug
    {
        /// <summary>
        /// Lines go to Engine.Log and the console, with a "Warning: " or "Error: " prefix in place
        /// of Unity's log types and stack traces.
        /// </summary>
        public static void Log(object message) => Engine.Record(Text(message));
        public static void LogWarning(object message) => Engine.Record("Warning: " + Text(message));
        public static void LogError(object message) => Engine.Record("Error: " + Text(message));
        public static void LogException(Exception exception) => Engine.Record("Exception: " + exception);
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
