// Stand-in for the Tapjoy plug-in (an ad and offer service that cannot be had here), with only the
// members that MyTapjoyManager calls: a currency balance (0 unless a test sets it) and content that
// shows when HasAd is on. Not the SDK's code.
using UnityEngine;

namespace Tapjoy
{
	public static class TapjoyService
	{
		/// <summary>Whether the network has an ad to give; a test turns it off.</summary>
		public static bool HasAd = true;
		public static int currencyBalance;

		public static void Connect()
		{
		}

		public static int GetCurrencyBalance()
		{
			return currencyBalance;
		}

		public static void SpendCurrency(int amount)
		{
			currencyBalance -= amount;
		}

		public static bool ShowContent()
		{
			if (HasAd)
				Debug.Log("Tapjoy content shown");
			return HasAd;
		}
	}
}
