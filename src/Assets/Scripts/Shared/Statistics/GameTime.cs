/*
 * Counts seconds of play for the current picture configuration and stores the running total in
 * SettingsManager under a key built from set alias, picture index, difficulty and rotation. Init
 * subscribes to the one-second tick from Statistics, and each tick adds one to the stored value
 * while counting is on. StartNewTimer resets the stored total to zero, StartContinueGameTimer
 * keeps it so time adds up across sessions, and StopTimer clears the key.
 */
using UnityEngine;

namespace Assets.Scripts.Shared.Statistics
{
	public class GameTime : MonoBehaviour
	{
		private bool timerCounting;
		private string currentGamePlayerPrefsKey;

		public void Init()
		{
			Statistics.OnTimerSecondTick += onTimerTick;
		}

		public void Dispose()
		{
			Statistics.OnTimerSecondTick -= onTimerTick;
		}

		public void StartNewTimer(string pictureSetAlias, int picIndex, int difficult, bool isRotating)
        {
			currentGamePlayerPrefsKey = "GameTime_" + pictureSetAlias + "_" + picIndex + "_" + difficult + "_" + isRotating;
			SetTime (0);
			Debug.Log ("Statistics GameTime StartNewTimer " + currentGamePlayerPrefsKey);
			timerCounting = true;
		}

		public void StartContinueGameTimer(string pictureSetAlias, int picIndex, int difficult, bool isRotating)
        {
			currentGamePlayerPrefsKey = "GameTime_" + pictureSetAlias + "_" + picIndex + "_" + difficult + "_" + isRotating;
			Debug.Log ("Statistics GameTime StartContinueGameTimer " + currentGamePlayerPrefsKey);
			timerCounting = true;
        }

		public void PauseTimer()
        {
			timerCounting = false;
		}

		public void ResumeTimer()
        {
			timerCounting = true;
        }

		public void StopTimer()
        {
			Debug.Log ("Statistics GameTime StopTimer");
			timerCounting = false;
			currentGamePlayerPrefsKey = string.Empty;
        }

		public int GetCurrentTime()
        {
			// Before any timer has started, or after StopTimer, there is no key, so the current
			// time reads as 0.
			if (string.IsNullOrEmpty (currentGamePlayerPrefsKey)) {
				return 0;
			}

			return SettingsManager.GetInt (currentGamePlayerPrefsKey);
        }

		public int GetTimeForPicture(string pictureSetAlias, int picIndex, int difficult, bool isRotating)
        {
			string key = "GameTime_" + pictureSetAlias + "_" + picIndex + "_" + difficult + "_" + isRotating;
			return SettingsManager.GetInt (key);
		}
		
		private void SetTime(int value)
        {
			SettingsManager.SetInt(currentGamePlayerPrefsKey, value);
		}

		/// <summary>
		/// The count is read from and written to SettingsManager on every tick, so it survives
		/// restarts, and each write also saves prefs.
		/// </summary>
		private void IncreaseTime()
        {
			var oldValue = SettingsManager.GetInt (currentGamePlayerPrefsKey);
			var newValue = oldValue + 1;
			SetTime (newValue);
        }

		private void onTimerTick()
        {
			if (timerCounting)
            {
				IncreaseTime ();
			}
        }
	}
}
