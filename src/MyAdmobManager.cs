/*
 * Shows banners and interstitials through the Google Mobile Ads API for the ad network selector,
 * and hands control back to that selector when an ad fails so it can try its next network.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class MyAdmobManager : MonoBehaviour {
	BannerView bannerView;
	InterstitialAd interstitial;

	public MyAdNetworkSelectManager AdNetworkSelectdManager;

	public void ShowBanner(MyBannerSizeEnum bannerSize){
		string myBannerAdmobId = "YOUR_ADMOB_BANNER_UNIT_ID";
		if (bannerView != null) {
			bannerView.Destroy ();
		}
		switch (bannerSize) {
		case MyBannerSizeEnum.Banner_320x50:
			bannerView = new BannerView (myBannerAdmobId, AdSize.Banner, AdPosition.Bottom);
			break;
		case MyBannerSizeEnum.Banner_468x60:
			bannerView = new BannerView (myBannerAdmobId, AdSize.IABBanner, AdPosition.Bottom);
			break;
		case MyBannerSizeEnum.Banner_728x90:
			bannerView = new BannerView (myBannerAdmobId, AdSize.Leaderboard, AdPosition.Bottom);
			break;
		}

		// Each call destroys the previous view, creates a new one and attaches handlers to it.
		bannerView.OnAdLoaded += HandleBannerLoaded;
		bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
		bannerView.LoadAd (createAdRequest ());
	}

	public void DestroyBanner(){
		bannerView.Destroy ();
	}

	private void HandleBannerLoaded(object sender, System.EventArgs args){
		bannerView.Show ();
	}

	public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		// The selector has already moved its cycle past this network, so this retry goes to the
		// next one.
		AdNetworkSelectdManager.ShowBanner_TryAnother ();
	}

	public void ShowInterstitial(){
		string interstitialId = string.Empty;

		interstitial = new InterstitialAd (interstitialId);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;

		interstitial.LoadAd (createAdRequest ());
	}

	private void HandleInterstitialLoaded(object sender, System.EventArgs args){
		// An interstitial that reports loaded but is not ready is treated as a failure.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			AdNetworkSelectdManager.ShowInterstitial_TryAnother ();
		}
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		AdNetworkSelectdManager.ShowInterstitial_TryAnother ();
	}

	/// <summary>
	/// Every request registers the simulator and one device as test devices.
	/// </summary>
	private AdRequest createAdRequest(){
		return new AdRequest.Builder ()
				.AddTestDevice (AdRequest.TestDeviceSimulator)
				.AddTestDevice ("YOUR_TEST_DEVICE_ID") // My test device.
				.Build ();
	}
}
