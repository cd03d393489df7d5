// Stand-in for the Google Play in-app billing plugin (GoogleIAB, GoogleIABManager events, GooglePurchase, GoogleSkuInfo):
// billing never pays. init reports billing supported; an inventory query returns no purchases and, for each product
// asked, an entry without price data; every purchase is cancelled by the user; there is nothing to consume.
// Events are raised at once, inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	const int ResultUserCanceled = 1;

	static bool s_bound;

	public static void init(string publicKey)
	{
		s_bound = true;
		if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent();
	}

	public static void unbindService() { s_bound = false; }

	public static void queryInventory(string[] skus)
	{
		if (!s_bound)
		{
			if (GoogleIABManager.queryInventoryFailedEvent != null) GoogleIABManager.queryInventoryFailedEvent("billing service is not bound");
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = "", price = "", priceCurrencyCode = "", type = "inapp" });
		if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchase of " + sku + " cancelled (no billing in this build)");
		if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("User canceled", ResultUserCanceled);
	}

	public static void consumeProduct(string sku)
	{
		if (GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent("Item not owned: " + sku);
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public string type;
	public long purchaseTime;
	public int purchaseState;
	public string purchaseToken;
	public string signature;
	public string originalJson;
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;
	public string priceCurrencyCode;
	public long priceAmountMicros;
}
