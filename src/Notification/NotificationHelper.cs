/*
 * Passes local notification requests to a Java plugin class: each call opens the class, calls one
 * static method on it and releases it when the using block ends.
 */
using System;
using UnityEngine;

namespace Notification
{
    /// <summary>Local notifications, handed to the device's notification plugin (the device stand-in logs each call).</summary>
    public static class NotificationHelper
    {
        private const string NotificationPlugin = "com.example.jigsawpuzzle.LocalNotification";

        public static void ShowNotification(DateTime fireDate, int id, string message, bool sound, string channel)
        {
            using (var plugin = new AndroidJavaClass(NotificationPlugin))
            {
                // The fire date goes as text in the universal sortable "u" pattern, along with the
                // id, message, sound flag and channel.
                plugin.CallStatic("show", fireDate.ToString("u"), id, message, sound, channel);
            }
        }

        public static void CancelNotification(DateTime fireDate, int id, string message, bool sound, string channel)
        {
            using (var plugin = new AndroidJavaClass(NotificationPlugin))
            {
                // Cancelling names the notification by its id and channel.
                plugin.CallStatic("cancel", id, channel);
            }
        }
    }
}
