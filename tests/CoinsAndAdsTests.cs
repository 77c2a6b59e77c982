/*
 * Drives the coin shop, the ad networks, Tapjoy currency and Facebook sharing through host
 * commands, then checks printed output, label text and the stored coin and ad-free values. Each
 * test begins from the state TestScene's constructor sets. In that state every network has an ad,
 * the internet is reachable, no product is paid and a started player holds 30 coins. Tests switch
 * single HasAd flags off between clicks to walk the fallback from one network to the next. The web
 * test runs a one-request local HTTP server and points the game's web requests at it to choose the
 * networks.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Facebook.Unity;
using GoogleMobileAds.Api;
using InMobi;
using Prime31;
using Tapjoy;
using UnityEngine;
using Xunit;

public class CoinsAndAdsTests : TestScene
{
	[Fact]
	public void CoinShop_ShowsThePacksWithTheStorePricesItKnows_AndCloseGoesBack()
	{
		// Only pack 3 gets a store price here; pack 1, with no entry, is expected to keep $0.99.
		GoogleIAB.products["coinpack3"] = "4,49 EUR";
		Start();
		Run("call GameManager OpenSpecificScreen CoinShopScreen");
		Assert.Equal("100", Label("CoinPack1_CoinAmountLabel"));
		Assert.Equal("4000", Label("CoinPack5_CoinAmountLabel"));
		Assert.Equal("$0.99", Label("CoinPack1_PriceLabel"));
		Assert.Equal("4,49 EUR", Label("CoinPack3_PriceLabel"));

		Run("click CloseButton");
		Assert.True(Active("ChooseCategoryScreen"));
	}

	[Fact]
	public void Purchase_OfATestPaidPackGivesItsCoins_PacksTwoToFiveSetAdFree_AndAnUnpaidOneGivesNothing()
	{
		Start();
		Run("call GameManager OpenSpecificScreen CoinShopScreen");
		// Nothing is in paidByTest yet, so the purchase is reported unpaid and the 30 starting
		// coins stay.
		Assert.Contains("not paid", Run("click CoinPack4Button"));
		Assert.Equal(30, Coins);

		GoogleIAB.paidByTest.Add("coinpack1");
		Assert.Contains("Toast: You received 100 coins\n", Run("click CoinPack1Button").Replace("\r", ""));
		Assert.Equal(130, Coins);
		Assert.Equal(0, MyPlayerPrefsManager.loadAdFree());

		GoogleIAB.paidByTest.Add("coinpack2");
		Assert.Contains("Restart the game to hide the ads", Run("click CoinPack2Button"));
		// Pack 2 adds 300 coins (130 + 300 = 430) and sets the ad-free value to 1, which pack 1
		// left at 0.
		Assert.Equal(430, Coins);
		Assert.Equal("430", Label("TopBarCoinLabel"));
		Assert.Equal(1, MyPlayerPrefsManager.loadAdFree());
		// A second click on the same pack reports it unpaid and adds nothing.
		Assert.Contains("not paid", Run("click CoinPack2Button"));
		Assert.Equal(430, Coins);
	}

	[Fact]
	public void PackAndVideo_WithoutInternet_OnlyToast()
	{
		Start();
		Run("call GameManager OpenSpecificScreen CoinShopScreen");
		GoogleIAB.paidByTest.Add("coinpack1");
		GoogleIAB.paidByTest.Add("coinpack5");
		Application.internetReachability = NetworkReachability.NotReachable;

		// Both packs are marked paid, yet without a connection each click only toasts, with a
		// different message for pack 1 than for pack 5.
		Assert.Contains("Toast: The purchase failed", Run("click CoinPack1Button"));
		Assert.Contains("Toast: Check your internet connection", Run("click CoinPack5Button"));
		Assert.Contains("Toast: Check your internet connection", Run("click AdColonyButton"));
		Assert.Equal(30, Coins);
	}

	[Fact]
	public void Video_GivesCoinsFromTheCurrentNetwork_FallingBackToTheNextUpToTheCap()
	{
		Start();
		Run("call GameManager OpenSpecificScreen CoinShopScreen");
		string output = Run("click AdColonyButton");
		Assert.Contains("AdColony video shown", output);
		// One video is worth 20 coins: 30 + 20 = 50.
		Assert.Contains("Toast: You received 20 coins for the video", output);
		Assert.Equal("50", Label("TopBarCoinLabel"));

		AdColony.HasAd = false;
		// With AdColony out the same button falls back to AppLovin, then to Flurry; the two videos
		// bring 50 to 90.
		Assert.Contains("AppLovin video shown", Run("click AdColonyButton"));
		AppLovin.HasAd = false;
		Assert.Contains("Flurry ad shown", Run("click AdColonyButton"));
		Assert.Equal(90, Coins);
		// A Flurry ad that does not play to the end is still shown but pays nothing.
		FlurryAds.PlaysToEnd = false;
		Assert.Contains("Flurry ad shown", Run("click AdColonyButton"));
		Assert.Equal(90, Coins);

		FlurryAds.HasAd = false;
		// With all three networks out the click shows nothing and pays nothing; once AdColony
		// returns it is used first again.
		Run("click AdColonyButton");
		Assert.Equal(90, Coins);
		AdColony.HasAd = true;
		Assert.Contains("AdColony video shown", Run("click AdColonyButton"));
	}

	[Fact]
	public void Banner_IsSizedFromTheScreen_AndFallsBackThroughTheNetworks_UpToTheCap()
	{
		// The default 1080x1920 screen at 420 dpi gets a 320x50 Admob banner, whose back object
		// sits at a positive local y.
		Assert.Contains("Admob banner shown: 320x50", Start());
		Assert.True(HostScene.FindAny("AdmobBannerBack").transform.localPosition.y > 0);

		Screen.width = 2560;
		Screen.dpi = 320;
		AdRequest.HasAd = false;
		// A wider 2560-pixel screen at 320 dpi, with Admob out, is expected to get InMobi's 728x90
		// size.
		Assert.Contains("InMobi banner shown: Banner_728x90", Start());

		InMobiAds.HasAd = false;
		Assert.Contains("Flurry ad shown", Start());

		FlurryAds.HasAd = false;
		// With Admob, InMobi and Flurry all out no banner shows, and the start output holds
		// exactly four Flurry banner teardowns.
		string output = Start();
		Assert.DoesNotContain("shown", output);
		Assert.Equal(4, Regex.Matches(output, "Flurry DestroyBanner").Count);

		// A dpi of 0, even with Flurry back, makes the start print nothing about banners.
		Screen.dpi = 0;
		FlurryAds.HasAd = true;
		Assert.DoesNotContain("Banner", Start());
	}

	[Fact]
	public void Interstitial_FallsBackThroughTheNetworks_UpToTheCap_AndNotForAdFreePlayers()
	{
		Start();
		// With every network available the first interstitial comes from InMobi; turning off
		// Flurry and then Tapjoy moves it to AppLovin and then back to InMobi.
		Assert.Contains("InMobi interstitial shown", Run("call AdNetworkSelectManager ShowInterstitial"));
		FlurryAds.HasAd = false;
		Assert.Contains("AppLovin interstitial shown", Run("call AdNetworkSelectManager ShowInterstitial"));
		TapjoyService.HasAd = false;
		Assert.Contains("InMobi interstitial shown", Run("call AdNetworkSelectManager ShowInterstitial"));

		InMobiAds.HasAd = false;
		AppLovin.HasAd = false;
		// With InMobi and AppLovin out as well as Flurry and Tapjoy, two calls show nothing.
		Assert.DoesNotContain("shown", Run("call AdNetworkSelectManager ShowInterstitial", "call AdNetworkSelectManager ShowInterstitial"));

		InMobiAds.HasAd = true;
		MyPlayerPrefsManager.saveAdFree(1);
		// An ad-free value of 1 blocks interstitials even with InMobi available again.
		Assert.DoesNotContain("shown", Run("call AdNetworkSelectManager ShowInterstitial", "call AdNetworkSelectManager ShowInterstitial"));
	}

	[Fact]
	public async Task WebAnswer_ChoosesTheBannerAndInterstitialNetworks()
	{
		// Port 0 makes the system pick a free loopback port; the probe is stopped so HttpListener
		// can bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://localhost:" + ((IPEndPoint) probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		string form = null;
		// Serves a single request: keeps the posted body and answers with the network names for
		// the game to use.
		Task serve = Task.Run(() =>
		{
			HttpListenerContext context = server.GetContext();
			form = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
			byte[] answer = Encoding.UTF8.GetBytes("Flurry|TAPJOY");
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		});
		WWW.redirectUrl = url;

		string started = Start();
		// Awaited before the asserts so that form is set and the answer has been written.
		await serve;
		server.Stop();

		Assert.Contains("platform=1", form);
		Assert.Contains("Flurry ad shown", started);
		// After the web answer interstitials come from Tapjoy, while a later ShowBanner call shows
		// Admob.
		Assert.Contains("Tapjoy content shown", Run("call AdNetworkSelectManager ShowInterstitial"));
		Assert.Contains("Admob banner shown", Run("call AdNetworkSelectManager ShowBanner"));
	}

	[Fact]
	public void Tapjoy_EarnedCurrencyBecomesCoins_WhenTheCoinShopOpens()
	{
		// Opening the shop turns the 40 Tapjoy currency into coins, 30 + 40 = 70, and spends the
		// balance, so reopening adds nothing.
		TapjoyService.currencyBalance = 40;
		Start();
		string output = Run("call GameManager OpenSpecificScreen CoinShopScreen");
		Assert.Contains("Toast: You received 40 coins from Tapjoy", output);
		Assert.Equal(70, Coins);
		Assert.Equal(0, TapjoyService.currencyBalance);

		Run("click CloseButton", "call GameManager OpenSpecificScreen CoinShopScreen");
		Assert.Equal(70, Coins);
	}

	[Fact]
	public void Facebook_InitialisesLogsInAndShares_AndARefusedLoginSharesNothing()
	{
		Start();
		// A refused login prints the cancel message and shares nothing; after an accepted login
		// the app's store link is shared and the player stays logged in.
		FB.refuseLogin = true;
		string output = Run("call FacebookManager FacebookAppShareForFree");
		Assert.Contains("User cancelled login", output);
		Assert.DoesNotContain("shared", output);

		FB.refuseLogin = false;
		output = Run("call FacebookManager FacebookAppShareForFree");
		Assert.Contains("Facebook: shared http://play.google.com/store/apps/details?id=", output);
		Assert.Contains("ShareLink success!", output);
		Assert.True(FB.IsLoggedIn);
	}
}
