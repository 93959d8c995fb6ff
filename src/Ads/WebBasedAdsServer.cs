/*
 * Drives a banner through an Android Java integrator object. The object is created with the
 * instance, configured once with the server URL, slot and refresh time, and later told to hide or
 * be released.
 */
using DLC;
using DLC.Scam;
using Utility.Random;
using UnityEngine;

namespace Ads {
	public class WebBasedAdsServer : IAdBannerController, IHaveWeight
	{
        string ServerUrl = string.Empty,
                SlotId = string.Empty;
        int RefreshTime = 30000;

		private bool active = false;

        private int _retention;
        private const double WEIGHT = 40;
        double IHaveWeight.Weight
        {
            get
            {
                return WEIGHT;
            }
        }

        
        
		/// <summary>
		/// Field initializers run before the constructor body, so this object already exists when
		/// InitServer calls it; BOTTOM goes over as its ordinal, 1.
		/// </summary>
		AndroidJavaObject promotionServerIntegrator = new AndroidJavaObject( "com.teltatix.adsintegrator.integrator.PromotionIntegratorToUnity",
			AndroidActivity.getCurrentActivity(), ( int ) BANNER_POSITIONS.BOTTOM );

		public WebBasedAdsServer( string ServerUrl, string SlotId, int RefreshTime )
		{
            this.ServerUrl = ServerUrl;
            this.SlotId = SlotId;
            this.RefreshTime = RefreshTime;

			InitServer();
		}

		void InitServer()
		{

			// _retention is not assigned anywhere here, so it is sent as 0.
			promotionServerIntegrator.Call( "InitPromotionIntegrator", ServerUrl, SlotId, RefreshTime, _retention );
		}


		/// <summary>
		/// Sent to Java as an int, so reordering the members changes the position value passed.
		/// </summary>
		enum BANNER_POSITIONS
		{
			TOP,
			BOTTOM,
			TOP_LEFT,
			TOP_RIGHT,
			BOTTOM_LEFT,
			BOTTOM_RIGHT,
			CENTER
		};

		public void ShowBanner()
		{
		    
			
		}
		public void HideBanner()
		{
            active = false;
			promotionServerIntegrator.Call( "HideBanner" );
		}

		public void DestroyAd()
		{
			HideBanner();
		}

		public bool isActive()
		{
			return active;
		}


		public void Dispose()
		{
			promotionServerIntegrator.Dispose();
		}
	}
}
