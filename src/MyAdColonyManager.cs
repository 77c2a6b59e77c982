using UnityEngine;

public class MyAdColonyManager : MonoBehaviour {
	public MyVideoAdManager VideoAdManager;

	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void Initialize(){
		AdColony.Configure(
			"version:1.00,store:google",        // Arbitrary app version and your Google Play Store designation.
			"YOUR_ADCOLONY_APP_ID",             // ADC App ID from adcolony.com.
			"YOUR_ADCOLONY_ZONE_ID" // ADC Zone IDs from adcolony.com.
		);
	}

	/// <summary>
	/// With prePopup set, no ad is shown and the request passes to the next network.
	/// </summary>
	private void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup){
		if (AdColony.IsV4VCAvailable(zoneID)) {
			if (prePopup) {
				VideoAdManager.ShowVideo_TryAnother();
			}else{
				AdColony.ShowV4VC(postPopup, zoneID);
				// Coins are granted as soon as the ad is requested, without waiting for it to be
				// watched.
				VideoAdManager.giveCoinsForPlayingVideo();
			}
		}else{
			VideoAdManager.ShowVideo_TryAnother();
		}
	}

	public void PlayVideo(){
		PlayV4VCAd ("YOUR_ADCOLONY_ZONE_ID", false, false);
	}
}
