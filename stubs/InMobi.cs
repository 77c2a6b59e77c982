// Stand-in for the InMobi plug-in (an ad service that cannot be had here), with only the members that
// MyInmobiManagerBanner and MyInmobiManagerInterstitial call: an ad shows when HasAd is on. Not the
// SDK's code.
using UnityEngine;

namespace InMobi
{
	public static class InMobiAds
	{
		/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
		public static bool HasAd = true;

		public static bool ShowBanner(string size)
		{
			if (HasAd)
				Debug.Log("InMobi banner shown: " + size);
			return HasAd;
		}

		public static void DestroyBanner()
		{
		}

		public static bool ShowInterstitial()
		{
			if (HasAd)
				Debug.Log("InMobi interstitial shown");
			return HasAd;
		}
	}
}
