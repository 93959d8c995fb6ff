/*
 * Holds a network's settings and request counters, with a weight-based request limit.
 */
using DLC;
using Ads;
using AndroidSocial;

public class BannerInfo {

	public NetworkInfo networkInfo;
	public int CurrentLimit;
	/// <summary>
	/// Weight divided by ten, truncated: weight 45 gives 4; with no network the limit is 5.
	/// </summary>
	public int RequestLimit { get
		{
			if(networkInfo != null) return (int)networkInfo.weight / 10;
			
			return 5;
		} }

	public bool isRequestSucsess = false;

	

	public BannerInfo( string networkKey)
	{
		networkInfo = Content.GetNetwork( networkKey );
    
	}
}
