using System;
using SmartLocalization;

namespace DLC.Localization
{
    /// <summary>The game's language: the one the player picked (kept in SettingsManager.CurrentLanguage), else the device's.</summary>
    public static class SmartLocalizationManager
    {
        /// <summary>Raised after ChangeSystemLanguage has switched LanguageManager.</summary>
        public static event Action<LanguageManager> OnLanguageUpdated;

        /// <summary>Language code picked by the player; empty until one is picked.</summary>
        public static string CurrentLanguage
        {
            get { return SettingsManager.GetString(SettingsManager.CurrentLanguage); }
            set { SettingsManager.SetString(SettingsManager.CurrentLanguage, value); }
        }

        /// <summary>Switches LanguageManager to CurrentLanguage, or to the device's language when none is picked and it is supported.</summary>
        public static void ChangeSystemLanguage()
        {
            LanguageManager manager = LanguageManager.Instance;
            string code = CurrentLanguage;
            if (string.IsNullOrEmpty(code))
            {
                SmartCultureInfo device = manager.GetDeviceCultureIfSupported();
                code = device != null ? device.languageCode : manager.LoadedLanguage;
            }
            manager.ChangeLanguage(code);
            if (OnLanguageUpdated != null) OnLanguageUpdated(manager);
        }
    }
}
