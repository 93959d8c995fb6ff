/*
 * Static entry point for game statistics, backed by the one object whose Awake sets sharedInstance
 * and attaches the PurchaseIn48Hours, TimeBeforeFirstPurchase and GameTime components. A coroutine
 * raises OnTimerSecondTick each second and OnTimerMinuteTick periodically to drive them. The Track
 * methods route game start, completion and end to the timer, the best-time store and the counters,
 * and raise OnGameStart and OnGameComplete. Static members dereference sharedInstance, so Awake
 * must run before any of them is called.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Assets.Scripts.Shared.Statistics
{
	public class Statistics : MonoBehaviour
	{
		public static Action<CompleteGameEventArgs> OnGameComplete;
        public static Action OnGameStart;
        public static Action OnTimerSecondTick;
        public static Action OnTimerMinuteTick;
        /// <summary>
        /// Set in Awake by the most recent instance; every static method goes through it.
        /// </summary>
        private static Statistics sharedInstance;
        
        private StatisticsData data;
		private PurchaseIn48Hours purchaseIn48Hours;
		private TimeBeforeFirstPurchase timeBeforeFirstPurchase;
		private BestGameTime bestTime;
		private GameTime gameTimer;
		private int minuteTickCounter;

        private void Awake()
        {
            sharedInstance = this;
		    
			data = ScriptableObject.CreateInstance<StatisticsData>();

			// The helper components sit on this same GameObject, so they share its lifetime; each
			// Init subscribes them to the tick events.
			purchaseIn48Hours = Statistics.sharedInstance.gameObject.AddComponent<PurchaseIn48Hours>();
		    purchaseIn48Hours.Init();

			timeBeforeFirstPurchase = Statistics.sharedInstance.gameObject.AddComponent<TimeBeforeFirstPurchase> ();
			timeBeforeFirstPurchase.Init ();

			gameTimer = Statistics.sharedInstance.gameObject.AddComponent<GameTime>();
			gameTimer.Init();

			bestTime = new BestGameTime();

			StartCoroutine (statisticsTimer());
        }
        
		/// <summary>
		/// Marks the first run as over, stops the tick coroutine and unsubscribes the helpers, so
		/// no handlers stay attached to the static events.
		/// </summary>
		private void OnDestroy()
        {
            TrackFirstGameRunEnd();

			StopAllCoroutines ();
			purchaseIn48Hours.Dispose();
			timeBeforeFirstPurchase.Dispose ();
			gameTimer.Dispose ();
        }

        private IEnumerator statisticsTimer()
        {
			while (true) {
				yield return new WaitForSeconds (1);
                if (OnTimerSecondTick != null)
                {
                    OnTimerSecondTick();
                }

				if (minuteTickCounter < 60) {
					minuteTickCounter++;
				} else {
					minuteTickCounter = 0;
					if (OnTimerMinuteTick != null)
                    {
                        OnTimerMinuteTick();
                    }
				}
			}
        }

        private static void TrackFirstGameRunEnd()
        {
            if (IsFirstGameRun) IsFirstGameRun =false;
        }

		public static void TrackGameStart(bool isNewGame, string alias, GameFieldSize size, int picIndex, bool isRotating)
        {
            // The piece count, columns times rows (for example 6 x 4 = 24), goes into the timer
            // key as the difficulty.
            var piecesCount = size.Xcount * size.Ycount;

            sharedInstance.data.StartedGameCount++;

			// A new game resets the stored time for this key to zero; a continued game keeps
			// adding to the saved total.
			if (isNewGame)
            {
				sharedInstance.gameTimer.StartNewTimer(alias, picIndex, piecesCount, isRotating);  
            }
	        else
	        {
				sharedInstance.gameTimer.StartContinueGameTimer(alias, picIndex, piecesCount, isRotating);  
            }
			OnGameStart.CallAction();
		}

		public static void TrackGameComplete(string alias, int mode, int picIndex, bool isRotating)
        {
			Debug.Log("TrackGameComplete " + mode);
			// The time is read before pausing; the timer is paused rather than stopped, so the key
			// is kept and GetGameDuration still returns this value afterwards.
			var timerValue = sharedInstance.gameTimer.GetCurrentTime();
			sharedInstance.gameTimer.PauseTimer ();

			// Difficulty for the best-time key is the pieces count from GameState, converted to
			// IntVector2 and multiplied out (x times y), while the event args below carry the raw
			// mode.
			var difficult = ((IntVector2)GameState.GetPiecesCount(mode)).square;

			sharedInstance.data.CompletedGameCount++;
            sharedInstance.bestTime.UpdateBestTime(timerValue, alias, picIndex, difficult, isRotating);

			var newGameArgs = new CompleteGameEventArgs()
			{ 
				alias = alias, 
				index = picIndex, 
			    difficulty = mode, 
				rotation = isRotating
            };

			if (OnGameComplete != null)
            {
                OnGameComplete(newGameArgs);
            }

			AssemblePageUIManager.instance.ShowCongratulationsView (newGameArgs);
		}

		public static void TrackGameEnd()
        {
			// Clears the current key, so GetGameDuration returns 0 afterwards.
			sharedInstance.gameTimer.StopTimer ();
        }	  

        public static void TrackCoinsRewarded()
        {
            sharedInstance.data.IsCoinsRewarded = true;
        }

        public static void TrackBannerClicked(string BannerId)
        {
        }

        #region Data

        /// <summary>
        /// These pass straight through to StatisticsData: its flags persist in SettingsManager, but
        /// the game counters live only in memory for this session.
        /// </summary>
        public static bool IsFirstGameRun { get { return sharedInstance.data.IsFirstGameRun; } private set { sharedInstance.data.IsFirstGameRun = value; } }
        public static bool IsCoinsRewarded { get { return sharedInstance.data.IsCoinsRewarded; } }
        public static bool IsEmbededPackageOpen { get { return sharedInstance.data.IsEmbededPackageOpen; } set { sharedInstance.data.IsEmbededPackageOpen = value; } }
        public static int CompletedGameCount { get { return sharedInstance.data.CompletedGameCount; } }
        public static int StartedGameCount { get { return sharedInstance.data.StartedGameCount; } }

        #endregion

	    public static int GetGameDuration()
	    {
			return sharedInstance.gameTimer.GetCurrentTime();
	    }

		public static string GetGameDurationFormatted()
		{
			// Seconds become hh:mm:ss, so 3725 gives 01:02:05; TimeSpan.Hours excludes whole days,
			// so the hours wrap at 24.
			TimeSpan t = new TimeSpan(0, 0, GetGameDuration()); //get seconds (as int)
			return string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
		}

	    public static void TimerPaused()
	    {
            sharedInstance.gameTimer.PauseTimer();
	    }

        public static void TimerResume()
        {
            sharedInstance.gameTimer.ResumeTimer();
        }
	}

	public class CompleteGameEventArgs : EventArgs {
		public string alias;
		public int index;
		public int difficulty;
		public bool rotation;
	}
}
