/*
 * Keeps the shortest completion time for each picture set, picture index, difficulty and rotation
 * setting in SettingsManager; both public methods build the key into the shared tempKey field
 * before the private lookup reads it.
 */
using UnityEngine;

namespace Assets.Scripts.Shared.Statistics
{
	public class BestGameTime
	{
		private string tempKey;
		private int tempTime;
		
		public void UpdateBestTime(int newTime, string pictureSetAlias, int picIndex, int difficult, bool isRotating)
        {
			tempKey = "Best_" + pictureSetAlias + "_" + picIndex + "_" + difficult + "_" + isRotating;
			tempTime = GetBestTime ();

			Debug.Log("Statistics BestGameTime UpdateBestTime try update best time " + tempKey + " old " + tempTime +" new " + newTime);
			// A stored 0 means no record yet, and GetInt also returns 0 for a missing key, so any
			// time replaces it; otherwise only a strictly smaller time is saved.
			if (tempTime == 0 || tempTime > newTime) {
				SettingsManager.SetInt(tempKey, newTime);
			}
		}
		
		public int GetBestTime(string pictureSetAlias, int picIndex, int difficult, bool isRotating)
        {
			tempKey = "Best_" + pictureSetAlias + "_" + picIndex + "_" + difficult + "_" + isRotating;
			return GetBestTime();
		}
		
		private int GetBestTime()
        {
			return SettingsManager.GetInt(tempKey);
        }
	}
}
