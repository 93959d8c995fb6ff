// Stand-in for Unity's engine (UnityEngine): the device — Application, Screen, PlayerPrefs (a JSON file),
// WWW (files and HTTP), and AndroidJavaObject/AndroidJavaClass (logs each call; no Java plugins exist).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also has ReachableViaCarrierDataNetwork, which this one lacks, so code here
    /// never sees a mobile-data connection.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string temporaryCachePath { get; internal set; } = "";
        public static string streamingAssetsPath { get; internal set; } = "";
        public static NetworkReachability internetReachability => Engine.Reachability;

        /// <summary>Ends the run like Unity at exit (at the end of the current frame): OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit() => Engine.Quit();
        /// <summary>
        /// Only a log line is recorded; unlike Unity, no browser or other app is opened.
        /// </summary>
        public static void OpenURL(string url) => Engine.Record("OpenURL " + url);
    }

    public partial struct Resolution
    {
        /// <summary>
        /// Unity's Resolution also carries a refresh rate, which this struct leaves out.
        /// </summary>
        public int width { get; set; }
        public int height { get; set; }
    }

    public static partial class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }
        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
    }

    /// <summary>Reads file:// URLs and plain paths at once; http(s) runs on a thread and completes on the main thread.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] data = new byte[0];
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes => data;
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(Fetch);
                return;
            }
            string path = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                path = Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u.LocalPath : url.Substring(7);
            if (File.Exists(path))
                data = File.ReadAllBytes(path);
            else
                error = "Couldn't open file " + path;
            isDone = true;
        }

        async Task Fetch()
        {
            byte[] body = new byte[0];
            string err = null;
            try
            {
                using HttpResponseMessage resp = await http.GetAsync(url);
                body = await resp.Content.ReadAsByteArrayAsync();
                if ((int)resp.StatusCode >= 400)
                    err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            Engine.Post(() =>
            {
                data = body;
                error = err;
                isDone = true;
            });
        }

        /// <summary>
        /// This does nothing, so a fetch already running still completes and posts its result;
        /// Unity's Dispose aborts a download in progress.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>The device stand-in for Java plugins: every call is logged and answers the default value (a field of object type
    /// answers a new object).</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        public string className { get; }

        public AndroidJavaObject(string className, params object[] args) : this(false, className)
        {
            if (GetType() == typeof(AndroidJavaObject))
                Engine.Record("AndroidJavaObject new " + className + "(" + Args(args) + ")");
        }
        AndroidJavaObject(bool quiet, string className) { this.className = className; }
        protected static string Args(object[] args) => string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.className : a?.ToString() ?? "null"));

        T Ask<T>(string member, object[] args, bool field)
        {
            Engine.Record("AndroidJavaObject " + className + "." + member + (field ? "" : "(" + Args(args) + ")"));
            if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
            // Fields and the package manager are there; a launch intent only for the apps installed on the device (Engine.InstalledApps).
            bool there = field || member == "getPackageManager" || member == "getLaunchIntentForPackage" && Engine.InstalledApps.Contains((string)args[0]);
            return there ? (T)(object)new AndroidJavaObject(true, className + "." + member) : default(T);
        }
        public void Call(string methodName, params object[] args) => Ask<object>(methodName, args, false);
        public T Call<T>(string methodName, params object[] args) => Ask<T>(methodName, args, false);
        public void CallStatic(string methodName, params object[] args) => Ask<object>(methodName, args, false);
        public T CallStatic<T>(string methodName, params object[] args) => Ask<T>(methodName, args, false);
        public T GetStatic<T>(string fieldName) => Ask<T>(fieldName, null, true);
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
