// Stand-in for the OpenIAB (OnePF) in-app billing plugin: a store that answers billing supported, every purchase failed
// (unpaid) and an inventory with no purchases. Only test code may set OpenIAB.store to make purchases succeed.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB
	{
		static Func<string, string, Purchase> _store;
		static List<Purchase> bought = new List<Purchase>();

		// For tests only: when set, purchaseProduct(sku, developerPayload) asks it for the purchase made (null = failed),
		// and queryInventory lists what it bought until consumeProduct. Setting it starts a new store with nothing bought.
		public static Func<string, string, Purchase> store
		{
			get { return _store; }
			set { _store = value; bought.Clear(); }
		}

		public static void init(Options options)
		{
			OpenIABEventManager.OnBillingSupported();
		}

		public static void enableDebugLogging(bool enabled)
		{
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Purchase purchase = _store != null ? _store(sku, developerPayload) : null;
			if (purchase == null)
			{
				OpenIABEventManager.OnPurchaseFailed(6, "Purchase not paid: " + sku);
				return;
			}
			bought.Add(purchase);
			OpenIABEventManager.OnPurchaseSucceeded(purchase);
		}

		public static void queryInventory(string[] skus)
		{
			OpenIABEventManager.OnQueryInventorySucceeded(new Inventory(skus, new List<Purchase>(bought)));
		}

		public static void consumeProduct(Purchase p)
		{
			bought.Remove(p);
		}

		public static void unbindService()
		{
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		// The answers are raised at once, in the call that asks for them.
		internal static void OnBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void OnQueryInventorySucceeded(Inventory inventory)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(inventory);
		}

		internal static void OnPurchaseSucceeded(Purchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static void OnPurchaseFailed(int responseCode, string message)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(responseCode, message);
		}
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
	}

	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING
	}

	public class Inventory
	{
		Dictionary<string, SkuDetails> skuMap = new Dictionary<string, SkuDetails>();
		List<Purchase> purchases;

		internal Inventory(string[] skus, List<Purchase> purchases)
		{
			// The stand-in store has no price list: each asked sku gets details with an empty price.
			foreach (string sku in skus)
				skuMap[sku] = new SkuDetails();
			this.purchases = purchases;
		}

		public SkuDetails GetSkuDetails(string sku)
		{
			SkuDetails details;
			return skuMap.TryGetValue(sku, out details) ? details : null;
		}

		public List<Purchase> GetAllPurchases()
		{
			return purchases;
		}
	}

	public class Purchase
	{
		public int PurchaseState { get; set; }
		public string AppstoreName { get; set; }
		public string DeveloperPayload { get; set; }
		public string OrderId { get; set; }
		public string Sku { get; set; }
	}

	public class SkuDetails
	{
		public string Price { get; set; } = string.Empty;
	}
}
