using UnityEngine;

public class MyAppLovinManager : MonoBehaviour {
	public GameObject AdNetworkSelectManager;
	public MyVideoAdManager VideoAdManager;
	/// <summary>
	/// Counts PlayVideo calls that have had no SDK event in reply. After 3 such calls the next
	/// video network is tried.
	/// </summary>
	int notListenedTries = 0;

	// Use this for initialization
	void Start () {
		AppLovin.InitializeSdk();
		// SDK events are delivered to the object named "AppLovinManager" and its
		// onAppLovinEventReceived.
		AppLovin.SetUnityAdListener("AppLovinManager");
		notListenedTries = 0;
	}
	
	public void ShowInterstitial(){
		AppLovin.PreloadInterstitial();
	}

	public void PlayVideo(){
		notListenedTries++;
		if (notListenedTries > 3) {
			notListenedTries = 0;
			VideoAdManager.ShowVideo_TryAnother();
		}else{
			AppLovin.LoadRewardedInterstitial ();
		}
	}

	private void onAppLovinEventReceived(string ev){
		// Any event, even a failure, counts as a reply and resets the unanswered count.
		notListenedTries = 0;
		if (ev.Contains ("DISPLAYEDINTER")) {
			// An interstitial was displayed.
		} else if (ev.Contains ("HIDDENINTER")) {
			// An interstitial was hidden.
		} else if (ev.Contains ("LOADEDINTER")) {
			// The interstitial was loaded and is now ready to be automatically displayed.
			AppLovin.ShowInterstitial ();
		} else if (string.Equals(ev , "LOADINTERFAILED")){
			// The interstitial failed to load.
			// See https://github.com/AppLovin/AppLovin-Android-SDK/blob/master/sdk/sdk/src/java/com/applovin/sdk/AppLovinErrorCodes.java for a set of error codes.
		} else if (ev.Contains ("REWARDAPPROVEDINFO")) {
			// A rewarded interstitial video was successfully displayed and fully watched.
			VideoAdManager.giveCoinsForPlayingVideo();
		} else if (ev.Contains ("LOADEDREWARDED")) {
			// A rewarded interstitial ad was loaded and is now ready to be displayed.
			AppLovin.ShowRewardedInterstitial ();
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			// A rewarded validated or invalidated interstitial ad failed to load.
			// See AppLovin.REWARD_ERROR* in AppLovinCommunicator.cs for a set of error codes.
			VideoAdManager.ShowVideo_TryAnother();
		}
	}
}
