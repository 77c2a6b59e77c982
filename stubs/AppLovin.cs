// Stand-in for the AppLovin plug-in (an ad service that cannot be had here). Its events reach the
// listener object that SetUnityAdListener named through SendMessage, as the SDK's do: loads succeed
// when HasAd is on and fail otherwise; shown ads print. Not the SDK's code.
using UnityEngine;

public static class AppLovin
{
	/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
	public static bool HasAd = true;
	private static string listenerName;

	public static void InitializeSdk()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	private static void Send(string ev)
	{
		GameObject.Find(listenerName).SendMessage("onAppLovinEventReceived", ev);
	}

	public static void PreloadInterstitial()
	{
		Send(HasAd ? "LOADEDINTER" : "LOADINTERFAILED");
	}

	public static void ShowInterstitial()
	{
		Debug.Log("AppLovin interstitial shown");
		Send("DISPLAYEDINTER");
	}

	public static void LoadRewardedInterstitial()
	{
		Send(HasAd ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
	}

	public static void ShowRewardedInterstitial()
	{
		Debug.Log("AppLovin video shown");
		Send("REWARDAPPROVEDINFO");
	}
}
