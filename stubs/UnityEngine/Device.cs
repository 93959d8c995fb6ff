// Stand-in for Unity's engine (UnityEngine): the device — Application, Screen, PlayerPrefs (a JSON file), SystemInfo,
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
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
        Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static partial class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string temporaryCachePath { get; internal set; } = "";
        public static string streamingAssetsPath { get; internal set; } = "";
        public static string dataPath => AppContext.BaseDirectory;
        public static NetworkReachability internetReachability => Engine.Reachability;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static string identifier => "com.example.jigsawpuzzle";
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }

        public static SystemLanguage systemLanguage => (Engine.DeviceLanguage ?? "").ToLowerInvariant() switch
        {
            "en" => SystemLanguage.English, "ru" => SystemLanguage.Russian, "de" => SystemLanguage.German,
            "fr" => SystemLanguage.French, "es" => SystemLanguage.Spanish, "it" => SystemLanguage.Italian,
            "pt" => SystemLanguage.Portuguese, "ja" => SystemLanguage.Japanese, "ko" => SystemLanguage.Korean,
            "zh" => SystemLanguage.Chinese, "uk" => SystemLanguage.Ukrainian, "pl" => SystemLanguage.Polish,
            "tr" => SystemLanguage.Turkish, "nl" => SystemLanguage.Dutch, _ => SystemLanguage.Unknown,
        };

        /// <summary>Ends the run like Unity at exit (at the end of the current frame): OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit() => Engine.Quit();
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Engine.Record("OpenURL " + url);
        }
    }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static ScreenOrientation orientation
        {
            get => width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            set { }
        }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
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
        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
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

    public static partial class SystemInfo
    {
        /// <summary>A GUID made on first use and kept in persistentDataPath/device_id.txt.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }
        public static string deviceModel => "StandIn Tablet";
        public static string operatingSystem => "Android OS 9 / API-28";
        public static int maxTextureSize => 8192;
    }

    /// <summary>Reads file:// URLs and plain paths at once; http(s) runs on a thread and completes on the main thread.</summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] data = new byte[0];
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public float progress => isDone ? 1f : 0f;
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public byte[] bytes => data;
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public int bytesDownloaded => data.Length;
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
            var head = new Dictionary<string, string>();
            try
            {
                using HttpResponseMessage resp = await http.GetAsync(url);
                body = await resp.Content.ReadAsByteArrayAsync();
                head["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                foreach (var h in resp.Headers.Concat(resp.Content.Headers))
                    head[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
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
                responseHeaders = head;
                isDone = true;
            });
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (!t.LoadImage(data))
                    t.Resize(8, 8);
                return t;
            }
        }
        public Texture2D textureNonReadable => texture;
        public AudioClip GetAudioClip() => AudioClip.FromBytes(Path.GetFileNameWithoutExtension(url), data);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
        public void Dispose() { }
    }

    /// <summary>The device stand-in for Java plugins: every call is logged; Answer (class, method, args) may supply a result.</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>Set by the game's own code to answer calls from the device state (e.g. Engine.InstalledApps); null = default.</summary>
        public static Func<string, string, object[], object> Answer;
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
            object v = Answer?.Invoke(className, member, args ?? new object[0]);
            if (v == null)
                return field && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(true, className + "." + member) : default(T);
            return v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
        }
        public void Call(string methodName, params object[] args) => Ask<object>(methodName, args, false);
        public T Call<T>(string methodName, params object[] args) => Ask<T>(methodName, args, false);
        public void CallStatic(string methodName, params object[] args) => Ask<object>(methodName, args, false);
        public T CallStatic<T>(string methodName, params object[] args) => Ask<T>(methodName, args, false);
        public T Get<T>(string fieldName) => Ask<T>(fieldName, null, true);
        public T GetStatic<T>(string fieldName) => Ask<T>(fieldName, null, true);
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
