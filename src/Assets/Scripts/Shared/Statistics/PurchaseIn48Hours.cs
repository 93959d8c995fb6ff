/*
 * Tracks whether a purchase happens within about two days of the first recorded run. The first-run
 * date is stored as a text string in SettingsManager and parsed back with DateTime.TryParse, and
 * isComplete compares it with the current time. Init subscribes to the minute tick from Statistics
 * unless dateExpired or isComplete is already true, and each tick unsubscribes once isComplete
 * returns true. TrackPurchaseEvent sets the stored purchase flag.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Shared.Statistics
{
	public class PurchaseIn48Hours : MonoBehaviour
	{
                
		public void Init()
		{
			if (dateExpired || isComplete)
			    return;
			
			Statistics.OnTimerMinuteTick += onTimerTick;
		}

		public void Dispose()
		{
			Statistics.OnTimerMinuteTick -= onTimerTick;
		}

		public void TrackPurchaseEvent ()
        {
			if (dateExpired || wasPurchase)
			    return;
			
			wasPurchase = true;
		}

		private void onTimerTick ()
        {
			if (isComplete) {
				Dispose ();
			}
		}

		private bool isComplete
        {
			get
            {
				var now =  DateTime.Now;
				DateTime firstRunDate;

				if (DateTime.TryParse(firstGameRunDate, out firstRunDate))
	            {
                    var difference = now - firstRunDate;

					// Days counts whole elapsed days: 3 days 1 hour gives 3 and ends the window,
					// while 2 days 23 hours gives 2 and does not.
					if (difference.Days > 2)
	                {
                        Debug.Log ("Statistics - 48 hours left. Was purchase " + wasPurchase);
						dateExpired = true;
						return true;
					}
                    else
	                {
                        Debug.Log("Statistics - difference less 2 days. Current day " + difference.Days + " hours " + difference.Hours + " minutes " + difference.Minutes);
					}
				}
	            else
	            {
					// An unparsable stored value is overwritten with the current time, so the
					// window starts again from now.
					Debug.Log ("Wrong saved date, save today");
					saveFirstRunDate();
				}

				return false;
			}
		}

		private void saveFirstRunDate()
        {
            DateTime oDate = DateTime.Now;
	
			// Written as MM/dd/yyyy HH:mm:ss, with the year printed in full; isComplete reads this
			// string back with DateTime.TryParse.
			string date = string.Format("{0:00}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}",
				oDate.Month, 
				oDate.Day, 
				oDate.Year, 
				oDate.Hour, 
				oDate.Minute, 
				oDate.Second
				);

			Debug.Log ("Statistics saveFirstRunDate " + date);
			firstGameRunDate = date;
		}

		private string firstGameRunDate
        {
			get
            {
				// A missing date is written on the first read, so the value returned below comes
				// from that fresh write.
				if (!SettingsManager.HasKey (SettingsManager.FirstGameRunDate))
	            {
					saveFirstRunDate();
				}

			    return SettingsManager.GetString (SettingsManager.FirstGameRunDate, string.Empty);
			}
			set
            {
				SettingsManager.SetString(SettingsManager.FirstGameRunDate, value);
			}
		}

		private bool dateExpired
        {
			get
            {
				if (!SettingsManager.HasKey (SettingsManager.WasPurchase))
	            {
					SettingsManager.SetBoolean(SettingsManager.WasPurchase, false);
			    }

		        return SettingsManager.GetBoolean (SettingsManager.WasPurchase);
			}
			set
            {
				SettingsManager.SetBoolean(SettingsManager.WasPurchase, value);
			}
		}
		
		private bool wasPurchase
        {
			get
            {
				if (!SettingsManager.HasKey (SettingsManager.WasPurchase))
	            {
					SettingsManager.SetBoolean(SettingsManager.WasPurchase, false);
			    }

		        return SettingsManager.GetBoolean (SettingsManager.WasPurchase);
			}
			set
            {
				SettingsManager.SetBoolean(SettingsManager.WasPurchase, value);
			}
		}
	}
}
