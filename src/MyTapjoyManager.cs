using Tapjoy;
using UnityEngine;

/// <summary>
/// Connects to Tapjoy, turns the Tapjoy currency that the player earned into coins, and shows
/// Tapjoy's interstitial content.
/// </summary>
public class MyTapjoyManager : MonoBehaviour
{
	public MyAdNetworkSelectManager AdNetworkSelectManager;
	public UILabel TopBarCoinLabel;

	public void TapjoyConnect()
	{
		TapjoyService.Connect();
	}

	public void TapjoyReceiveEarnedMoney()
	{
		int earned = TapjoyService.GetCurrencyBalance();
		if (earned <= 0)
			return;
		TapjoyService.SpendCurrency(earned);
		MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + earned);
		TopBarCoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("TapjoyReward"), earned));
	}

	public void ShowInterstitial()
	{
		if (!TapjoyService.ShowContent())
			AdNetworkSelectManager.ShowInterstitial_TryAnother();
	}
}
