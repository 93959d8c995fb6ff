namespace Assets.Scripts.App
{
    /// <summary>Settings of this app version that the content server may send; defaults until it does.</summary>
    public static class AppVersionSaver
    {
        public static AppSettingsData AppSettings = new AppSettingsData();
    }

    public class AppSettingsData
    {
        /// <summary>A newer version is required: the menu asks to update.</summary>
        public bool IsCurrentAppVersionObsolete;
    }
}
