// Stand-in for Prime31's Google Play billing plug-in (a billing service that cannot be had here). It
// answers unpaid: nothing is bought unless a test's own call marked the product paid; nothing in the
// game or the host marks one. Not the plug-in's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string price;
	}

	public static class GoogleIABManager
	{
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	}

	public static class GoogleIAB
	{
		/// <summary>The store's products and prices: none, unless a test adds one.</summary>
		public static readonly Dictionary<string, string> products = new Dictionary<string, string>();
		/// <summary>Products that a test's own call marked paid; the next purchase of one succeeds.</summary>
		public static readonly HashSet<string> paidByTest = new HashSet<string>();
		private static readonly List<string> owned = new List<string>();

		public static void init(string publicKey)
		{
		}

		public static void queryInventory(string[] skus)
		{
			List<GooglePurchase> purchases = owned.Select(id => new GooglePurchase { productId = id }).ToList();
			List<GoogleSkuInfo> available = skus.Where(products.ContainsKey).Select(id => new GoogleSkuInfo { productId = id, price = products[id] }).ToList();
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, available);
		}

		public static void purchaseProduct(string sku)
		{
			if (!paidByTest.Remove(sku))
			{
				Debug.Log("Billing: " + sku + " not paid, nothing bought");
				return;
			}
			owned.Add(sku);
			GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
		}

		public static void consumeProduct(string sku)
		{
			if (owned.Remove(sku))
				GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
		}
	}
}
