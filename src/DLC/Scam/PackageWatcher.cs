namespace DLC.Scam
{
    public static class PackageWatcher
    {
        /// <summary>Whether the device has the application installed (the device stand-in's list).</summary>
        public static bool IsAppInstalled(string packageName)
        {
            return UnityEngine.Engine.InstalledApps.Contains(packageName);
        }
    }
}
