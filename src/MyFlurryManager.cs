/*
 * Drives the Flurry ad SDK through its Prime31 Android wrapper for three ad spaces: a top banner,
 * a full-screen interstitial and a full-screen rewarded video. The show methods only request an
 * ad. The SDK's events then display the ad, hand a failed request to another network through
 * AdNetworkSelectManager or VideoAdManager, release finished ads, and grant coins when the video
 * completes. Handlers are attached in OnEnable and detached in OnDisable, so events that arrive
 * while the component is disabled are not handled. Start opens an analytics session.
 */
using System;
using UnityEngine;
using Prime31;

public class MyFlurryManager : MonoBehaviour {
	public MyAdNetworkSelectManager AdNetworkSelectManager;
	public MyVideoAdManager VideoAdManager;

	/// <summary>
	/// Set once a received ad has been displayed for a request. The show methods clear it, so each
	/// fetch leads to at most one display.
	/// </summary>
	private bool isBannerVisible;
	private bool isInterstitialVisible;

	/// <summary>
	/// Each handler added here is removed in OnDisable. Keeping the two lists in step avoids
	/// duplicate or stale subscriptions across enable cycles.
	/// </summary>
	void OnEnable () {
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
	}

	void OnDisable () {
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
	}


	void Start () {
		FlurryAnalytics.startSession ("YOUR_FLURRY_API_KEY", true);
		FlurryAds.enableAds (false);
	}

	public void ShowBanner (MyBannerSizeEnum selectedBannerSize) {
		// An Empty size means no banner is wanted, so nothing is fetched and the flag is left
		// alone.
		if (selectedBannerSize == MyBannerSizeEnum.Empty) {
			return;
		}

		// Cleared before fetching so that spaceDidReceiveAdEvent displays the next ad it receives
		// for this space.
		isBannerVisible = false;
		FlurryAds.fetchAdsForSpace ("Guess the Number Quiz - Banner", FlurryAdPlacement.BannerTop);
	}

	public void ShowInterstitial () {
		isInterstitialVisible = false;
		FlurryAds.fetchAdsForSpace ("Guess the Number Quiz - Interstitial", FlurryAdPlacement.FullScreen);
	}

	public void PlayVideo () {
		// The video space has no visibility flag, so every receive event for it displays the ad.
		FlurryAds.fetchAdsForSpace ("Guess the Number Quiz - Video", FlurryAdPlacement.FullScreen);
	}

	public void DestroyBanner () {
		Debug.Log("My Flurry DestroyBanner");
		FlurryAds.removeAd ("Guess the Number Quiz - Banner");
	}

	void adAvailableForSpaceEvent (string adSpace) {
		Debug.Log ("My Flurry adAvailableForSpaceEvent: " + adSpace);
	}

	void adNotAvailableForSpaceEvent (string adSpace) {
		Debug.Log ("My Flurry adNotAvailableForSpaceEvent: " + adSpace);

		// A banner that could not be provided is passed to another network. Unlike the other two
		// spaces, its ad is not removed first.
		if (adSpace.Equals ("Guess the Number Quiz - Banner")) {
			AdNetworkSelectManager.ShowBanner_TryAnother ();
			isBannerVisible = false;
		} else if (adSpace.Equals ("Guess the Number Quiz - Interstitial")) {
			// The space is released before the fallback is asked to show another interstitial.
			FlurryAds.removeAd (adSpace);

			AdNetworkSelectManager.ShowInterstitial_TryAnother ();
			isInterstitialVisible = false;
		} else if (adSpace.Equals ("Guess the Number Quiz - Video")) {
			FlurryAds.removeAd (adSpace);

			VideoAdManager.ShowVideo_TryAnother ();
		}
	}

	/// <summary>
	/// Handled the same way as adNotAvailableForSpaceEvent, so either failure signal triggers the
	/// same fallback.
	/// </summary>
	void spaceDidFailToReceiveAdEvent (string adSpace) {
		Debug.Log ("My Flurry spaceDidFailToReceiveAdEvent: " + adSpace);

		if (adSpace.Equals ("Guess the Number Quiz - Banner")) {
			AdNetworkSelectManager.ShowBanner_TryAnother ();
			isBannerVisible = false;
		} else if (adSpace.Equals ("Guess the Number Quiz - Interstitial")) {
			FlurryAds.removeAd (adSpace);

			AdNetworkSelectManager.ShowInterstitial_TryAnother ();
			isInterstitialVisible = false;
		} else if (adSpace.Equals ("Guess the Number Quiz - Video")) {
			FlurryAds.removeAd (adSpace);

			VideoAdManager.ShowVideo_TryAnother ();
		}
	}

	void spaceDidReceiveAdEvent (string adSpace) {
		Debug.Log ("My Flurry spaceDidReceiveAdEvent: " + adSpace);

		if (adSpace.Equals ("Guess the Number Quiz - Banner")) {
			// Repeated receive events for the same request are ignored once the banner is showing.
			if (!isBannerVisible) {
				FlurryAds.displayAd ("Guess the Number Quiz - Banner", FlurryAdPlacement.BannerTop, 1000L);
				isBannerVisible = true;
			}
		} else if (adSpace.Equals ("Guess the Number Quiz - Interstitial")) {
			// Same once-per-fetch rule as the banner, using the interstitial's own flag.
			if (!isInterstitialVisible) {
				FlurryAds.displayAd ("Guess the Number Quiz - Interstitial", FlurryAdPlacement.FullScreen, 1000L);
				isInterstitialVisible = true;
			}
		} else if (adSpace.Equals ("Guess the Number Quiz - Video")) {
			FlurryAds.displayAd ("Guess the Number Quiz - Video", FlurryAdPlacement.FullScreen, 1000L);
		}
	}

	/// <summary>
	/// Coins are given only when the video space's video plays to its end.
	/// </summary>
	void onVideoCompletedEvent (string adSpace) {
		// Any completed ad is released, whichever space it belongs to.
		FlurryAds.removeAd (adSpace);
		Debug.Log ("My Flurry onVideoCompletedEvent: " + adSpace);

		if (adSpace.Equals ("Guess the Number Quiz - Video")) {
			VideoAdManager.giveCoinsForPlayingVideo ();
		}
	}

	void onAdClosedEvent (string adSpace) {
		Debug.Log ("My Flurry onAdClosedEvent: " + adSpace);
		// Closing an ad releases its space. The visibility flags are left as they are until the
		// next show call clears them.
		FlurryAds.removeAd (adSpace);
	}

	/// <summary>
	/// This and the remaining handlers only log the space name.
	/// </summary>
	void onApplicationExitEvent (string adSpace) {
		Debug.Log ("My Flurry onApplicationExitEvent: " + adSpace);
	}

	void onRenderFailedEvent (string adSpace) {
		Debug.Log ("My Flurry onRenderFailedEvent: " + adSpace);
	}

	void onAdClickedEvent (string adSpace) {
		Debug.Log ("My Flurry onAdClickedEvent: " + adSpace);
	}

	void onAdOpenedEvent (string adSpace) {
		Debug.Log ("My Flurry onAdOpenedEvent: " + adSpace);
	}
}
