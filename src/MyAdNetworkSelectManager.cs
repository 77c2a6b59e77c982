/*
 * Chooses which ad network shows banners and interstitials and rotates to another when one fails.
 * Unless the player has the ad-free flag, Start sizes a banner slot from screen width and density.
 * It then asks a web endpoint for the starting banner and interstitial networks before showing the
 * first banner. Each Show call hands the request to the selected network's manager and then moves
 * the selection to the next network in a fixed cycle. A manager that reports failure through a
 * _TryAnother method therefore reaches the next network, and the retry counters limit how many
 * times in a row that happens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class MyAdNetworkSelectManager : MonoBehaviour {
	public GameObject AdmobBannerBack;
	public MyAdmobManager AdmobManager;
	public MyInmobiManagerBanner InmobiManagerBanner;
	public MyInmobiManagerInterstitial InmobiManagerInterstitial;
	public MyFlurryManager FlurryManager;
	public MyTapjoyManager TapjoyManager;
	public MyAppLovinManager AppLovinManager;

	/// <summary>
	/// Counts calls to ShowBanner_TryAnother: calls 1 to 13 try again, and the 14th resets the
	/// count to 0 and gives up.
	/// </summary>
	private int tryBannerTimes = 0;
	private int tryInterstitialTimes = 0;

	private MyAdNetworkEnum SelectedAdNetworkForBanner = MyAdNetworkEnum.Flurry;
	private MyAdNetworkEnum SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Flurry;
	private MyBannerSizeEnum SelectedBannerSize = MyBannerSizeEnum.Empty;

	public void ShowBanner_TryAnother(){
		if (tryBannerTimes > 12) {
			tryBannerTimes = 0;
			return;
		}
		tryBannerTimes++;
		ShowBanner ();
	}

	public void ShowBanner(){
		// Nothing is shown while the ad-free flag is set or when no banner size could be fitted.
		if (MyPlayerPrefsManager.loadAdFree () == 0) {
			if (SelectedBannerSize != MyBannerSizeEnum.Empty) {

				// Shows on the selected network, then advances the banner cycle Admob, Inmobi,
				// Flurry and back to Admob; None stays put and shows nothing.
				switch (SelectedAdNetworkForBanner) {
				case MyAdNetworkEnum.Admob:
					SelectedAdNetworkForBanner = MyAdNetworkEnum.Inmobi;
					AdmobManager.ShowBanner (SelectedBannerSize);
					break;
				case MyAdNetworkEnum.Inmobi:
					SelectedAdNetworkForBanner = MyAdNetworkEnum.Flurry;
					InmobiManagerBanner.DestroyBanner();
					InmobiManagerBanner.ShowBanner (SelectedBannerSize);
					break;
				case MyAdNetworkEnum.Flurry:
					SelectedAdNetworkForBanner = MyAdNetworkEnum.Admob;
					FlurryManager.DestroyBanner();
					FlurryManager.ShowBanner (SelectedBannerSize);
					break;
				case MyAdNetworkEnum.None:
					break;
				default:
					SelectedAdNetworkForBanner = MyAdNetworkEnum.Admob;
					AdmobManager.ShowBanner (SelectedBannerSize);
					break;
				}
			}
		}
	}

	public void ShowInterstitial_TryAnother(){
		if (tryInterstitialTimes > 12) {
			tryInterstitialTimes = 0;
			return;
		}
		tryInterstitialTimes++;
		ShowInterstitial ();
	}

	public void ShowInterstitial(){
		if (MyPlayerPrefsManager.loadAdFree () == 0) {
			// The interstitial cycle is Inmobi, Flurry, AppLovin, Tapjoy, then Inmobi again; any
			// other value, such as Admob, takes the default branch.
			switch (SelectedAdNetworkForInterstitial) {
			case MyAdNetworkEnum.Inmobi:
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Flurry;
				InmobiManagerInterstitial.ShowInterstitial();
				break;
			case MyAdNetworkEnum.Flurry:
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.AppLovin;
				FlurryManager.ShowInterstitial();
				break;
			case MyAdNetworkEnum.AppLovin:
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Tapjoy;
				AppLovinManager.ShowInterstitial();
				break;
			case MyAdNetworkEnum.Tapjoy:
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Inmobi;
				TapjoyManager.ShowInterstitial();
				break;
			case MyAdNetworkEnum.None:
				break;
			default:
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Flurry;
				InmobiManagerInterstitial.ShowInterstitial();
				break;
			}
		}
	}

	// Use this for initialization
	void Start () {
		if (MyPlayerPrefsManager.loadAdFree () == 0) {
			// The size is worked out before the web request so that the ShowBanner call at the end
			// of the coroutine already has it.
			SelectedBannerSize = CreateSpaceForBanner ();
			StartCoroutine (SelectAdNetworkToUseFromWeb ());
		}
	}

	private IEnumerator SelectAdNetworkToUseFromWeb() {
		WWWForm form = new WWWForm ();
		form.AddField ("platform", "1");
		form.AddField ("bundle_name", "com.torlevel.guessthenumberquiz");

		WWW webData = new WWW ("http://apps.torlevel.example/get_ad_network.php", form);
		// Waits for the POST to finish across frames without blocking.
		yield return webData;

		// On a network error the defaults are Admob for banners and Inmobi for interstitials.
		if (webData.error != null) {
			SelectedAdNetworkForBanner = MyAdNetworkEnum.Admob;
			SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Inmobi;
		} else {
			// The reply is lowercased and gets a '|' appended so a second entry always exists. For
			// example, 'flurry' splits into 'flurry' and '', and '' matches nothing, so
			// interstitials fall back to Inmobi. Entries are compared exactly, with no trimming.
			string[] temp = (webData.text.ToLower() + "|").Split('|');
			
			if(string.Equals(temp[0], "admob")){
				SelectedAdNetworkForBanner = MyAdNetworkEnum.Admob;
			}else if(string.Equals(temp[0], "inmobi")){
				SelectedAdNetworkForBanner = MyAdNetworkEnum.Inmobi;
			}else if(string.Equals(temp[0], "flurry")){
				SelectedAdNetworkForBanner = MyAdNetworkEnum.Flurry;
			}else if(string.Equals(temp[0], "none")){
				SelectedAdNetworkForBanner = MyAdNetworkEnum.None;
			}else{
				SelectedAdNetworkForBanner = MyAdNetworkEnum.Admob;
			}

			if(string.Equals(temp[1], "admob")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Admob;
			}else if(string.Equals(temp[1], "inmobi")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Inmobi;
			}else if(string.Equals(temp[1], "flurry")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Flurry;
			}else if(string.Equals(temp[1], "tapjoy")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Tapjoy;
			}else if(string.Equals(temp[1], "applovin")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.AppLovin;
			}else if(string.Equals(temp[1], "none")){
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.None;
			}else{
				SelectedAdNetworkForInterstitial = MyAdNetworkEnum.Inmobi;
			}
		}

		ShowBanner ();
	}

	private MyBannerSizeEnum CreateSpaceForBanner(){
		try{
			const float constantScreenMimimumHeightFor320x50Banner = 50f;
			const float constantScreenMinimumWidthFor468x60Banner = 468f;
			const float constantScreenMimimumHeightFor468x60Banner = 60f;
			const float constantScreenMinimumWidthFor728x90Banner = 728f;
			const float constantScreenMimimumHeightFor728x90Banner = 90f;
			// A density of 0 or less means the density is unknown, so no slot is made.
			float screenDPI = GetDeviceDensityDPI();
			if(screenDPI <= 0){return MyBannerSizeEnum.Empty;}

			// Density divided by 160 is the scale from density-independent units to pixels. At 320
			// dpi the scale is 2, so 728x90 needs at least 1456 pixels of width and 468x60 at
			// least 936.
			float screenDPIdividedBy160 = screenDPI/160;
			Debug.Log ("My screenDPIdividedBy160: "+screenDPIdividedBy160);
			if(Screen.width >= (screenDPIdividedBy160 * constantScreenMinimumWidthFor728x90Banner)){
				// Both larger sizes also need Screen.dpi above 0; without it the method falls
				// through to Empty.
				if(Screen.dpi > 0){
					float calculated728x90ConstantHeight = constantScreenMimimumHeightFor728x90Banner/160 * screenDPI  * 768 / Screen.height;
					calculated728x90ConstantHeight += calculated728x90ConstantHeight/5;
					float calculated320x50FinalHeight = AdmobBannerBack.transform.localPosition.y + calculated728x90ConstantHeight;
					AdmobBannerBack.transform.localPosition = new Vector3(0 , calculated320x50FinalHeight);
					return MyBannerSizeEnum.Banner_728x90;
				}
			}else if(Screen.width >= (screenDPIdividedBy160 * constantScreenMinimumWidthFor468x60Banner)){
				if(Screen.dpi > 0){
					float calculated468x60ConstantHeight = constantScreenMimimumHeightFor468x60Banner/160 * screenDPI  * 768 / Screen.height;
					calculated468x60ConstantHeight += calculated468x60ConstantHeight/5;
					float calculated320x50FinalHeight = AdmobBannerBack.transform.localPosition.y + calculated468x60ConstantHeight;
					AdmobBannerBack.transform.localPosition = new Vector3(0 , calculated320x50FinalHeight);
					return MyBannerSizeEnum.Banner_468x60;
				}
			}else{
				// Banner height in pixels is rescaled to a 768-unit screen height, plus a fifth.
				// At 320 dpi on a 1920-pixel-high screen: 50/160*320 = 100, *768/1920 = 40, +8 =
				// 48, so AdmobBannerBack is raised by 48 local units.
				float calculated320x50ConstantHeight = constantScreenMimimumHeightFor320x50Banner/160 * screenDPI  * 768 / Screen.height;
				calculated320x50ConstantHeight += calculated320x50ConstantHeight/5;
				float calculated320x50FinalHeight = AdmobBannerBack.transform.localPosition.y + calculated320x50ConstantHeight;
				AdmobBannerBack.transform.localPosition = new Vector3(0 , calculated320x50FinalHeight);
				return MyBannerSizeEnum.Banner_320x50;
			}
			return MyBannerSizeEnum.Empty;
		}catch(System.Exception){
			return MyBannerSizeEnum.Empty;
		}
	}
	
	private float GetDeviceDensityDPI(){
		try{
		// On Android the density is read from DisplayMetrics.densityDpi through the Java bridge.
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaClass displayMetricsClass = new AndroidJavaClass ("android.util.DisplayMetrics");
			AndroidJavaObject displayMetricsObject = new AndroidJavaObject ("android.util.DisplayMetrics");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject> ("getWindowManager");
			AndroidJavaObject display = windowManager.Call<AndroidJavaObject> ("getDefaultDisplay");
			display.Call ("getMetrics", displayMetricsObject);
			int densityDpi = displayMetricsObject.Get<int> ("densityDpi");
			return densityDpi;
		}else{
			float deviceDPI = Screen.dpi;
			if (deviceDPI == 0) {
				return 0f;
			}
			// On other platforms Screen.dpi is rounded up to the next standard density, so 200
			// becomes 240; above 640 the raw value is returned, and 0 stays 0.
			if(deviceDPI <= 120){
				return 120;
			}else if(deviceDPI <= 160){
				return 160;
			}else if(deviceDPI <= 240){
				return 240;
			}else if(deviceDPI <= 320){
				return 320;
			}else if(deviceDPI <= 480){
				return 480;
			}else if(deviceDPI <= 640){
				return 640;
			}else{
				return deviceDPI;
			}
		}
		}catch(System.Exception){
			return 0f;
		}
	}
}
