/*
 * Keeps one ad manager alive across scenes and routes static calls to it. Banners go through a
 * weighted list of banner controllers, while interstitials and rewarded video go to a single AdMob
 * controller built in Start. The banner and interstitial entry points test isNoAdsPurchased first,
 * and the per-instance banner work also checks AdsEnabled. The rewarded-video calls and
 * IsFullscreenLoaded check only that the instance and its controller exist. OnDestroy and the
 * no-ads path stop the rotation coroutine and tear the controllers down.
 */
using System.Collections;
using DLC;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using DLC.Scam;
using DoozyUI;
using System.Collections.Generic;
using Utility.Random;
using System.Security.Cryptography;

using Ads.Fullscreens;
using Ads.RewardedVideo;
using Game.Advertisements;
using Ads;
using GoogleMobileAds.Api;


namespace Ads
{
    public class AdsManager : MonoBehaviour
    {

        /// <summary>
        /// Set by the first Awake; the static entry points test it and return quietly while it is
        /// null.
        /// </summary>
        public static AdsManager Instance = null;

        /// <summary>
        /// Built in Start, and its constructor calls into the Android plugin, but it is not added
        /// to adsStorageList, so neither rotation nor ShowBanner picks it.
        /// </summary>
        WebBasedAdsServer server;

        IAdFullscreenController FullscreenController;
        IAdRewardedVideoController RewardedVideoController;

        /// <summary>
        /// Banner controllers, picked by weight in _ShowBanner or in turn by
        /// _UpdateBannerVisibility; Start adds only the cross-promo controller.
        /// </summary>
        readonly WeightedRandomList<IAdBannerController> adsStorageList = new WeightedRandomList<IAdBannerController>();


        /// <summary>
        /// When false, hiding, rotating, destroying and showing banners return early, and OnDestroy
        /// skips disposing the controllers.
        /// </summary>
        public bool AdsEnabled = true;
        private static bool isNoAdsPurchasedimmediatly = false;

        /// <summary>
        /// Returns true unconditionally, so every entry point that tests it returns without
        /// reaching the controllers.
        /// </summary>
        public static bool isNoAdsPurchased
        {
            get
            {
                return true;
            }
        }

        public static bool IsPackagesWithinADS
        {
            get
            {
                return false;
            }
        }
        public static bool IsOnlyNoAdsPurchased
        {
            get
            {
                return false;
            }
        }


        public static Action<bool> OnNoAdsPurchasedAction;

        public static bool IsMyImages
        {
            get
            {
                return isPictureSetExistAndGameRun && Content.GetActivePictureSet().IsMyImages;
            }
        }

        public static bool IsEmbededPackage
        {
            get
            {
                return isPictureSetExistAndGameRun && Content.GetActivePictureSet().Alias == "PokemonArts";
            }
        }

        /// <summary>
        /// Guards the two picture-set checks above: both are false outside the scene named game or
        /// with no active set, and the active set is fetched again on each read.
        /// </summary>
        static bool isPictureSetExistAndGameRun
        {
            get { return Content.GetActivePictureSet() != null && SceneManager.GetActiveScene().name.Equals( "game" ); }
        }

        /// <summary>
        /// True when any banner controller reports itself showing; an empty list gives false.
        /// </summary>
        private bool AnyAdsActive
        {
            get
            { 
                var ad = adsStorageList.Find( item => item.isActive() );

                return ad != null;
            }
        }

        /// <summary>
        /// The first instance survives scene loads; a later copy is destroyed at once, so its Start
        /// does not run and it builds no controllers.
        /// </summary>
        void Awake()
        {
            if (Instance != null)
            {
                DestroyImmediate( gameObject );
            }
            else
            {
                DontDestroyOnLoad( gameObject );
                Instance = this;
            }
        }

        void Start()
        {
            server = new WebBasedAdsServer( "http://203.0.113.10:8080/ad-server/android",
                                            "coco", 30000);

            // One AdMob object serves as both the fullscreen and the rewarded-video controller;
            // its banner side is not put into the banner list.
            ManagerAdMob adMob = new ManagerAdMob( this, "admob-banner", "admob-interstitial", "admob-rewarded-video" );
            FullscreenController = adMob;
            RewardedVideoController = adMob;

            adsStorageList.Add( new CrossPromoAds() );

            // Starts with every banner hidden; hiding the cross-promo controller also builds its
            // view.
            _HideBanners();
        }

        void OnLevelWasLoaded(int level)
        {
            
        }

        void OnDestroy()
        {
            // Stops the rotation coroutine before anything is disposed, even when ads are
            // disabled.
            StopAllCoroutines();

            if (!AdsEnabled)
            {
                return;
            }


            foreach (var item in adsStorageList)
            {
                item.Dispose();
            }


            if (FullscreenController != null)
            {
                FullscreenController.Dispose();
            }

            if (RewardedVideoController != null)
            {
                RewardedVideoController.Dispose();
            }
        }


        void _HideBanners()
        {
            if (!AdsEnabled)
            {
                return;
            }

            foreach (var item in adsStorageList)
            {
                item.HideBanner();
            }
        }

        int activeBannerIndex = 0;
        /// <summary>
        /// Seconds between rotation passes, handed to WaitForSeconds.
        /// </summary>
        const int BANNER_REFRESH_TIME = 30;

