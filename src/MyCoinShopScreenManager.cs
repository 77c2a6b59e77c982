/*
 * Runs the coin shop screen on top of the Google Play billing plugin. Awake wires the buttons,
 * fills labels with constant coin amounts and default prices, and subscribes to billing events.
 * OnEnable starts billing, queries the five pack SKUs and connects the offer-wall manager. A
 * purchase is consumed as soon as it succeeds, or when inventory shows it is still owned. Coins
 * are credited in the consume-success handler, not on purchase, and every pack except the first
 * also sets the ad-free flag.
 */
using System;
using System.Collections.Generic;
using Prime31;
using Tapjoy;
using UnityEngine;

public class MyCoinShopScreenManager : MonoBehaviour
{
	public GameObject CloseButton;
	public GameObject CoinPack1Button;
	public GameObject CoinPack2Button;
	public GameObject CoinPack3Button;
	public GameObject CoinPack4Button;
	public GameObject CoinPack5Button;
	public GameObject AdColonyButton;
	public UILabel TopBarCoinLabel;
	public UILabel CoinPack1_CoinAmountLabel;
	public UILabel CoinPack1_PriceLabel;
	public UILabel CoinPack2_CoinAmountLabel;
	public UILabel CoinPack2_PriceLabel;
	public UILabel CoinPack3_CoinAmountLabel;
	public UILabel CoinPack3_PriceLabel;
	public UILabel CoinPack4_CoinAmountLabel;
	public UILabel CoinPack4_PriceLabel;
	public UILabel CoinPack5_CoinAmountLabel;
	public UILabel CoinPack5_PriceLabel;
	public MyVideoAdManager VideoAdManager;
	public MyTapjoyManager TapjoyManager;
	
	private void Awake()
	{	
		UIEventListener.Get(CoinPack1Button).onClick = CoinPack1ButtonOnClick;
		UIEventListener.Get(CoinPack2Button).onClick = CoinPack2ButtonOnClick;
		UIEventListener.Get(CoinPack3Button).onClick = CoinPack3ButtonOnClick;
		UIEventListener.Get(CoinPack4Button).onClick = CoinPack4ButtonOnClick;
		UIEventListener.Get(CoinPack5Button).onClick = CoinPack5ButtonOnClick;
		UIEventListener.Get(CloseButton).onClick = CloseButtonOnClick;
		UIEventListener.Get(AdColonyButton).onClick = AdColonyButtonOnClick;	
		
		CoinPack1_CoinAmountLabel.text = MyGameConstants.COIN_PACK1_COIN_AMOUNT.ToString();
		CoinPack2_CoinAmountLabel.text = MyGameConstants.COIN_PACK2_COIN_AMOUNT.ToString();
		CoinPack3_CoinAmountLabel.text = MyGameConstants.COIN_PACK3_COIN_AMOUNT.ToString();
		CoinPack4_CoinAmountLabel.text = MyGameConstants.COIN_PACK4_COIN_AMOUNT.ToString();
		CoinPack5_CoinAmountLabel.text = MyGameConstants.COIN_PACK5_COIN_AMOUNT.ToString();
		CoinPack1_PriceLabel.text = MyGameConstants.COIN_PACK1_DEFAULT_PRICE;
		CoinPack2_PriceLabel.text = MyGameConstants.COIN_PACK2_DEFAULT_PRICE;
		CoinPack3_PriceLabel.text = MyGameConstants.COIN_PACK3_DEFAULT_PRICE;
		CoinPack4_PriceLabel.text = MyGameConstants.COIN_PACK4_DEFAULT_PRICE;
		CoinPack5_PriceLabel.text = MyGameConstants.COIN_PACK5_DEFAULT_PRICE;

			// These are subscribed in Awake, which runs once, so disabling and re-enabling the
			// screen does not add duplicate handlers.
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;

	}

	private void OnEnable()
	{
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY"); 
		string[] skus = { "coinpack1", "coinpack2", "coinpack3", "coinpack4", "coinpack5" };
		GoogleIAB.queryInventory (skus);

		TapjoyManager.TapjoyConnect();
		TapjoyManager.TapjoyReceiveEarnedMoney();	
	}

	/// <summary>
	/// Store prices replace the defaults only for SKUs the query returns; other product ids are
	/// ignored, and if the query never succeeds the default price text stays.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> availableItem )
	{
		//Displaying the prices
		for (int i = 0; i < availableItem.Count; i++)
		{
			switch(availableItem[i].productId)
			{
			case "coinpack1": 
				CoinPack1_PriceLabel.text = availableItem[i].price;
				break;
			case "coinpack2":
				CoinPack2_PriceLabel.text = availableItem[i].price;
				break;
			case "coinpack3":
				CoinPack3_PriceLabel.text = availableItem[i].price;
				break;
			case "coinpack4":
				CoinPack4_PriceLabel.text = availableItem[i].price;
				break;
			case "coinpack5":
				CoinPack5_PriceLabel.text = availableItem[i].price;
				break;
			}
		}

		//Giving the money if the purchase is unconsumed
		for (int i = 0; i < purchases.Count; i++)
		{
			GoogleIAB.consumeProduct(purchases[i].productId);
		}
	}
	
