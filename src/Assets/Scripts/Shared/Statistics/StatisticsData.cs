/*
 * Holds statistics state: the two game counters are plain fields that last only as long as this
 * object, while the three flags read and write SettingsManager directly.
 */
using UnityEngine;

namespace Assets.Scripts.Shared.Statistics
{
    public class StatisticsData : ScriptableObject
    {
        public int CompletedGameCount;
        public int StartedGameCount;

        #region Data

        /// <summary>
        /// IsFirstGameRun defaults to true when its key is missing; the other two flags default to
        /// false.
        /// </summary>
        public bool IsFirstGameRun { get { return SettingsManager.GetBoolean(SettingsManager.IsFirstGameRun, true); } set { SettingsManager.SetBoolean(SettingsManager.IsFirstGameRun, value); } }
        public bool IsCoinsRewarded { get { return SettingsManager.GetBoolean(SettingsManager.IsCoinsRewarded, false); } set { SettingsManager.SetBoolean(SettingsManager.IsCoinsRewarded, value); } }
        public bool IsEmbededPackageOpen { get { return SettingsManager.GetBoolean(SettingsManager.IsEmbededPackageOpen, false); } set { SettingsManager.SetBoolean(SettingsManager.IsEmbededPackageOpen, value); } }

        #endregion
    }
}
