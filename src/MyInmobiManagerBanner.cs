using InMobi;
using UnityEngine;

/// <summary>
/// Shows an InMobi banner, or hands the banner on to the next network when InMobi has none.
/// </summary>
public class MyInmobiManagerBanner : MonoBehaviour
{
	public MyAdNetworkSelectManager AdNetworkSelectManager;

	public void ShowBanner(MyBannerSizeEnum bannerSize)
	{
		if (!InMobiAds.ShowBanner(bannerSize.ToString()))
			AdNetworkSelectManager.ShowBanner_TryAnother();
	}

	public void DestroyBanner()
	{
		InMobiAds.DestroyBanner();
	}
}
