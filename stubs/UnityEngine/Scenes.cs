// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events): scenes built by registered
// builders, yield instructions, coroutines, async operations, UnityAction.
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

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists in this stub; Unity's LoadSceneMode also has Additive, which keeps the
    /// open scenes, so no call here can add a scene.
    /// </summary>
    public enum LoadSceneMode { Single }

    public partial struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static partial class SceneManager
    {
        static Scene active;
        static readonly List<(AsyncOperation op, string name, int frames)> loading = new();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Synchronous: destroys the roots not kept with DontDestroyOnLoad, runs the scene's builder, raises sceneLoaded and OnLevelWasLoaded.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Engine.scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Unity completes LoadScene in the next frame, while this stub destroys the old roots
            // and builds the new scene before the call returns.
            foreach (GameObject g in Engine.RootObjects.Where(g => !g.keep))
                Engine.DestroyNow(g);
            active = new Scene { name = sceneName, buildIndex = Engine.sceneOrder.IndexOf(sceneName) };
            build();
            sceneLoaded?.Invoke(active, mode);
            Engine.BroadcastLevelLoaded(active.buildIndex);
        }

        /// <summary>Finishes within a few frames.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            loading.Add((op, sceneName, 0));
            return op;
        }

        internal static void Step()
        {
            if (loading.Count == 0)
                return;
            var (op, name, frames) = loading[0];
            op.progress = Math.Min(0.9f, (frames + 1) * 0.45f);
            if (frames < 1)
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
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
