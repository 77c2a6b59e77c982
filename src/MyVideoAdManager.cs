using UnityEngine;

/// <summary>
/// Plays a video ad for coins from the current video network (AdColony, AppLovin, Flurry) and
/// moves on to the next one when a network has none.
/// </summary>
public class MyVideoAdManager : MonoBehaviour
{
	public MyAdColonyManager AdColonyManager;
	public MyAppLovinManager AppLovinManager;
	public MyFlurryManager FlurryManager;
	public UILabel TopBarCoinLabel;

	// 0: AdColony, 1: AppLovin, 2: Flurry.
	private int currentVideoNetwork = 0;
	private int tryVideoTimes = 0;

	public void ShowVideo()
	{
		switch (currentVideoNetwork)
		{
		case 1:
			AppLovinManager.PlayVideo();
			break;
		case 2:
			FlurryManager.PlayVideo();
			break;
		default:
			AdColonyManager.PlayVideo();
			break;
		}
	}

	public void ShowVideo_TryAnother()
	{
		if (tryVideoTimes > 12)
		{
			tryVideoTimes = 0;
			return;
		}
		tryVideoTimes++;
		currentVideoNetwork = (currentVideoNetwork + 1) % 3;
		ShowVideo();
	}

	public void giveCoinsForPlayingVideo()
	{
		MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + MyGameConstants.VIDEO_COIN_AMOUNT);
		TopBarCoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("VideoReward"), MyGameConstants.VIDEO_COIN_AMOUNT));
	}
}
