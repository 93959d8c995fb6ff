using System;
using UnityEngine;
using GoogleMobileAds.Api;
using Ads.Fullscreens;
using Ads.RewardedVideo;
using Utility.Random;


namespace Ads
{
	/// <summary>
	/// AdMob wrapper serving banner, interstitial and rewarded video through one object.
	/// </summary>
	public class ManagerAdMob : IAdBannerController, IAdFullscreenController,
		IAdRewardedVideoController, IHaveWeight
	{
		private const double WEIGHT = 50;
		double IHaveWeight.Weight
		{
			get
			{
				return WEIGHT;
			}
		}

		private bool active = false;

		MonoBehaviour behavior;

		/// <summary>
		/// Starts as a no-op so the reward handler can always call it without a null check.
		/// </summary>
		System.Action<bool> OnAdRewarded = (bool sucsess) => { };

		System.Action OnFullScreenClosed = () => { };


		string InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		string BannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
		string RewardVideoAdUnitId = "YOUR_REWARD_VIDEO_AD_UNIT_ID";


		private InterstitialAd interstitial;
		private BannerView bannerView;

		private RewardBasedVideoAd rewardBasedVideo;


		public ManagerAdMob( MonoBehaviour behavior, string BannerAdUnitId,
			string InterstitialAdUnitId, string RewardVideoAdUnitId, bool LoadRewardVideo = false )
		{
			this.behavior = behavior;

			// The rewarded-video object is shared by the whole app, so each instance adds handlers
			// to the same object.
			rewardBasedVideo = RewardBasedVideoAd.Instance;

			this.BannerAdUnitId = BannerAdUnitId;
			this.InterstitialAdUnitId = InterstitialAdUnitId;
			this.RewardVideoAdUnitId = RewardVideoAdUnitId;

			// Only when asked, a video and an interstitial are requested at construction.
			if(LoadRewardVideo)
			{
				PreloadRewardVideo();
				RequestInterstitial();
			}
		    

			// RewardBasedVideoAd is a singleton, so handlers should be added only once.
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdOpening += HandleVideoOpened;
			rewardBasedVideo.OnAdClosed += HandleVideoClosed;
		}

		private void DisposeInterstitialActions()
		{
			if(interstitial != null)
			{
				interstitial.OnAdOpening -= HandleVideoOpened;
				interstitial.OnAdClosed -= HandleFullScreenClosed;

				interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
				interstitial.OnAdLoaded -= HandleOnAdLoaded;
			}
		}

		/// <summary>
		/// Drops the interstitial's handlers, destroys it and clears the field, so the next request
		/// makes a new one. DestroyInterstitial alone keeps the field.
		/// </summary>
		private void ReleaseInterstitial()
		{
			DisposeInterstitialActions();
			DestroyInterstitial();
			interstitial = null;
		}

		/// <summary>
		/// Must be called once per instance, or handlers pile up on the shared video object. Also
		/// destroys the interstitial and the banner.
		/// </summary>
		public void Dispose()
		{
			ReleaseInterstitial();
			_DestroyBanner();

			// RewardBasedVideoAd is a singleton, so handlers should be added only once.
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdOpening -= HandleVideoOpened;
			rewardBasedVideo.OnAdClosed -= HandleVideoClosed;

		}


		/// <summary>
		/// VIDEO ADS
		/// </summary>

	    #region VIDEO_ADS

		public void PreloadRewardVideo()
		{
			AdRequest request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd( request, RewardVideoAdUnitId );
		}

		public void ResetRewardVideoCallback()
		{
			OnAdRewarded = (bool sucsess) => { };
		}

		public bool IsRewardVideoLoaded()
		{
			return rewardBasedVideo.IsLoaded();
		}

		public bool IsFullScreenLoaded()
		{
			// False while no interstitial was requested yet.
			return interstitial != null && interstitial.IsLoaded();
		}

		#endregion


		/// <summary>
		/// INTERSTITIALS
		/// </summary>

		#region INTERSTITIALS

		private void InitInterstitial()
		{
			// Initialize an InterstitialAd.
			interstitial = new InterstitialAd( InterstitialAdUnitId );

			// Called when an ad request has loaded or failed to load.
			interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			interstitial.OnAdLoaded += HandleOnAdLoaded;

			interstitial.OnAdOpening += HandleVideoOpened;
			interstitial.OnAdClosed += HandleFullScreenClosed;
		}



		public void RequestInterstitial()
		{
			// Create an empty ad request.
			if(interstitial == null)
			{
				InitInterstitial();
			}

			AdRequest request = new AdRequest.Builder().Build();

			interstitial.LoadAd( request );

		}



	    #endregion


		/// <summary>
		/// ad event handlers
		/// </summary>

	    #region ad_event_handlers
		private void HandleOnAdLoaded( object sender, EventArgs args )
		{
			Debug.Log( "Admob OnAdLoaded event received." );
		}

		private void HandleOnAdFailedToLoad( object sender, AdFailedToLoadEventArgs args )
		{
			Debug.Log( "Admob Banner Failed to load: " + args.Message );

		}

		public void ShowRewardVideo(Action<bool> OnAdRewarded)
		{
			if(rewardBasedVideo.IsLoaded())
			{
				// The callback is set before Show so a reward that arrives during showing finds
				// it.
				this.OnAdRewarded = OnAdRewarded;

				rewardBasedVideo.Show();

				this.OnAdRewarded = OnAdRewarded;
			}
			else
			{
				this.OnAdRewarded = (bool sucsess) => { };
			}
		}



		private void HandleRewardBasedVideoRewarded( object sender, Reward args )
		{
			// The callback fires only on reward; closing without reward calls nothing.
			OnAdRewarded( true );

			// Reset so one reward never triggers the same callback twice.
			ResetRewardVideoCallback();
		}


		void HandleVideoOpened(object sender, EventArgs args)
		{
			Debug.Log( "ADMOB VIDEO OPENED" );
		}

		void HandleVideoClosed( object sender, EventArgs args )
		{
			Debug.Log( "ADMOB VIDEO CLOSED" );
		}

		void HandleFullScreenClosed( object sender, EventArgs args )
		{
			Debug.Log( "ADMOB FulScreen CLOSED" );
			if(OnFullScreenClosed != null)
			{
				OnFullScreenClosed();
			}

			// Cleared after one call, so each show delivers its close callback only once.
			OnFullScreenClosed = null;

			// An interstitial is shown only once: the closed one is destroyed and the next is a new
			// object.
			ReleaseInterstitial();
			RequestInterstitial();
		}


		public void ShowInterstitial(Action OnFullScreenClosed)
		{
			if(interstitial != null && interstitial.IsLoaded())
			{
				this.OnFullScreenClosed = OnFullScreenClosed;

				interstitial.Show();
			}
            
		}


		public void DestroyInterstitial()
		{
			if (interstitial != null)
			{
				interstitial.Destroy();
			}
		}

		#endregion

		#region Necessary functions for create flash object.


		private void RequestBanner()
		{
			// Create a 320x50 banner at the bottom of the screen.
			if (bannerView == null)
			{
				// Banner is created and loaded only once, until _DestroyBanner clears it.
				bannerView = new BannerView( BannerAdUnitId, AdSize.Banner, AdPosition.Bottom );

				// Create an empty ad request.
				AdRequest request = new AdRequest.Builder().Build();

				// Load the banner with the request.
				bannerView.LoadAd( request );


				bannerView.OnAdLoaded += HandleOnAdLoaded;
				bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			}
		}


		#endregion

		#region Hide and show

		private void _ShowBanner()
		{
			RequestBanner();

			if (bannerView != null)
			{
				active = true;

				bannerView.Show();
			}
		}

		private void _DestroyBanner()
		{
			if (bannerView != null)
			{
				bannerView.OnAdLoaded -= HandleOnAdLoaded;
				bannerView.OnAdFailedToLoad -= HandleOnAdFailedToLoad;

				bannerView.Destroy();

				bannerView = null;
			}
		}

		private void _Hide()
		{
			if (bannerView != null)
			{
				active = false;
				bannerView.Hide();
			}
		}
	    #endregion

		#region Base functions

		public void ShowBanner()
		{
			_ShowBanner();
		}
		/// <summary>
		/// Hiding also destroys the banner, so the next show builds and loads a new one.
		/// </summary>
		public void HideBanner()
		{
			_Hide();
			_DestroyBanner();
		}

		public void DestroyAd()
		{
			active = false;
			_DestroyBanner();
		}

		public bool isActive()
		{
			return active;
		}

		#endregion

	}
}
