using System;

namespace Ads.Fullscreens
{
    /// <summary>
    /// Source of interstitial (full-screen) ads.
    /// </summary>
    public interface IAdFullscreenController : IDisposable
    {
        void RequestInterstitial();
        bool IsFullScreenLoaded();

        /// <summary>
        /// Shows a loaded interstitial; onClosed runs when it closes.
        /// </summary>
        void ShowInterstitial(Action onClosed);
        void DestroyInterstitial();
    }
}
