// Stand-in for the Google Mobile Ads plug-in (an ad service that cannot be had here): banners and
// interstitials that load when AdRequest.HasAd is on and print when shown, and report a failed
// load through the SDK's own event otherwise. Not the SDK's code.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("320x50");
		public static readonly AdSize IABBanner = new AdSize("468x60");
		public static readonly AdSize Leaderboard = new AdSize("728x90");
		private readonly string size;

		private AdSize(string size)
		{
			this.size = size;
		}

		public override string ToString()
		{
			return size;
		}
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdRequest
	{
		/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
		public static bool HasAd = true;
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private readonly AdSize size;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.size = size;
		}

		public void LoadAd(AdRequest request)
		{
			if (AdRequest.HasAd)
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public void Show()
		{
			Debug.Log("Admob banner shown: " + size);
		}

		public void Destroy()
		{
		}
	}

	public class InterstitialAd
	{
		private bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = AdRequest.HasAd;
			if (loaded)
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("Admob interstitial shown");
		}
	}
}
