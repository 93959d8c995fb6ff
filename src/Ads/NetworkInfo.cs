namespace Ads
{
    /// <summary>
    /// Settings of one ad network from the content config ("networks": {"admob": {"weight": 45}}).
    /// </summary>
    public class NetworkInfo
    {
        /// <summary>
        /// Share of the requests; BannerInfo takes a tenth of it as its request limit.
        /// </summary>
        public double weight;
    }
}