	void purchaseSucceededEvent (GooglePurchase purchase)
	{
		GoogleIAB.consumeProduct(purchase.productId);
	}

	/// <summary>
	/// An unknown product id leaves coinAmount and adFreeOn at 0, so the balance is unchanged but
	/// the success toast still shows 0 coins.
	/// </summary>
	public void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		int coinAmount = 0;
		int adFreeOn = 0;	

		switch(purchase.productId)
		{
		case "coinpack1": 
			coinAmount = MyGameConstants.COIN_PACK1_COIN_AMOUNT;
			adFreeOn = 0;
			break;
		case "coinpack2":
			coinAmount = MyGameConstants.COIN_PACK2_COIN_AMOUNT;
			adFreeOn = 1;
			break;
		case "coinpack3":
			coinAmount = MyGameConstants.COIN_PACK3_COIN_AMOUNT;
			adFreeOn = 1;
			break;
		case "coinpack4":
			coinAmount = MyGameConstants.COIN_PACK4_COIN_AMOUNT;
			adFreeOn = 1;
			break;
		case "coinpack5":
			coinAmount = MyGameConstants.COIN_PACK5_COIN_AMOUNT;
			adFreeOn = 1;
			break;
		}
		// With a balance of 100 and a pack worth 500, 600 is saved, and the label reads the stored
		// value back.
		MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + coinAmount);
		if (TopBarCoinLabel != null)
			if (TopBarCoinLabel.enabled)
				TopBarCoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();

		// The restart hint appears only on the first ad-free purchase; the flag is saved after the
		// toast, so this check still sees the earlier value.
		int ad_free_already_bought = MyPlayerPrefsManager.loadAdFree();
		if (ad_free_already_bought == 0 && adFreeOn == 1)
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),coinAmount) + "\n" + Localization.Get("RestartToHideAd"));
		else
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),coinAmount));

		if (adFreeOn == 1)
			MyPlayerPrefsManager.saveAdFree(1);
	}

	private void CoinPack1ButtonOnClick(GameObject GO_received)
	{
		try
		{
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if (IsThereInternetConnection())
			{	
				// Consuming first releases any copy still owned, since Google Play will not sell a
				// managed product that is already owned. If a copy was owned, that consume also
				// credits its coins.
				GoogleIAB.consumeProduct("coinpack1"); 
				GoogleIAB.purchaseProduct("coinpack1");
			}
			else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("ErrorInIAP"));
			}
			
		}
		catch(Exception e)
		{
			// Failures from the scene lookups or plugin calls are only logged, so the screen stays
			// open with no message shown.
			Debug.Log("MyException" + e.Message);
		}
	}

	private void CoinPack2ButtonOnClick(GameObject GO_received)
	{
		try
		{
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if (IsThereInternetConnection())
			{
				GoogleIAB.consumeProduct("coinpack2");
				GoogleIAB.purchaseProduct("coinpack2");
			}
			else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}
		catch(Exception e)
		{
			Debug.Log("MyException" + e.Message);
		}
	}
	
	private void CoinPack3ButtonOnClick(GameObject GO_received)
	{
		try
		{
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if (IsThereInternetConnection())
			{
				GoogleIAB.consumeProduct("coinpack3");
				GoogleIAB.purchaseProduct("coinpack3");
			}
			else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}
		catch(Exception e)
		{
			Debug.Log("MyException" + e.Message);
		}
	}
	
	private void CoinPack4ButtonOnClick(GameObject GO_received)
	{
		try
		{
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if (IsThereInternetConnection())
			{
				GoogleIAB.consumeProduct("coinpack4");
				GoogleIAB.purchaseProduct("coinpack4");
			}
			else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}
		catch(Exception e)
		{
			Debug.Log("MyException" + e.Message);
		}
		
	}
	
	private void CoinPack5ButtonOnClick(GameObject GO_received)
	{
		try
		{
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if (IsThereInternetConnection())
			{
				GoogleIAB.consumeProduct("coinpack5");
				GoogleIAB.purchaseProduct("coinpack5");
			}	
			else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}
		catch (Exception e)
		{
			Debug.Log("MyException" + e.Message);
		}
	}

	private void AdColonyButtonOnClick(GameObject GO_received)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		if (IsThereInternetConnection())
		{
			// The toast is shown before the request because the video may take time to load.
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("WaitWhileLoadingVideo"));
			VideoAdManager.ShowVideo();
		}
		else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
	}

	private void CloseButtonOnClick(GameObject GO_received)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
	}
	
	private bool IsThereInternetConnection()
	{
		// Only NotReachable counts as offline, so being on any carrier or local network passes
		// even if the internet itself cannot be reached.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return false;
		else
			return true;
	}	
}
