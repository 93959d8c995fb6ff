// Stand-in for SmartLocalization's LanguageManager and SmartCultureInfo (namespace SmartLocalization): one key=value text asset per language in Resources/Localization.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguage);

    public class SmartCultureInfo
    {
        public string languageCode;
        public string nativeName;

        public SmartCultureInfo(string languageCode, string nativeName)
        {
            this.languageCode = languageCode;
            this.nativeName = nativeName;
        }
    }

    /// <summary>
    /// The languages are the text assets Resources/Localization/&lt;code&gt;.txt (code e.g. "en", "de"). Each holds one
    /// <c>key=value</c> per line (blank lines and lines starting with # are skipped, <c>\n</c> in a value is a newline);
    /// the key <c>_NativeName</c> names the language.
    /// The first access loads the device's language if there is a file for it, else "en", else the first language.
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        private const string LocalizationFolder = "Localization";

        private static LanguageManager s_Instance;

        private List<SmartCultureInfo> m_Languages;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        /// <summary>The manager, created on first access on its own object that survives scene loads.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    var go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<LanguageManager>();
                    s_Instance.LoadStartLanguage();
                }
                return s_Instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }
        public string LoadedLanguage { get { return CurrentlyLoadedCulture != null ? CurrentlyLoadedCulture.languageCode : null; } }

        /// <summary>Key → text of the loaded language.</summary>
        private Dictionary<string, string> RawTextDatabase { get; set; } = new Dictionary<string, string>();

        private List<SmartCultureInfo> Languages
        {
            get
            {
                if (m_Languages == null)
                {
                    m_Languages = new List<SmartCultureInfo>();
                    foreach (string code in FindLanguageCodes())
                    {
                        m_Languages.Add(new SmartCultureInfo(code, Get(Read(code), "_NativeName") ?? code));
                    }
                }
                return m_Languages;
            }
        }

        /// <summary>The text of key in the loaded language, null when it has none.</summary>
        public string GetTextValue(string key) { return Get(RawTextDatabase, key); }

        /// <summary>The languages that have a file (the same objects on every call, CurrentlyLoadedCulture among them).</summary>
        public List<SmartCultureInfo> GetSupportedLanguages() { return new List<SmartCultureInfo>(Languages); }

        /// <summary>The device's language (Engine.DeviceLanguage) if it has a file, else null.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported() { return Find(Engine.DeviceLanguage); }

        /// <summary>Loads the language's texts and raises OnChangeLanguage; an unsupported code is logged and ignored.</summary>
        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = Find(languageCode);
            if (culture == null)
            {
                Debug.LogError("LanguageManager: language not supported: " + languageCode);
                return;
            }
            RawTextDatabase = Read(culture.languageCode);
            CurrentlyLoadedCulture = culture;
            OnChangeLanguage?.Invoke(this);
        }

        private void LoadStartLanguage()
        {
            SmartCultureInfo culture = GetDeviceCultureIfSupported() ?? Find("en") ?? Languages.FirstOrDefault();
            if (culture != null)
            {
                ChangeLanguage(culture.languageCode);
            }
        }

        private SmartCultureInfo Find(string languageCode)
        {
            return Languages.Find(c => string.Equals(c.languageCode, languageCode, StringComparison.OrdinalIgnoreCase));
        }

        private static string Get(Dictionary<string, string> db, string key)
        {
            return key != null && db.TryGetValue(key, out string value) ? value : null;
        }

        private static Dictionary<string, string> Read(string languageCode)
        {
            var db = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(LocalizationFolder + "/" + languageCode);
            if (asset == null)
            {
                return db;
            }
            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (line.TrimStart().StartsWith("#") || eq <= 0)
                {
                    continue;
                }
                db[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
            return db;
        }

        /// <summary>The codes of the text assets in Resources/Localization (file names without extension), sorted.</summary>
        private static IEnumerable<string> FindLanguageCodes()
        {
            return Resources.LoadAll<TextAsset>(LocalizationFolder).Select(a => a.name).OrderBy(c => c, StringComparer.Ordinal);
        }
    }
}
