// Stand-in for the AdColony plug-in (an ad service that cannot be had here): a rewarded video is
// available when HasAd is on and prints when shown. Not the SDK's code.
using UnityEngine;

public static class AdColony
{
	/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
	public static bool HasAd = true;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return HasAd;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		Debug.Log("AdColony video shown");
		return true;
	}
}
