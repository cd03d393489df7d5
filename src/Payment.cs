using System;
using System.Collections.Generic;
using UnityEngine;

public static class Payment
{	
	private static IPaymentCallback evCallback;
	private static Boolean initialized = false;
    public static bool ShowBuyResultPopUpSecond = true;
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="callback">Callback.</param>
	/// <param name="productKey">Product key.</param>
	public static void initialize(IPaymentCallback callback, String productKey) 
	{
		Debug.Log ("Payment.initialize");

        PaymentImpl.GetInstance().paymentUI.StartLoading(false);
		
		evCallback = callback;
		
		if(initialized == false) {
			
			// Listen to all events for illustration purposes
			GoogleIABManager.billingSupportedEvent += _billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += _billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += _queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += _queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += _purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += _purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += _purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += _consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += _consumePurchaseFailedEvent;
		}	
		
		// initialize
		GoogleIAB.init(productKey);
		initialized = true;
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public static void finalize() {
		
		Debug.Log ("Payment.finalize");
		
		GoogleIAB.unbindService ();
		
		if (initialized == true) {
				
			// Remove all event handlers
			GoogleIABManager.billingSupportedEvent -= _billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= _billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= _queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= _queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= _purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= _purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= _purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent -= _consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= _consumePurchaseFailedEvent;

			initialized = false;
		}
	}

	/// <summary>
	/// 購入処理.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public static void purchaseProduct(String productId) {

	    PaymentImpl.GetInstance().paymentUI.StartLoading(true);
		
		Debug.Log ("Payment.purchaseProduct( " + productId + " )");
		
		GoogleIAB.purchaseProduct (productId);
	}

	/// <summary>
	/// プロダクトリスト取得処理.
	/// </summary>
	/// <param name="productIds">Product identifiers.</param>
	public static void getProductList(String[] productIds) {

        PaymentImpl.GetInstance().paymentUI.StartLoading(false);
		
		String log = "Payment.getProductList >> " + Environment.NewLine;
		
		for (int i = 0; i < productIds.Length; i++) 
		{
			log = log + "  [ " + productIds[i] + " ]" + Environment.NewLine;
		}
		Debug.Log (log);
		
		GoogleIAB.queryInventory (productIds);
	}

	/// <summary>
    /// 購入アイテムを消費する.
	/// </summary>
    public static void consumePurchase(String productId, String orderId)
    { 
		Debug.Log ("==Payment.consumePurchase( " + productId + ", " + orderId + " )");

        PaymentImpl.GetInstance().paymentUI.StartLoading(true);
        
		GoogleIAB.consumeProduct (productId);
    }
	
	
	// Raised when the setup for in-app billing completes
	// 初期化成功
	private static void _billingSupportedEvent() {
		Debug.Log ("payment===response===billingSupportedEvent");
		
		evCallback.evInitializeSucceeded ();
		
	}
	
	// Raised when some in-app billing error occurs during the setup.
	// Most often this is because Google Play is unavailable (may happen when you use an emulator
	// as emulators do not support the in-app billing) but it's also possible the device is misconfigured
	// or it has invalid settings.
	// 初期化失敗
	private static void _billingNotSupportedEvent(string error) {
		Debug.Log ("payment===response===billingNotSupportedEvent: " + error);
		
		evCallback.evInitializeFailed (error);
	}

    // Raised when the inventory query request has successfully completed
	// プロダクトリスト検索成功
    private static void _queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) 
    {
        Debug.Log (string.Format ("未購入===response===queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

		List<PaymentSkuInfo> infos = PaymentSkuInfo.fromGoogleSkuInfoList (skus);

		evCallback.evGetProductListSucceeded (infos);

		// --- 課金しきれてないものの課金履歴を取ってくる ---
        int purchaseCount = purchases.Count;
        PaymentImpl.GetInstance().resumePurchaseTransactionCount = purchaseCount;
		for (int i = 0; i < purchaseCount; i++) 
		{
			Debug.Log ("[GooglePurchase]" + Environment.NewLine +
			           "packageName : " + purchases[i].packageName + Environment.NewLine +
			           "orderId : " + purchases[i].orderId + Environment.NewLine +
			           "productId : " + purchases[i].productId + Environment.NewLine +
			           "developerPayload : " + purchases[i].developerPayload + Environment.NewLine +
			           "type : " + purchases[i].type + Environment.NewLine +
			           "purchaseTime : " + purchases[i].purchaseTime + Environment.NewLine +
			           "purchaseState : " + purchases[i].purchaseState + Environment.NewLine +
			           "purchaseToken : " + purchases[i].purchaseToken + Environment.NewLine +
			           "signature : " + purchases[i].signature + Environment.NewLine +
			           "originalJson : " + purchases[i].originalJson + Environment.NewLine
			           );
            evCallback.evPurchaseSucceeded(new PaymentPurchase(purchases[i]));

			//一個のアイテムにつき一回で終わらせる。
            break;
		}
    }
	
	// Raised when the inventory query request has failed to execute successfully
	// プロダクト検索失敗
	private static void _queryInventoryFailedEvent(string error) {
		Debug.Log ("payment===response===queryInventoryFailedEvent: " + error);
		
		evCallback.evGetProductListFailed (error);
	}

	// Raised when the purchase is complete and is awaiting verification.
	// If your game has a backend server, you can send this receipt data to it
	// and verify the signature using your server.
	private static void _purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
		Debug.Log ("payment===response===purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	// Raised when a purchase has succeeded
	// 購入成功
	private static void _purchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log ("payment===response===purchaseSucceededEvent: " + purchase);
		
		Debug.Log ("[GooglePurchase]" + Environment.NewLine +
		           " packageName : " + purchase.packageName + Environment.NewLine +
		           " orderId : " + purchase.orderId + Environment.NewLine +
		           " productId : " + purchase.productId + Environment.NewLine +
		           " developerPayload : " + purchase.developerPayload + Environment.NewLine +
		           " type : " + purchase.type + Environment.NewLine +
		           " purchaseTime : " + purchase.purchaseTime + Environment.NewLine +
		           " purchaseState : " + purchase.purchaseState + Environment.NewLine +
		           " purthaceToken : " + purchase.purchaseToken + Environment.NewLine +
		           "signature : " + purchase.signature + Environment.NewLine +
		           " originalJson : " + purchase.originalJson
		           );
		
        evCallback.evPurchaseSucceeded(new PaymentPurchase(purchase));
	}

	// Raised when a purchase fails
	// 購入失敗
	private static void _purchaseFailedEvent(string error, int response) {
		Debug.Log ("payment===response===purchaseFailedEvent: " + error + ", response: " + response);
		
		evCallback.evPurchaseFailed (error);
	}

	// Raised when a request to consume a product has succeeded
	// プロダクト消費成功
	private static void _consumePurchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log ("payment===response===consumePurchaseSucceededEvent: " + purchase);
		
		evCallback.evConsumePurchaseSucceeded (new PaymentPurchase (purchase));
	}
	
	// Raised when a request to consume a product has failed
	// プロダクト消費失敗
	private static void _consumePurchaseFailedEvent(string error) {
		Debug.Log ("payment===response===consumePurchaseFailedEvent: " + error);
		
		evCallback.evConsumePurchaseFailed (error);
	}

}
