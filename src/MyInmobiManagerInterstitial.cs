using InMobi;
using UnityEngine;

/// <summary>
/// Shows an InMobi interstitial, or hands it on to the next network when InMobi has none.
/// </summary>
public class MyInmobiManagerInterstitial : MonoBehaviour
{
	public MyAdNetworkSelectManager AdNetworkSelectManager;

	public void ShowInterstitial()
	{
		if (!InMobiAds.ShowInterstitial())
			AdNetworkSelectManager.ShowInterstitial_TryAnother();
	}
}
