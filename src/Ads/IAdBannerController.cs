using System;
using Utility.Random;

namespace Ads
{
    /// <summary>
    /// One banner source in AdsManager's weighted rotation.
    /// </summary>
    public interface IAdBannerController : IHaveWeight, IDisposable
    {
        void ShowBanner();
        void HideBanner();

        /// <summary>
        /// Removes the banner; a later ShowBanner builds it again.
        /// </summary>
        void DestroyAd();
        bool isActive();
    }
}
