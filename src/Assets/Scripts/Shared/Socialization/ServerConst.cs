using System;
using UnityEngine;

namespace Assets.Scripts.Shared.Socialization
{
    public static class ServerConst
    {
        private static string serverUrl;

        /// <summary>
        /// Base URL of the game's server, without a trailing slash, from the shipped text asset Settings/server_url
        /// unless set (null goes back to the asset).
        /// </summary>
        public static string SERVER_URL
        {
            get { return serverUrl ?? UnityEngine.Resources.Load<TextAsset>("Settings/server_url").text.Trim().TrimEnd('/'); }
            set { serverUrl = value; }
        }

        /// <summary>This install's id: made once and kept under SettingsManager.UserHwIdKey.</summary>
        public static string HARDWARE_ID
        {
            get
            {
                string id = SettingsManager.GetString(SettingsManager.UserHwIdKey);
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    SettingsManager.SetString(SettingsManager.UserHwIdKey, id);
                }
                return id;
            }
        }
    }
}
