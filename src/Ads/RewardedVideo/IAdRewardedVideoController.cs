using System;

namespace Ads.RewardedVideo
{
    /// <summary>
    /// Source of rewarded videos.
    /// </summary>
    public interface IAdRewardedVideoController : IDisposable
    {
        void PreloadRewardVideo();
        bool IsRewardVideoLoaded();

        /// <summary>
        /// Shows a loaded video; onRewarded(true) runs when the reward is earned.
        /// </summary>
        void ShowRewardVideo(Action<bool> onRewarded);
    }
}
