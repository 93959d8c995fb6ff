// Stand-in for the Google Mobile Ads plugin (namespace GoogleMobileAds.Api): an ad service where every ad loads, shows and closes; each call writes one log line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
            Debug.Log("AdMob BannerView " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " " + position);
        }

        /// <summary>The banner is loaded on the next frame (OnAdLoaded on the main thread).</summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob BannerView.LoadAd " + m_AdUnitId);
            Engine.Post(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show() { Debug.Log("AdMob BannerView.Show " + m_AdUnitId); }
        public void Hide() { Debug.Log("AdMob BannerView.Hide " + m_AdUnitId); }
        public void Destroy() { Debug.Log("AdMob BannerView.Destroy " + m_AdUnitId); }
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
            Debug.Log("AdMob InterstitialAd " + adUnitId);
        }

        /// <summary>The ad is loaded on the next frame (then IsLoaded and OnAdLoaded).</summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob InterstitialAd.LoadAd " + m_AdUnitId);
            Engine.Post(() =>
            {
                m_Loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return m_Loaded; }

        /// <summary>Shows a loaded ad: OnAdOpening, then OnAdClosed (the user closed it); the ad is then used up.</summary>
        public void Show()
        {
            Debug.Log("AdMob InterstitialAd.Show " + m_AdUnitId + (m_Loaded ? "" : " (not loaded)"));
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("AdMob InterstitialAd.Destroy " + m_AdUnitId);
            m_Loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;
        private bool m_Loaded;

        public static RewardBasedVideoAd Instance { get { return s_Instance ?? (s_Instance = new RewardBasedVideoAd()); } }

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd() { }

        /// <summary>The video is loaded on the next frame (then IsLoaded).</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("AdMob RewardBasedVideoAd.LoadAd " + adUnitId);
            Engine.Post(() => m_Loaded = true);
        }

        public bool IsLoaded() { return m_Loaded; }

        /// <summary>Shows a loaded video, watched to its end: OnAdOpening, OnAdRewarded (1 "coins"), OnAdClosed; then it is no longer loaded.</summary>
        public void Show()
        {
            Debug.Log("AdMob RewardBasedVideoAd.Show" + (m_Loaded ? "" : " (not loaded)"));
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