        /// <summary>
        /// Rotates round-robin: it hides all banners, shows the one at activeBannerIndex, then
        /// advances and wraps, so with three controllers the index runs 0, 1, 2, 0. A single
        /// controller is left alone, because the count must exceed one.
        /// </summary>
        void _UpdateBannerVisibility()
        {
            if (!AdsEnabled)
            {
                return;
            }

            if (adsStorageList.Count > 1)
            {
                _HideBanners();
                if (adsStorageList[activeBannerIndex] != null)
                {
                    adsStorageList[activeBannerIndex].ShowBanner();
                }

                activeBannerIndex = activeBannerIndex + 1 >= adsStorageList.Count ? 0 : activeBannerIndex + 1;

            }
        }

        /// <summary>
        /// Teardown for the no-ads path: drops the interstitial, hides and destroys each banner,
        /// then stops the rotation coroutine so no later pass shows banners again.
        /// </summary>
        void _DestroyBannerUpdater()
        {


            if (FullscreenController != null)
            {
                FullscreenController.DestroyInterstitial();
            }

            _HideBanners();

            foreach (var item in adsStorageList)
            {
                item.DestroyAd();
            }

            StopAllCoroutines();
        }


        /// <summary>
        /// Listeners get false before the banners are torn down.
        /// </summary>
        void OnNoAdsPurchased()
        {
            if (OnNoAdsPurchasedAction != null)
                OnNoAdsPurchasedAction( false );

            _DestroyBannerUpdater();
        }

        bool isUpdaterStarted;

        /// <summary>
        /// Runs until StopAllCoroutines in _HideBanner, _DestroyBannerUpdater or OnDestroy; each
        /// pass rotates, then waits BANNER_REFRESH_TIME seconds.
        /// </summary>
        IEnumerator UpdateBannersVisibilityCorutine()
        {
            while (true)
            {
                _UpdateBannerVisibility();
                yield return new WaitForSeconds( BANNER_REFRESH_TIME );
            }
        }

        /// <summary>
        /// Rotation is stopped first, so the next pass does not show a banner again right after
        /// hiding.
        /// </summary>
        void _HideBanner()
        {
            StopAllCoroutines();
            Instance._HideBanners();
        }

        /// <summary>
        /// Shows at most one banner: it returns when one is already active or the list is empty.
        /// Otherwise it picks a controller by weight and skips it if that one is already showing.
        /// </summary>
        void _ShowBanner()
        {
            if (AnyAdsActive || adsStorageList.Count == 0)
            {
                return;
            }

            if (AdsEnabled)
            {
                if (isNoAdsPurchased || Instance == null)
                {
                    return;
                }

                var bannerController = adsStorageList.GetRandom();
                if (bannerController == null || bannerController.isActive())
                {
                    return;
                }

                bannerController.ShowBanner();
            }
        }

        public static void ShowBanner()
        {
            if (Instance != null && !isNoAdsPurchased)
            {
                Instance._ShowBanner();
            }
        }


        /// <summary>
        /// Destroys banner views without stopping rotation or touching the interstitial, unlike the
        /// no-ads teardown.
        /// </summary>
        public static void DisposeBanners()
        {
            if (Instance != null && !isNoAdsPurchased)
            {
                Instance._DestroyBanners();
            }
        }

        void _DestroyBanners()
        {
            if (!AdsEnabled)
            {
                return;
            }

            foreach (var item in adsStorageList)
            {
                item.DestroyAd();
            }
        }



        /// <summary>
        /// Full Screens
        /// </summary>

        #region Fullscreens

        public static void RequestInterstital()
        {
            if (!isNoAdsPurchased && Instance != null)
            {
                Instance.FullscreenController.RequestInterstitial();
            }

        }

        #endregion

        /// <summary>
        /// RewardVideo
        /// </summary>

        #region RewardVideo

        public static void PreloadRewardedVideo()
        {
            if (Instance != null)
            {
                if (Instance.RewardedVideoController != null)
                {
                   Instance.RewardedVideoController.PreloadRewardVideo();
                }
            }
        }

        public static bool IsRewardedVideoLoaded()
        {
            if (Instance != null)
            {
                if (Instance.RewardedVideoController != null)
                {
                    return Instance.RewardedVideoController.IsRewardVideoLoaded();
                }
            }

            return false;
        }

        /// <summary>
        /// Shows only when a video is already loaded, and preloads the next one in either case,
        /// including when nothing was shown.
        /// </summary>
        public static void ShowRewardedVideo(Action<bool> OnRewardedVideoCallback)
        {
            if (Instance != null)
            {
                if (Instance.RewardedVideoController != null && IsRewardedVideoLoaded())
                {
                    Instance.RewardedVideoController.ShowRewardVideo(OnRewardedVideoCallback);
                }
            }

            PreloadRewardedVideo();
        }

        #endregion

        /// <summary>
        /// InterstitialVideo
        /// </summary>

        #region Interstitials

        public static bool IsFullscreenLoaded()
        {
            if (Instance != null)
            {
                if (Instance.FullscreenController != null)
                {
                    return Instance.FullscreenController.IsFullScreenLoaded();
                }
            }

            return false;
        }

        /// <summary>
        /// ManagerAdMob keeps the callback only when its interstitial is loaded and shown, so with
        /// nothing loaded the callback is not invoked.
        /// </summary>
        public static void ShowInterstitial(Action OnFullScreenClosed = null)
        {
            if (Instance != null)
            {
                if (Instance.FullscreenController != null && !isNoAdsPurchased)
                {
                    Instance.FullscreenController.ShowInterstitial(OnFullScreenClosed);
                }
           }
        }

        #endregion


        /// <summary>
        /// Goes through the instance's _HideBanner, which also stops rotation.
        /// </summary>
        public static void HideBanner()
        {
            if (Instance != null)
            {
                Instance._HideBanner();
            }
        }
    }
}
