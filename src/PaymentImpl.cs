/*
 * Connects the app's server checks to the static Payment billing wrapper through one persistent
 * PaymentImpl, which receives Payment's callbacks through IPaymentCallback. initialize first asks
 * the server for the item list, then starts billing with a locale-specific key.
 * evInitializeSucceeded queries store prices, and evGetProductListSucceeded fills the price
 * tables. purchaceStart sends a start task before the store purchase. evPurchaseSucceeded sends a
 * finish task whose success consumes the product, and failures or cancels are reported with a
 * cancel task. The flow shares selectedStoreProductId, lastSucceededPurchase,
 * resumePurchaseTransactionCount and Payment.ShowBuyResultPopUpSecond.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wizard;
using Cute;
using Toolbox = Cute.Toolbox;
using LitJson;

/// <summary>
/// Payment拡張.
/// アプリ毎の任意のPayment拡張はここでまとめる
/// </summary>
public class PaymentImpl : MonoBehaviour, IPaymentCallback
{
	//プロダクトIDリスト
	public List<string> ProductIdList;
	public enum PaymentOriginalScreen{
		SHOP_PLUS,
		MYPAGE,
		NONE
	}
	public PaymentOriginalScreen PaymentFromScreen;

	/// <summary>
	/// Replaced on every evGetProductListSucceeded and searched by both getSkuInfo overloads. It
	/// stays null until the first product list arrives, so calling getSkuInfo before then throws a
	/// NullReferenceException.
	/// </summary>
	public List<PaymentSkuInfo> skuInfos;
	//支払った時点での storeproductid
	//支払いダイアログ直後のキャンセル/サーバー接続失敗で、ユーザーにプロダクトIDが見えているか確認するために利用する
	public string selectedStoreProductId;

	//完了通知の成功から最後の瞬間まで
	public PaymentPurchase lastSucceededPurchase;

	//購入履歴
	//この値が１以上の時は、ダイアログを表示しない、未課金アイテムを復帰させるために使う
	public int resumePurchaseTransactionCount;
	/// <summary>
	/// Set back to false by ConsumePurchaseSucceedediOS when it consumes a resumed purchase.
	/// </summary>
	public bool inProcessingResumePurchaseTransaction;

	//どこのリージョンか2016.09.26時点で、Androidのみ
	public string StoreProductCountryCode { get; private set; }

	//どこの通貨か2016.09.26時点で、Androidのみ
	public string StoreProductCurrencyCode { get; private set; }

	//プロダクトIDリスト名
	public Dictionary<string, string> ProductNameList;

	//表示している通貨金額リスト
	public Dictionary<string, string> FormatProductPriceList;

	//プロダクトId価格リスト
	public Dictionary<string, string> ProductPriceList;
	
	//プロダクトテキストリスト
	public Dictionary<string, string> ProductTextList;

	//プロダクト毎の制限数
	public Dictionary<string, string> ProductPurchaseLimitList;

	//プロダクト毎のCSV ID (Masterdata_Charge.csv)
	public Dictionary<string, string> ProductCsvIdList;

	// イベントハンドラ
	public event Action ProductListSucceeded;
	/// <summary>
	/// Raised by OnItemListResultCodeError, evInitializeFailed and evGetProductListFailed.
	/// </summary>
	public event Action ProductListFailed;
	/// <summary>
	/// Receives a localized message when a purchase fails, is cancelled, or is blocked by pending
	/// transactions. With no subscriber, the matching paymentUI dialog is shown instead.
	/// </summary>
	public event Action<string> FinishFailureEvent;
	/// <summary>
	/// Raised with ResultCode.Success by TryToShowBuyResultPopUp; a subscriber replaces the default
	/// PurchaseFinished dialog.
	/// </summary>
	public event Action<NetworkTask.ResultCode> purchaseFinishSuccessEvent;
	/// <summary>
	/// Raised by OnFinishFailure when the finish notification cannot reach the server.
	/// </summary>
	public event Action<NetworkTask.ResultCode> purchaseFinishHttpErrorEvent;
	/// <summary>
	/// Raised by OnFinishResultCodeError with the server's result code.
	/// </summary>
	public event Action<int> purchaseFinishResultCodeErrorEvent;
	/// <summary>
	/// Raised by TryToShowBuyResultPopUpSecond after it has shown its dialog.
	/// </summary>
	public event Action purchaseRetryResultEvent;
	/// <summary>
	/// Raised after each successful consume, by both evConsumePurchaseSucceeded and
	/// ConsumePurchaseSucceedediOS.
	/// </summary>
	public event Action ConsumePurchaseSucceeded;

	
	/// <summary>
	/// Created lazily by GetInstance; it is the same object passed as the callback to
	/// Payment.initialize.
	/// </summary>
	private static PaymentImpl instance;

	/// <summary>
	/// Built in Awake. Because AddComponent runs Awake at once, an instance returned by GetInstance
	/// already has it.
	/// </summary>
	public PaymentUI paymentUI { get; private set; }

	/// <summary>
	/// One of these two keys is picked by device locale in initialize and handed to
	/// Payment.initialize.
	/// </summary>
	public const string PRODUCT_KEY_JPN = "YOUR_GOOGLE_PLAY_LICENSE_KEY_JPN";
	public const string PRODUCT_KEY_ENG = "YOUR_GOOGLE_PLAY_LICENSE_KEY_ENG";

	/// <summary>
	/// 初期化.
	/// </summary>
	public void initialize()
	{
		// イベントハンドラ
		ProductListSucceeded = null;
		// Every subscriber is dropped, so handlers from an earlier session do not fire during this
		// one.
		ProductListFailed = null;
		FinishFailureEvent = null;	//不正チェック等で失敗してしまった、電話対応
		purchaseFinishSuccessEvent = null;
		purchaseFinishHttpErrorEvent = null;
		purchaseFinishResultCodeErrorEvent = null;
		purchaseRetryResultEvent = null;
		ConsumePurchaseSucceeded = null;

		// All lookup tables start empty on each initialize. ProductIdList is later sent to the
		// store query, and ProductNameList names the product in the result dialogs.
		ProductIdList = new List<string>();
		ProductNameList = new Dictionary<string, string> ();
		ProductPriceList = new Dictionary<string, string>();
		FormatProductPriceList = new Dictionary<string, string>();
		ProductTextList = new Dictionary<string, string>();
		ProductPurchaseLimitList = new Dictionary<string, string>();
		ProductCsvIdList = new Dictionary<string, string>();

        // Billing is only started once the server item-list request succeeds. Its failure
        // callbacks never reach Payment.initialize.
        PaymentItemListTask task = new PaymentItemListTask();

        // Connect takes the task, a success callback, a network-failure callback, a
        // result-code-error callback and a flag.
        StartCoroutine(Toolbox.NetworkManager.Connect(task, (NetworkTask.ResultCode resultCode) =>
															   											{
															   												// If the locale is neither "Eng" nor "Jpn",
															   												// Payment.initialize is not called, and no billing
															   												// callbacks follow.
															   												if(DeviceManager.GetLocale() == "Eng")
															   												{
																												Payment.initialize(GetInstance(), PRODUCT_KEY_ENG);
															   												}
															   												else if(DeviceManager.GetLocale() == "Jpn")
															   												{
															   													Payment.initialize(GetInstance(), PRODUCT_KEY_JPN);
															   												}

															   												Debug.Log("OnItemListSuccess:"+resultCode.ToString());
															   												Debug.Log(JsonMapper.ToJson(this.ProductIdList));
															   											}
                                                    		 									  , OnItemListFailure
                                                    		   									, OnItemListResultCodeError
					 														, true));
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	public void finalize()
	{
		// イベントハンドラ
		ProductListSucceeded = null;
		ProductListFailed = null;
		FinishFailureEvent = null;	//不正チェック等で失敗してしまった、電話対応
		purchaseFinishSuccessEvent = null;
		purchaseFinishHttpErrorEvent = null;
		purchaseFinishResultCodeErrorEvent = null;
		purchaseRetryResultEvent = null;
		ConsumePurchaseSucceeded = null;
		
		// Payment.finalize unbinds the billing service and unsubscribes its event handlers.
		Payment.finalize();
		
    }
	
	void Awake()
	{
		// Guarded so that a repeated Awake keeps the existing PaymentUI.
		if(this.paymentUI == null)
		{
			this.paymentUI = new PaymentUI();
		}
	}

	//----------------------------------
	//--------------timer---------------
	//----------------------------------
	private bool isCountTime;
	/// <summary>
	/// Seconds accumulated while counting. StopTimeCount does not reset it, so after 20 counted
	/// seconds, a stop and a restart, a timeout comes 10 seconds later.
	/// </summary>
	private float timer = 0.0f;
	public void StartTimeCount()
	{
		isCountTime = true;
	}
	
	public void StopTimeCount()
	{
		isCountTime = false;
	}

	private void checkTimeOut()
	{
		timer += Time.deltaTime;
		// At 30 seconds the total resets, loading stops and the timeout dialog appears. Counting
		// continues, so the dialog repeats every 30 seconds until StopTimeCount.
		if (timer >= 30.0f) {
			timer = 0.0f;
			//各Dialogに失敗したか尋ねる
            paymentUI.StopLoading();
            paymentUI.PurchaseTimeOut(string.Empty, string.Empty, DialogBase.Size.M);
		}
	}


	/// <summary>
	/// Runs every frame; time accrues only between StartTimeCount and StopTimeCount.
	/// </summary>
	void Update()
	{
		if (isCountTime) {
			checkTimeOut();
		}
	}
	

	
	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	public static PaymentImpl GetInstance()
	{
		// First use creates a hidden GameObject that survives scene loads, so every later call
		// returns that one component.
		if (instance == null)
		{
			GameObject obj = new GameObject("PaymentImpl");
            DontDestroyOnLoad(obj);
			instance = obj.AddComponent<PaymentImpl>();
		}
		return instance;
	}

    /// <summary>
    /// 支払前チェック失敗時のイベントハンドラ.
    /// </summary>
	private void OnItemListFailure(NetworkTask.ResultCode code)
	{
		// 失敗
		Debug.LogError("OnItemListFailure"+code.ToString());
		// Only logs: ProductListFailed is not raised, and billing stays uninitialized.
		Debug.LogError("プロダクトIDリストリクエストが失敗しました。やり直してください。");
	}

    /// <summary>
    /// 支払前チェックで不正な戻り値が返ったときのイベントハンドラ.
    /// </summary>
	private void OnItemListResultCodeError(int code)
	{
		// 失敗
		Debug.LogError("OnItemListResultCodeError"+code.ToString());


		if(this.ProductListFailed != null) this.ProductListFailed();
	}

    /// <summary>
    ///支払成功時のイベントハンドラ.
    /// </summary>
    private void OnFinishSuccess(NetworkTask.ResultCode code)
    {
        // Reached after the server accepts the finish notification sent by evPurchaseSucceeded.
        Debug.Log("PaymentFinishTask FinishSuccess");

        // Relies on lastSucceededPurchase set in evPurchaseSucceeded. Payment.consumePurchase
        // passes only the product id to the store and logs the order id.
        Payment.consumePurchase(lastSucceededPurchase.getProductId(), lastSucceededPurchase.getOrderId());
    }

	/// <summary>
	/// 支払成功後の完了通知がNetwork通信失敗のイベントハンドラ.
	/// </summary>
	private void OnFinishFailure(NetworkTask.ResultCode code)
	{
		Debug.LogError("OnFinishFailure:" + code.ToString());

		//このままにすると、通信失敗ごとに成功ダイアログ/失敗時のリトライ処理を行ってしまう
		Debug.Log("ShowBuyResultPopUpSecond==="+Payment.ShowBuyResultPopUpSecond);
		// Re-arms the one-shot gate so a later TryToShowBuyResultPopUpSecond shows its dialog
		// once.
		Payment.ShowBuyResultPopUpSecond = true;

		if(this.purchaseFinishHttpErrorEvent != null){
			this.purchaseFinishHttpErrorEvent(code);
		}
	}
	
	/// <summary>
    /// 支払成功後の完了通知が不正な戻り値のイベントハンドラ.
	/// </summary>
	private void OnFinishResultCodeError(int resultCode)
	{
		// 失敗
		Debug.LogError("OnFinishResultCodeError" + resultCode.ToString());
		Debug.LogError("チェック不正です。");

        // Without a subscriber the result-code error is only logged.
        if (this.purchaseFinishResultCodeErrorEvent != null)
        {
            this.purchaseFinishResultCodeErrorEvent(resultCode);
        }
    }



	




	//-------------------------------------
	//------インターフェースの実装---------
	//-------------------------------------
	//初期化処理の結果成功時、呼び出される
	public void evInitializeSucceeded () {

		// Next step after billing setup: query store details for ProductIdList, answered by
		// evGetProductListSucceeded or evGetProductListFailed.
		paymentUI.StopLoading();

		//----表示--------
		String log = "初期化に成功しました";
		
		Debug.Log ("evInitializeSucceeded -----------------------" + Environment.NewLine +
		           log + Environment.NewLine +
			       		
			"---------------------------------------"
		           );
		//----------------
		
		Payment.getProductList (ProductIdList.ToArray ());
	}

	//初期化処理の結果失敗時、呼び出される
	public void evInitializeFailed (string error)
	{	
		paymentUI.StopLoading();
		
		//----表示--------
		String log = "初期化に失敗しました" + Environment.NewLine +
						"[error code]" + Environment.NewLine +
						error;
		//----------------
		Debug.Log(log);

		// Both setup and price-query failures use this same event.
		if (ProductListFailed != null) ProductListFailed();
	}

	public void evPurchaseSucceeded (PaymentPurchase purchase)
	{	
		// Reached for a fresh purchase and for an unconsumed one found by the inventory query.
		// Payment passes only the first of those per query and sets resumePurchaseTransactionCount
		// to their total.
		paymentUI.StopLoading();

		//----表示--------
		String log = "購入しましたproductID : " + purchase.getProductId() + 
						"orderID : " +  purchase.getOrderId();
		//----------------
		Debug.Log("evPurchaseSucceeded -------------------" + log + "-------------------------------------");

        // 検証用データを用意
        this.lastSucceededPurchase = purchase;

		//「課金出来たのにダイアログの表示がおかしい」の処理用
		String productId = purchase.getProductId ();
		// Overwrites the product chosen in purchaceStart with the one actually bought, which
		// matters for resumed purchases.
		this.selectedStoreProductId = productId;

        //検証用完了通知(平文署名付き)

        PaymentFinishTask task = new PaymentFinishTask();

        // getSkuInfo yields null when the product is absent from skuInfos.
        task.SetParameter(purchase, this.getSkuInfo(purchase));

        // Success consumes the product (OnFinishSuccess); the failure paths raise events but do
        // not consume.
        StartCoroutine(Toolbox.NetworkManager.Connect(task, OnFinishSuccess
                                                          , OnFinishFailure           
                                                          , OnFinishResultCodeError
		 									  	          , true));
	}

	//課金行為に失敗した時
	public void evPurchaseFailed (string error)
	{	
		paymentUI.StopLoading();

		//----表示--------
		string message  = this.paymentUI.GetText("Shop_0072");//"支払い処理に失敗しました。";
		// Used only for the log below; the dialog path gets message.
		String log = message + Environment.NewLine +
		"[error code]" + Environment.NewLine +
		error;
		//----------------

		//Google Playストアでの課金時の中断処理を行う
		//e.g. パッケージがないなど

		PaymentCancelTask task = new PaymentCancelTask();

		// Uses the product remembered by purchaceStart or evPurchaseSucceeded, since the store
		// error carries no product id.
		task.SetParameter(this.getSkuInfo(PaymentImpl.GetInstance().selectedStoreProductId), error);

		// The failure message reaches the user only after the server records the cancel. If that
		// request fails, the two static handlers only log, and no dialog appears.
		StartCoroutine(Toolbox.NetworkManager.Connect(task, (NetworkTask.ResultCode code) =>
															   {
															   		Debug.Log("OnPurchaseFailedCancelTaskSuccess:" + code.ToString());

																   if(this.FinishFailureEvent != null)
																   {
																		this.FinishFailureEvent(message);
																   }
																   else
																   {
																	   //各Dialogに失敗したか尋ねる
																	   this.paymentUI.PurchaseFailed(String.Empty, 0, 0);
																   }
															   }
						                                     , OnPurchaseFailedCancelTaskFailure
						                                   	 , OnPurchaseFailedCancelTaskResultCodeError
				 									  		 , true));

		Debug.Log("evPurchaseFailed ------------------------" + Environment.NewLine +
		          log + Environment.NewLine +
			"-------------------------------------");
	}
	private static void OnPurchaseFailedCancelTaskFailure(NetworkTask.ResultCode code)
	{
		Debug.Log("OnPurchaseFailedCancelTaskFailure" + code.ToString());
	}
	private static void OnPurchaseFailedCancelTaskResultCodeError(int code)
	{
		Debug.LogError("OnPurchaseFailedCancelTaskResultCodeError" + code.ToString());
	}

	//課金行為をキャンセルした時
	public void evPurchaseCancelled (string error)
	{
		// Same flow as evPurchaseFailed, but with the cancel text and the PurchaseCancelled
		// dialog.
		paymentUI.StopLoading();

		//----表示--------
		string message = this.paymentUI.GetText("Shop_0073");//"支払いをキャンセルしました。";
		String log = message + Environment.NewLine +
						"[error code]" + Environment.NewLine +
						error;
		//----------------
		
		Debug.Log("evPurchaseCancelled -----------------------" + Environment.NewLine +
		          log + Environment.NewLine +
			"-------------------------------------");

		//Google Playストアでの課金時の中断処理を行う
		//e.g. 支払いをキャンセルの場合
		PaymentCancelTask task = new PaymentCancelTask();

		// Product id comes from shared state, as in evPurchaseFailed.
		task.SetParameter(this.getSkuInfo(PaymentImpl.GetInstance().selectedStoreProductId), error);

		// As with failures, the user sees the result only when the cancel task succeeds.
		StartCoroutine(Toolbox.NetworkManager.Connect(task, (NetworkTask.ResultCode code) =>
															   {
															   		Debug.Log("OnCancelSuccess" + code.ToString());

																   if(this.FinishFailureEvent != null)
																   {
																		this.FinishFailureEvent(message);
																   }
																   else
																   {
																	   //各Dialogに失敗したか尋ねる
																	   this.paymentUI.PurchaseCancelled(String.Empty, 0, 0);
																   }
															   }
														 , OnCancelFailure
														 , OnCancelResultCodeError
				 										 , true));
	}
	private static void OnCancelFailure(NetworkTask.ResultCode code)
	{
		Debug.Log("OnCancelFailure" + code.ToString());
	}
	private static void OnCancelResultCodeError(int code)
	{
		Debug.LogError("OnCancelResultCodeError" + code.ToString());
	}

	//プロダクトのリスト取得
	//結果を受け取る
	//支払いダイアログを出す前に呼び出されるイベント
	public void evGetProductListSucceeded (List<PaymentSkuInfo> infos)
	{
		paymentUI.StopLoading();

		// Kept for getSkuInfo lookups by later purchase, finish and cancel tasks.
		this.skuInfos = infos;

		//----表示--------
		String log = "アイテムリストを取得しました" + Environment.NewLine;

		// Cleared so a repeated query does not make Dictionary.Add throw on existing ids. A
		// duplicate productId within one result would still throw.
		this.ProductPriceList.Clear();
		this.FormatProductPriceList.Clear();
		
		// The country, currency and saved region are overwritten on each pass, so the last SKU's
		// values win. An empty list leaves the earlier values.
		for (int i = 0; i < infos.Count; i++) 
		{
			ProductPriceList.Add(infos[i].productId, infos[i].price);
			FormatProductPriceList.Add(infos[i].productId, infos[i].formattedPrice);

			//2016.09.26時点
			this.StoreProductCountryCode = infos[i].currencyCode;
			this.StoreProductCurrencyCode = infos[i].currencyCode;

			//Playプレファレンスに保存
			PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.REGION_CODE, this.StoreProductCountryCode);

			log = log + " " + infos[i].title + " : " + infos[i].formattedPrice + Environment.NewLine;

			Debug.Log("[SkuInfo]---------------");
			Debug.Log("  title : " + infos[i].title + Environment.NewLine +
			          "price : " + infos[i].price + Environment.NewLine +
			          "description : " + infos[i].description + Environment.NewLine +
			          "productId : " + infos[i].productId + Environment.NewLine +
			          "currencyCode : " + infos[i].currencyCode + Environment.NewLine +
			          "currencySymbol : " + infos[i].currencySymbol + Environment.NewLine +
			          "formattedPrice : " + infos[i].formattedPrice + Environment.NewLine +
			          "countryCode : " + infos[i].countryCode + Environment.NewLine +
			          "downloadContentVersion : " + infos[i].downloadContentVersion + Environment.NewLine +
			          "downloadable : " + infos[i].downloadable + Environment.NewLine +
			          "type : " + infos[i].type + Environment.NewLine +
			          "priceAmountMicros : " + infos[i].priceAmountMicros);
			Debug.Log("------------------------");
		}

		//----------------

		Debug.Log("evGetProductListSucceeded -----------------------" + Environment.NewLine +
		          log + Environment.NewLine +
			"-------------------------------------");

		// Listeners know prices are ready; the payment dialog is meant to open after this.
		if (ProductListSucceeded != null) ProductListSucceeded();
	}

	//プロダクトのリストを取得が失敗
	//結果を受け取る
	public void evGetProductListFailed (string error)
	{
		paymentUI.StopLoading();

		String log;

		log = "アイテムリスト取得に失敗しました" + Environment.NewLine +
			"[error code]" + Environment.NewLine +
			error;

		
		Debug.Log("evGetProductListFailed -----------------------" + Environment.NewLine +
		          log + Environment.NewLine +
			"-------------------------------------");

            // Raised for store-side query failures, the same as for setup failures.
            if (ProductListFailed != null) ProductListFailed();
	}

	/// <summary>
    /// プロダクトを購入したが、消費報告が行えなかった場合のイベントハンドラ.
	/// </summary>
    public void evConsumePurchaseFailed(string error)
    {
        // Only stops loading. The resume count stays unchanged and no event is raised, so
        // purchaceStart stays blocked while it is above zero.
        Debug.Log ("アンドロイドのみ evConsumePurchaseFailed()");

        paymentUI.StopLoading();
    }

	/// <summary>
	/// プロダクトを消化したイベントハンドラ.
	/// </summary>
	public void evConsumePurchaseSucceeded (PaymentPurchase purchase)
	{	
        Debug.Log("アンドロイドのみ evConsumePurchaseSucceeded()");
        // Consume success after either a fresh or a resumed purchase.
        paymentUI.StopLoading();

		//無限ループしているようなので、数で区切る処理を入れる
		if(this.resumePurchaseTransactionCount > 0)
		{
		    // Never drops below zero. With 3 unconsumed purchases, the count starts at 3, and one
		    // delivered and consumed leaves 2, still blocking purchaceStart.
		    this.resumePurchaseTransactionCount--;
		 	Debug.Log ("アンドロイドのみ ConsumePurchaseSucceede== resumePurchaseTransactionCount:" + this.resumePurchaseTransactionCount);
		}

		//----------------
		if(this.ConsumePurchaseSucceeded != null) this.ConsumePurchaseSucceeded();
	}
	
	// インターフェイスでは使わないもの
	public void ConsumePurchaseSucceedediOS()
	{
		paymentUI.StopLoading();

		// Like evConsumePurchaseSucceeded, but the lastSucceededPurchase and
		// inProcessingResumePurchaseTransaction reset happens only while the count is above zero.
		Debug.Log("ConsumePurchaseSucceeded==ios resumePurchaseTransactionCount:" + this.resumePurchaseTransactionCount);
		if(this.resumePurchaseTransactionCount > 0)
		{
			this.resumePurchaseTransactionCount--;
			
			//消費完了したら、初期化
			this.lastSucceededPurchase = null;
			this.inProcessingResumePurchaseTransaction = false;
		}
		
		//----------------
		if(this.ConsumePurchaseSucceeded != null) this.ConsumePurchaseSucceeded();
	}

	/// <summary>
	/// 購入成功時の結果ポップアップを表示する
	/// </summary>
	public void TryToShowBuyResultPopUp(int amount, int sum)
	{
		// A subscriber replaces the default dialog.
		if(this.purchaseFinishSuccessEvent != null)
		{
			Debug.Log("purchaseFinishSuccessEvent()コールバック");
			this.purchaseFinishSuccessEvent(NetworkTask.ResultCode.Success);
		}
		else
		{
			string productName = string.Empty;
			// TryGetValue sets productName to null when the id is missing, so the dialog receives
			// null rather than an empty string.
			this.ProductNameList.TryGetValue(this.selectedStoreProductId, out productName);
			this.paymentUI.PurchaseFinished(productName, amount, sum);
		}

		// Closes the gate, so TryToShowBuyResultPopUpSecond does nothing until OnFinishFailure
		// reopens it.
		Payment.ShowBuyResultPopUpSecond = false;
	}

	/// <summary>
	/// 2回目に購入に成功した時の結果ポップアップを表示する
	/// </summary>
	public void TryToShowBuyResultPopUpSecond()
	{
		Debug.Log("ShowBuyResultPopUpSecond===TryToShowBuyResultPopUpSecond()===" + Payment.ShowBuyResultPopUpSecond);
		// One-shot gate: after OnFinishFailure sets it true, the first call clears it and shows
		// the dialog, and any further call returns early.
		if(Payment.ShowBuyResultPopUpSecond)
		{
			Payment.ShowBuyResultPopUpSecond = false;
		}
		else
		{
			return;
		}

		string productName = string.Empty;
		this.ProductNameList.TryGetValue(this.selectedStoreProductId, out productName);
		this.paymentUI.PurchaseFinished(productName, 0, 0);

		if(this.purchaseRetryResultEvent != null)
		{
			Debug.Log("purchaseRetryResultEvent");
			this.purchaseRetryResultEvent();
		}
	}

	/// <summary>
	/// 支払いダイアログの「はい」ボタンを押されたときに呼び出されます
	/// 課金処理を開始する
	/// </summary>
	public void purchaceStart(string storeProductId)
	{
		// No new purchase starts while unconsumed purchases are pending; the user gets the failure
		// message or dialog instead.
		if(this.resumePurchaseTransactionCount > 0)
		{
			if(this.FinishFailureEvent != null)
			{
				//課金しきれなかった項目があるよ（前回服とか）ダイアログで対応してね
				string message = this.paymentUI.GetText ("Shop_0072");//"支払い処理に失敗しました。";

				// string.Format inserts the pending count only if the localized text has a
				// placeholder; otherwise the extra argument is ignored.
				FinishFailureEvent(string.Format(message, resumePurchaseTransactionCount));
			}
			else
			{
			  //各Dialogに失敗したか尋ねる
			  this.paymentUI.PurchaseFailed(String.Empty, 0, 0);
			}

			return ;
		}

		Debug.Log ("PaymentImpl====purchaceStart()");

		PaymentStartTask task = new PaymentStartTask();

		// Registers the chosen SKU with the server before the store dialog opens.
		task.SetParameter(this.getSkuInfo(storeProductId));

		// The store purchase opens only on server success. Both failure callbacks are empty, so a
		// failed start shows nothing.
		StartCoroutine(Toolbox.NetworkManager.Connect(task, (NetworkTask.ResultCode code) =>
															   {
															   		Payment.purchaseProduct(storeProductId);
															   }
														 , (NetworkTask.ResultCode code) =>
															   {
															   }
														 , (int code) =>
															   {
															   }
				 										 , true));


		Debug.Log ("PaymentImpl====purchaceStart()===End");
		// Remembered for the failure and cancel tasks and for naming the product in the result
		// dialogs.
		this.selectedStoreProductId = storeProductId;
	}

	/// <summary>
	/// 購入情報に対応するSku情報を返す
	/// </summary>
	public PaymentSkuInfo getSkuInfo(PaymentPurchase purchase)
	{
		// Matches on product id; Find returns null when no SKU matches.
		return this.skuInfos.Find(x => x.productId == purchase.getProductId());
	}

	/// <summary>
	/// プロダクトIDに対応するSku情報を返す
	/// </summary>
	public PaymentSkuInfo getSkuInfo(string productId)
	{
		// Same lookup by raw store product id.
		return this.skuInfos.Find(x => x.productId == productId);
	}

}
