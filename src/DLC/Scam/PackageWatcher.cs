using UnityEngine;

namespace DLC.Scam
{
    public static class PackageWatcher
    {
        /// <summary>Whether the device has the application installed: its package manager knows a launch intent for it.</summary>
        public static bool IsAppInstalled(string packageName)
        {
            using (AndroidJavaObject activity = AndroidActivity.getCurrentActivity())
            using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
            using (AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName))
            {
                return launchIntent != null;
            }
        }
    }
}
