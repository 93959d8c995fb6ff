/*
 * Adds up total seconds spent in game in SettingsManager until the first purchase is recorded, and
 * subscribes to the one-second tick from Statistics only while that flag is unset. Once the flag
 * is set, the next tick unsubscribes and the stored total stops changing.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Shared.Statistics
{
	public class TimeBeforeFirstPurchase : MonoBehaviour
	{

		public void Init ()
		{
			if (!isFirstPurchaseSend) {
				Statistics.OnTimerSecondTick += onTimerTick;
			}
		}
		
		public void Dispose()
		{
			Statistics.OnTimerSecondTick -= onTimerTick;
		}

		public void TrackPurchaseEvent ()
        {
			if (!isFirstPurchaseSend) {
				Debug.Log ("Statistics TimeBeforeFirstPurchase TrackPurchaseEvent time " + GetTimeForAllGames ());
				isFirstPurchaseSend = true;
			}
		}

		private string GetTimeForAllGames()
		{
            var t = new TimeSpan(0, 0, inGameTimeInSeconds); //get seconds (as int)
            
            // Shows only days, hours and minutes; 90061 seconds gives 01d 01h:01m, and the
            // leftover second is dropped.
            string result = string.Format("{0:00}d {1:00}h:{2:00}m", t.Days, t.Hours, t.Minutes);
			return result;
		}

		private void onTimerTick()
        {
			if (!isFirstPurchaseSend) {
				inGameTimeInSeconds++;
			} else {
				Dispose();
			}	
		}

		private int inGameTimeInSeconds
		{
			get
			{
				return SettingsManager.GetInt(SettingsManager.InGameTime);
			}
			set
			{
				SettingsManager.SetInt(SettingsManager.InGameTime, value); 
			}
		}

		private bool isFirstPurchaseSend
		{
			get
			{
				return SettingsManager.GetBoolean(SettingsManager.IsFirstPurchaseSend);
			}
			set
			{
				SettingsManager.SetBoolean(SettingsManager.IsFirstPurchaseSend, value); 
			}
		}
}
}
