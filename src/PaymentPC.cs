/*
 * Drives the desktop purchase flow from one persistent object. GetInstance creates the object on
 * first use and keeps it across scene loads. initialize then clears all event subscribers, creates
 * empty product tables and requests the product list, whose task fills those tables and raises
 * ProductListSucceeded. purchaceFinish sends the completion request and reports the result through
 * PaymentUI. While counting is on, a 30 second timer driven from Update shows a timeout dialog.
 * Subscribers must attach after initialize, because initialize and finalize both drop every
 * handler.
 */
using UnityEngine;
using Wizard;
using LitJson;
using System.Collections.Generic;
using Cute;
using System;

public class PaymentPC : MonoBehaviour
{
    /// <summary>
    /// アイテムリストリクエスト成功時にダイアログ表示
    /// </summary>
    public event Action         ProductListSucceeded        = null;

    public event Action         ProductListFailed           = null;

    public event Action<string> FinishFailureEvent          = null;

    /// <summary>
    /// 消費型バリデーション正常時
    /// </summary>
    public event System.Action<Cute.NetworkTask.ResultCode> purchaseFinishSuccessEvent          = null;

    /// <summary>
    /// 消費型バリデーションに失敗した場合
    /// </summary>
    public event System.Action<Cute.NetworkTask.ResultCode> purchaseFinishHttpErrorEvent        = null;

    public event Action<int>    purchaseFinishResultCodeErrorEvent    = null;

    /// <summary>
    /// リトライ結果通知イベント
    /// </summary>
    public event Action         purchaseRetryResultEvent   = null;

    public event Action         ConsumePurchaseSucceeded   = null;

    /// <summary>
    /// The product tables stay null until initialize runs; the item list task fills them, most
    /// keyed by store product id.
    /// </summary>
    public List<string>         ProductIdList = null;

    public Dictionary<string, string>   ProductPriceList              = null;

    public Dictionary<string, string>   FormatProductPriceList        = null;

    public Dictionary<string, string>   ProductNameList               = null;
    public Dictionary<string, string>   ProductTextList               = null;

    /// <summary>
    /// Keyed by csv id rather than store id; ProductCsvIdList links the two.
    /// </summary>
    public Dictionary<string, string>   ProductPurchaseLimitList      = null;
    public Dictionary<string,string>    ProductPurchaseNumberList     = null;

    public Dictionary<string, string>   ProductCsvIdList              = null;
    
    public string                       selectedStoreProductId        = null;
    
    private static PaymentPC            instance;

    public PaymentUI paymentUI { get; private set; }

    /// <summary>The desktop players buy through this class, the phones through PaymentImpl.</summary>
    public static bool IsPlatform
    {
        get { return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer; }
    }

    
    void Awake()
    {
        // AddComponent in GetInstance runs Awake at once on the new active object, so paymentUI is
        // ready as soon as GetInstance returns.
        if (paymentUI == null)
        {
            paymentUI = new PaymentUI();
        }
    }
    
    void Update()
    {
        if (isCountTime)
        {
            checkTimeOut();
        }
    }

