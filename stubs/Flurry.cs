// Stand-in for Prime31's Flurry plug-in (analytics and an ad service that cannot be had here): a
// fetch raises spaceDidReceiveAdEvent when FlurryAds.HasAd is on and spaceDidFailToReceiveAdEvent
// otherwise; displayed ads print, and a full-screen one raises onVideoCompletedEvent unless
// FlurryAds.PlaysToEnd is off. Not the plug-in's code.
using System;
using UnityEngine;

namespace Prime31
{
	public enum FlurryAdPlacement
	{
		BannerTop,
		FullScreen
	}

	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting)
		{
		}
	}

	public static class FlurryAds
	{
		/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
		public static bool HasAd = true;

		/// <summary>Whether a displayed full-screen ad is watched to its end; a test turns it off to skip it.</summary>
		public static bool PlaysToEnd = true;

		public static void enableAds(bool enableTestAds)
		{
		}

		public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement placement)
		{
			if (HasAd)
				FlurryAndroidManager.spaceDidReceiveAdEvent?.Invoke(adSpace);
			else
				FlurryAndroidManager.spaceDidFailToReceiveAdEvent?.Invoke(adSpace);
		}

		public static void displayAd(string adSpace, FlurryAdPlacement placement, long timeout)
		{
			Debug.Log("Flurry ad shown: " + adSpace);
			if (placement == FlurryAdPlacement.FullScreen && PlaysToEnd)
				FlurryAndroidManager.onVideoCompletedEvent?.Invoke(adSpace);
		}

		public static void removeAd(string adSpace)
		{
		}
	}

	public static class FlurryAndroidManager
	{
		public static Action<string> adAvailableForSpaceEvent;
		public static Action<string> adNotAvailableForSpaceEvent;
		public static Action<string> onAdClosedEvent;
		public static Action<string> onApplicationExitEvent;
		public static Action<string> onRenderFailedEvent;
		public static Action<string> spaceDidFailToReceiveAdEvent;
		public static Action<string> spaceDidReceiveAdEvent;
		public static Action<string> onAdClickedEvent;
		public static Action<string> onAdOpenedEvent;
		public static Action<string> onVideoCompletedEvent;
	}
}
