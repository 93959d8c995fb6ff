/*
 * Wraps a cross-promo banner view as a weighted banner controller. The view is built from a prefab
 * on first use and reused, and showing or hiding only toggles its GameObject and the active flag.
 */
using DLC;
using UnityEngine;
using Game.UI;
using DLC.Scam;
using Utility.Random;

namespace Ads {
	public class CrossPromoAds : IAdBannerController, IHaveWeight
	{
		private bool active = false;
		SectionBanner cashedCrossPromoBannerView = null;

		/// <summary>
		/// Creates the view under the root object and runs Init once; every member below goes
		/// through here, so even hiding builds it.
		/// </summary>
		SectionBanner crossPromoBannerView
		{
			get
			{
				if(cashedCrossPromoBannerView == null)
				{
					cashedCrossPromoBannerView = NGUITools.AddChild( ServiceLocator.RootGameObject,
						PrefabsManager.LoadPrefab( PrefabsManager.PREFABS_FEATURES.CROSS_PROMO_BANNER_VIEW ) ).
						GetComponent<SectionBanner>();

					cashedCrossPromoBannerView.Init();
				}

				return cashedCrossPromoBannerView;
			}
		}

        #region WEIGHT FOR RANDOM
		private const double WEIGHT = 60;
		/// <summary>
		/// Reading the weight hides the banner as a side effect. It is 60 only while the view holds
		/// banners, else 0.
		/// </summary>
		public double Weight
		{
			get
			{
				HideBanner();
				return crossPromoBannerView.ContainsBanners ? WEIGHT : 0;
			}
		}
        #endregion

        #region HIDE_AND_SHOW

        public void ShowBanner()
		{
			active = true;
			crossPromoBannerView.gameObject.SetActive( true ); 
		}
		public void HideBanner()
		{
			active = false;
			crossPromoBannerView.gameObject.SetActive( false );
		}
        #endregion
        public void DestroyAd()
		{
            NGUITools.Destroy( crossPromoBannerView.gameObject );
		}

		public bool isActive()
		{
			return active;
		}


		public void Dispose()
		{
            DestroyAd();
		}

	}
}