    /// <summary>
    /// Lazily creates the single instance on a new GameObject marked DontDestroyOnLoad, so later
    /// calls in any scene get the same component.
    /// </summary>
    public static PaymentPC GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("PaymentPC");
            DontDestroyOnLoad(obj);
            instance = obj.AddComponent<PaymentPC>();
        }
        return instance;
    }


    private void OnItemListFailure(Cute.NetworkTask.ResultCode code)
    {
        Debug.LogError("OnItemListFailure" + code.ToString());
        Debug.LogError("プロダクトIDリストリクエストが失敗しました。やり直してください。");
    }

    /// <summary>
    /// A non-1 result code on the product list raises ProductListFailed, while an HTTP failure only
    /// logs in OnItemListFailure.
    /// </summary>
    private void OnItemListResultCodeError(int code)
    {
        Debug.LogError("OnItemListResultCodeError" + code.ToString());
        if (ProductListFailed != null)
        {
            ProductListFailed();
        }
    }

    private void OnFinishResultCodeError(int resultCode)
    {
        Debug.LogError("OnFinishResultCodeError" + resultCode.ToString());
        Debug.LogError("チェック不正です。");
        
        if (purchaseFinishResultCodeErrorEvent != null)
        {
            purchaseFinishResultCodeErrorEvent(resultCode);
        }
    }
    
    #region 決済リクエスト発行


    /// <summary>
    /// 決済開始リクエスト
    /// </summary>
    /// <param name='ProductId'>プロダクトID</param>
    public void purchaceStart(string ProductId)
    {
        // Builds the start parameters through the start task, sends it (its answer goes to the store
        // platform) and remembers the chosen store product id in selectedStoreProductId.
        PaymentPCStartTask task = new PaymentPCStartTask();
        task.SetParameter(ProductId);
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task));
        selectedStoreProductId = ProductId;
    }

    /// <summary>
    /// 決済完了リクエスト
    /// </summary>
    public void purchaceFinish(string ProductId)
    {
        PaymentPCFinishTask task = new PaymentPCFinishTask();

        task.SetParameter(ProductId, string.Empty, string.Empty);
        // The task's own timeout popup is skipped; HTTP failures go to paymentUI.PurchaseFailed
        // instead.
        task.SkipCuteTimeOutPopup();

        StartCoroutine(
            Cute.Toolbox.NetworkManager.Connect(
                task,
                callbackOnSuccess: (code) => // 通信に成功した場合
                {
                    string productName = string.Empty;
                    // TryGetValue sets productName to null when the id is not in the list, so
                    // PurchaseFinished can receive null rather than the empty string.
                    ProductNameList.TryGetValue(ProductId, out productName);

                    paymentUI.PurchaseFinished(productName,0,0);
                    if (ConsumePurchaseSucceeded != null)
                    {
                        ConsumePurchaseSucceeded();
                    }
                },
                callbackOnFailure: (code) => paymentUI.PurchaseFailed()
            )
        );
    }

    #endregion 決済リクエスト発行


    #region 初期化/終了

    public void initialize()
    {
        // イベントハンドラの初期化
        ProductListSucceeded                = null;
        ProductListFailed                   = null;
        FinishFailureEvent                  = null;
        purchaseFinishSuccessEvent          = null;
        purchaseFinishHttpErrorEvent        = null;
        purchaseFinishResultCodeErrorEvent  = null;
        purchaseRetryResultEvent            = null;
        ConsumePurchaseSucceeded            = null;

        // データの初期化
        ProductIdList                   = new List<string>();
        ProductNameList                 = new Dictionary<string, string>();
        ProductPriceList                = new Dictionary<string, string>();
        FormatProductPriceList          = new Dictionary<string, string>();
        ProductTextList                 = new Dictionary<string, string>();
        ProductPurchaseLimitList        = new Dictionary<string, string>();
        ProductPurchaseNumberList       = new Dictionary<string, string>();
        ProductCsvIdList                = new Dictionary<string, string>();

        // The tables are recreated before the request, so the task's Parse, which clears and fills
        // them, never meets null.
        PaymentPCItemListTask task = new PaymentPCItemListTask();

        StartCoroutine(
            Cute.Toolbox.NetworkManager.Connect(
                task,
                callbackOnSuccess: (resultCode) => // 通信に成功した場合
                {
                    if (ProductListSucceeded != null)
                    {
                        ProductListSucceeded();
                    }
                },
                callbackOnFailure: OnItemListFailure,
                callbackOnResultCodeError: OnItemListResultCodeError
            )
        );
    }

    /// <summary>
    /// プラットフォームの終了処理
    /// </summary>
    public void finalize()
    {
        ProductListSucceeded                = null;
        ProductListFailed                   = null;
        FinishFailureEvent                  = null;
        purchaseFinishSuccessEvent          = null;
        purchaseFinishHttpErrorEvent        = null;
        purchaseFinishResultCodeErrorEvent  = null;
        purchaseRetryResultEvent            = null;
        ConsumePurchaseSucceeded            = null;


        // Payment.finalize runs after the handlers are cleared; the product tables are left as
        // they are.
        Payment.finalize();
    }

    #endregion 初期化/終了


    #region "時間タイマ"
    private bool isCountTime = false;

    /// <summary>
    /// Seconds counted since the last timeout. StopTimeCount does not reset it, so elapsed time
    /// carries over into the next StartTimeCount.
    /// </summary>
    private float timer      = 0;
    /// <summary>
    /// タイマスタート
    /// </summary>
    public void StartTimeCount()
    {
        isCountTime = true;

    }

    /// <summary>
    /// タイマストップ
    /// </summary>
    public void StopTimeCount()
    {
        isCountTime = false; 
    }

    /// <summary>
    /// 時間チェック
    /// </summary>
    private void checkTimeOut()
    {
        // Accumulates frame time while counting; e.g. at 60 frames per second about 1800 frames
        // reach 30 seconds. Only the timer resets, not isCountTime, so while counting stays on,
        // another timeout dialog follows every 30 seconds.
        timer += Time.deltaTime;
        if (timer >= 30f)
        {
            timer = 0;
            paymentUI.StopLoading();
            paymentUI.PurchaseTimeOut(string.Empty, string.Empty, DialogBase.Size.M);
        }
    }
    #endregion
}
