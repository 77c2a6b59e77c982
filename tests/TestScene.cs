using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GoogleMobileAds.Api;
using InMobi;
using Prime31;
using Tapjoy;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test: a fresh data folder, the stand-ins as a new player finds them, and the host's scene.
/// </summary>
public abstract class TestScene : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "quiz-test-" + Guid.NewGuid().ToString("N"));
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();

	protected TestScene()
	{
		AdRequest.HasAd = AdColony.HasAd = AppLovin.HasAd = FlurryAds.HasAd = TapjoyService.HasAd = InMobiAds.HasAd = FlurryAds.PlaysToEnd = true;
		TapjoyService.currencyBalance = 0;
		GoogleIAB.products.Clear();
		GoogleIAB.paidByTest.Clear();
		FB.IsInitialized = FB.IsLoggedIn = FB.refuseLogin = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.quitRequested = false;
		Screen.width = 1080;
		Screen.height = 1920;
		Screen.dpi = 420f;
		// No test reaches the web: a closed port on this machine answers at once with an error.
		WWW.redirectUrl = "http://localhost:9/";
		foreach (Type t in typeof(GoogleIAB).Assembly.GetTypes().Where(t => t.Namespace == "Prime31"))
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
				f.SetValue(null, null);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(folder, true);
	}

	/// <summary>Starts the host's scene on this test's folder, with the daily dialog closed; answers what the start printed.</summary>
	protected string Start(bool closeDailyDialog = true)
	{
		output.GetStringBuilder().Clear();
		HostScene.Build(folder);
		string started = output.ToString();
		if (closeDailyDialog)
			Run("click CloseButton");
		return started;
	}

	/// <summary>Runs host commands; answers what they printed.</summary>
	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			HostScene.Execute(command);
		return output.ToString();
	}

	protected static string Label(string path)
	{
		return HostScene.FindAny(path).GetComponent<UILabel>().text;
	}

	protected static bool Active(string path)
	{
		return HostScene.FindAny(path).activeInHierarchy;
	}

	protected static int Coins
	{
		get { return MyPlayerPrefsManager.loadCoin(); }
	}
}
