// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events): scenes built by registered
// builders, yield instructions, coroutines, async operations, UnityAction/UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>Resumes at the next frame (there is no physics step).</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = (float)Time.Realtime + time; }
        public override bool keepWaiting => Time.Realtime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string method;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public string path => name == null ? null : "Assets/Scenes/" + name + ".unity";
        public bool IsValid() => name != null;
    }

    public static partial class SceneManager
    {
        static Scene active;
        static readonly List<(AsyncOperation op, string name, int frames)> loading = new();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static int sceneCount => active.isLoaded ? 1 : 0;
        public static int sceneCountInBuildSettings => Engine.sceneOrder.Count;

        public static Scene GetActiveScene() => active;

        /// <summary>Synchronous: destroys the roots not kept with DontDestroyOnLoad, runs the scene's builder, raises sceneLoaded and OnLevelWasLoaded.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Engine.scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Scene old = active;
            foreach (GameObject g in Engine.RootObjects.Where(g => !g.keep))
                Engine.DestroyNow(g);
            if (old.isLoaded)
                sceneUnloaded?.Invoke(old);
            active = new Scene { name = sceneName, buildIndex = Engine.sceneOrder.IndexOf(sceneName) };
            Time.levelLoadTime = Time.time;
            build();
            sceneLoaded?.Invoke(active, mode);
            Engine.BroadcastLevelLoaded(active.buildIndex);
        }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(Engine.sceneOrder.ElementAtOrDefault(sceneBuildIndex) ?? "#" + sceneBuildIndex);

        /// <summary>Finishes within a few frames (when allowSceneActivation is true).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            loading.Add((op, sceneName, 0));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(Engine.sceneOrder.ElementAtOrDefault(sceneBuildIndex) ?? "#" + sceneBuildIndex);

        internal static void Step()
        {
            if (loading.Count == 0)
                return;
            var (op, name, frames) = loading[0];
            op.progress = Math.Min(0.9f, (frames + 1) * 0.45f);
            if (frames < 1 || !op.allowSceneActivation)
            {
                loading[0] = (op, name, frames + 1);
                return;
            }
            loading.RemoveAt(0);
            LoadScene(name);
            op.Finish();
        }

        internal static void Reset()
        {
            active = default(Scene);
            loading.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}
