using System;
using UnityEngine;

namespace Notification
{
    /// <summary>Local notifications, handed to the device (the device stand-in only logs them).</summary>
    public static class NotificationHelper
    {
        public static void ShowNotification(DateTime fireDate, int id, string message, bool sound, string channel)
        {
            Debug.Log("Notification scheduled " + id + " at " + fireDate.ToString("u") + " on " + channel + ": " + message);
        }

        public static void CancelNotification(DateTime fireDate, int id, string message, bool sound, string channel)
        {
            Debug.Log("Notification cancelled " + id + " on " + channel);
        }
    }
}
