/*
 * Shop page that lists card sleeve series in a drumroll and the chosen series' products in a
 * wrapped scroll list. Opening requests sleeve purchase info, loads every series logo, builds the
 * drumroll and selects the default series; selecting a series loads its sleeve textures and
 * refreshes the list, whose rows _OnInitializeItem fills. Sleeve textures of up to four series
 * stay in a cache held as two parallel lists, and when it is full the least referenced series is
 * unloaded. A purchase passes through a means dialog, a confirmation dialog and a server request,
 * after which the info is fetched again and the same series reselected; closing unloads cached
 * sleeves and logos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;

public class CardSleevePurchasePage : UIBase
{
	private const int MAX_SERIES_CACHE_NUM = 4;

	[SerializeField] UITexture BGTexture;
	[SerializeField] UITexture TitleLogoTexture;
	
	[SerializeField] UIScrollView SleeveScrollView;
	[SerializeField] UIWrapContent _wrapContent;
	
	[SerializeField] GameObject SleeveContainer;
	[SerializeField] GameObject SleevePlateTemplate;
    [SerializeField] GameObject SleevePurchaseDialog;
    [SerializeField] Wizard.PurchaseConfirm _PrefabDialogPurchaseConfirm;
    [SerializeField] Wizard.CardSleeveDetailWindow _PrefabDialogSleeveDetail;
	[SerializeField] DrumrollScrollManager m_drumrollManager;
	
	readonly int DEFAULT_INDEX = 0;
		
	Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveSeriesPurchaseInfo   _selectSeriesInfo;
	/// <summary>
	/// Parallel to _cacheRefCountList: the same position in both lists describes one cached series,
	/// so every add or remove must touch both.
	/// </summary>
	List<int>	_cacheSeriesIndexList;

	List<int>	_cacheRefCountList;

    /// <summary>
    /// One logo per entry of seriesList in the same order, so a drumroll index is also a seriesList
    /// index.
    /// </summary>
    List<Texture> _seriesImageList = new List<Texture>();

    /// <summary>
    /// Set when a buy request is sent and read then cleared by onSuccessPurchase to name the bought
    /// product in the success popup.
    /// </summary>
    string _purchaseProductName;
	/// <summary>
	/// Logo asset paths loaded by loadSeriesImages; created in onOpen and released and nulled in
	/// onClose.
	/// </summary>
	List<string>	_loadedResourceList;
	/// <summary>
	/// The cache lists are created only when null, so they survive the page being closed and opened
	/// again; maxIndex of the wrap content is set per series in ResetSleeveScroll, and the template
	/// is hidden so only wrap content rows show.
	/// </summary>
	public override void onFirstStart()
	{
		if(_cacheSeriesIndexList == null)
		{
			_cacheSeriesIndexList = new List<int>(MAX_SERIES_CACHE_NUM);
		}
		if(_cacheRefCountList == null)
		{
			_cacheRefCountList= new List<int>(MAX_SERIES_CACHE_NUM);
		}

		_wrapContent.onInitializeItem = _OnInitializeItem;
		_wrapContent.minIndex = 0;
		
		IsShowFooterMenu = true;


		BGTexture.gameObject.layer = LayerMask.NameToLayer("FrontUI");



		
		base.onFirstStart();
		
		var sysText = Wizard.Data.SystemText;
		

		var changeParam = new UIManager.ChangeViewSceneParam();
		
		changeParam.MyPageMenuIndex = 5;
		changeParam.IsCutCardMotion = true; // ガチャ引けたと言うSEを止めるため
		
		GameObject topbar = UIManager.GetInstance().creatTopBar(gameObject, sysText.Get("Shop_0002"), UIManager.ViewScene.MyPage, true, changeParam);
		
		topbar.layer = LayerMask.NameToLayer("MyPage");
		
		SleevePlateTemplate.SetActive(false);
	}
	
	
	/// <summary>
	/// The default HTTP error and timeout popups are skipped, so failures reach
	/// OnRequestFailedBackScene, which shows its own dialog; the success callback differs between
	/// the first load and the refresh after a purchase.
	/// </summary>
	private void StartGetSleeveInfo(Action<Cute.NetworkTask.ResultCode> callbackOnSuccess)
	{
		var task = new Wizard.SleevePurchaseInfoTask();
		
		task.SetParameter();
		task.SkipCuteHttpStatusErrorPopup();
		task.SkipCuteTimeOutPopup();

		
		StartCoroutine(
			Cute.Toolbox.NetworkManager.Connect(
			task,
			callbackOnSuccess, 
			OnRequestFailedBackScene, 
			Wizard.BaseTask.OnFailedErrorCode));

	}
	
	void OnSleeveInfoRequestFinished(Cute.NetworkTask.ResultCode error)
	{
		// Logos must exist before the drumroll is built; with no series the view is marked ready
		// without any list, otherwise index 0 is selected before the view is marked ready.
		StartCoroutine(loadSeriesImages(()=>
		{
			if(_seriesImageList.Count <= 0)
			{
				Cute.Toolbox.DebugManager.LogError("表示可能なスリーブシリーズがありません");
				UIManager.GetInstance().OnReadyViewScene(true);
				return;
			}

			StartCoroutine(
				m_drumrollManager.CreateDrumrollScroll_Coroutine(
				_seriesImageList, DEFAULT_INDEX, onSelectSeries,
				()=>{
					onSelectSeries (DEFAULT_INDEX);
					UIManager.GetInstance().OnReadyViewScene(true);
				} ));
		
		}));

	}

    /// <summary>
    /// Builds one logo path per series, loads them as a group, records them for release in onClose,
    /// then fetches each texture in seriesList order so _seriesImageList lines up with series
    /// indexes. The list is cleared first because this runs again whenever the page opens.
    /// </summary>
    IEnumerator loadSeriesImages(Action callBack = null)
    {
		List<string> assetList = new List<string>();
		
        var seriesList = Wizard.Data.SleevePurchaseInfo.seriesList;
        var seriesMasterDic = Wizard.Data.Master.SleeveSeriesIdDic;
		for(int i = 0; i < seriesList.Count; i++)
		{
			assetList.Add( Cute.Toolbox.ResourcesManager.GetAssetTypePath(
				seriesMasterDic[ seriesList[i].series_id].logoImageName,
                Cute.ResourcesManager.AssetLoadPathType.ShopSleeve, false) );
		}

        yield return StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(assetList,null,true));


		_loadedResourceList.AddRange(assetList);
		
		_seriesImageList.Clear();
        for(int i = 0; i < seriesList.Count; i++)
        {
            var itemImage = Cute.Toolbox.ResourcesManager.LoadObject(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                    seriesMasterDic[seriesList[i].series_id].logoImageName,
                    Cute.ResourcesManager.AssetLoadPathType.ShopSleeve, true)
            ) as Texture;

            _seriesImageList.Add(itemImage);
        }

		callBack.Call();
    }


	/// <summary>
	/// The dialog's only button sends BackToMyPage to this object, and the view is marked ready
	/// with false.
	/// </summary>
	private void OnRequestFailedBackScene(Cute.NetworkTask.ResultCode error)
	{
		Cute.Toolbox.DebugManager.Log("GachaTopTask Failed");

		var sysText = Wizard.Data.SystemText;
		
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetTitleLabel(error.ToString());
		dialog.SetText(sysText.Get("Shop_0011"));
		
		dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
		dialog.SetButtonText(sysText.Get("System_0010"));
		dialog.SetFadeButtonEnabled(false);
		dialog.SetReturnMsg(gameObject, "BackToMyPage");
		dialog.SetPanelDepth(1000);
		dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;

		UIManager.GetInstance().OnReadyViewScene(false);	
	}

	void BackToMyPage()
	{
		
		var chageViewSceneParam = new UIManager.ChangeViewSceneParam();
		
		chageViewSceneParam.NotWait();
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, chageViewSceneParam);
	}
	
	protected override void onOpen()
	{
		base.onOpen();
		
		// Must exist before the request finishes, because loadSeriesImages appends to it.
		_loadedResourceList = new List<string>();
		StartGetSleeveInfo(OnSleeveInfoRequestFinished);

	}

	/// <summary>
	/// Cached sleeves are released first, then logos; nulling the list keeps a second close from
	/// releasing the logos again.
	/// </summary>
	protected override void onClose()
	{
		AllDeleteCacheSeries();

		if(_loadedResourceList != null)
		{
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_loadedResourceList);
			_loadedResourceList = null;
		}

        base.onClose();
	}
	
	public override void assetBundleEnd()
	{
		// UIManagerのロード終了に合わせた処理↑
		
		StartCoroutine(WaitForSetup());
		
		// UIManagerのロード終了に合わせた処理↓
		
		base.assetBundleEnd();
	}
	
	/// <summary>
	/// Yields each frame until the global load flag is set; nothing runs after the loop.
	/// </summary>
	private IEnumerator WaitForSetup()
	{
		while(Global.IS_LOAD_ALLDONE==false)
		{
			yield return null;
		}
	}

	/// <summary>
	/// A cache hit only bumps the reference count and refreshes the list at once. A miss evicts if
	/// the cache is full, loads every sleeve texture of the series asynchronously and adds the
	/// cache entry only after loading, so the list refresh waits for the textures
	/// CardSleevePlate.SetData reads.
	/// </summary>
	void onSelectSeries(int seriesIndex)
	{
		_selectSeriesInfo = Wizard.Data.SleevePurchaseInfo.seriesList[seriesIndex];
		TitleLogoTexture.mainTexture = _seriesImageList[seriesIndex];

		//まずキャッシュで同じスリーブがないか確認
		int cacheIndex = _cacheSeriesIndexList.IndexOf(seriesIndex);
		if(cacheIndex != -1)
		{
			_cacheRefCountList[cacheIndex]++;
			ResetSleeveScroll(_selectSeriesInfo.productList.Count);
			return;
		}

		//なければスリーブをキャッシュする時に容量を超えていたら参照回数が最も少ないシリーズをキャッシュから削除する
		if(_cacheSeriesIndexList.Count >= MAX_SERIES_CACHE_NUM)
		{
			// The first smallest count wins because the comparison is strict: counts [3, 1, 2, 1]
			// evict position 1, not position 3.
			int minCount = _cacheRefCountList[0];
			int minIndex = 0;
			for(int i = 1; i < _cacheRefCountList.Count; i++)
			{
				if(minCount > _cacheRefCountList[i])
				{
					minCount = _cacheRefCountList[i];
					minIndex = i;
				}
			}
		
			DeleteCacheSeriesByCashIndex(minIndex);
		}

		List<int> listSleeveIDs = new List<int>();
		// Sleeve IDs of all products in the series are gathered into one list so they load as one
		// group.
		_selectSeriesInfo.productList.ForEach( (Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo s) => {listSleeveIDs.AddRange(s.sleeveIdList);});
		
		//カードスリーブの読み込み
		StartCoroutine(loadSleeves(listSleeveIDs, delegate(){		
			ResetSleeveScroll(_selectSeriesInfo.productList.Count);
			_cacheSeriesIndexList.Add(seriesIndex);
			_cacheRefCountList.Add(1);		
		}));
	}



	/// <summary>
	/// Rebuilds the same texture paths loadSleeves loaded for the series at that cache position,
	/// releases them as a group and then drops the entry from both parallel lists.
	/// </summary>
	void DeleteCacheSeriesByCashIndex(int cacheIndex)
	{

		int seriesIndex = _cacheSeriesIndexList[cacheIndex];
		
		List<string> listResource = new List<string>();

		Wizard.Data.SleevePurchaseInfo.seriesList[seriesIndex].productList.ForEach(
			(s)=>{
			for(int sleeveIndex = 0; sleeveIndex < s.sleeveIdList.Count; sleeveIndex++)
				{
					listResource.Add(
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(
							Wizard.Data.Master.SleeveIdDic[s.sleeveIdList[sleeveIndex]].sleeve_path,
							Cute.ResourcesManager.AssetLoadPathType.SleeveTexture,false));
				}
				
			});

		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(listResource);

		_cacheSeriesIndexList.RemoveAt(cacheIndex);
		_cacheRefCountList.RemoveAt(cacheIndex);
	}

	/// <summary>
	/// Releases every cached series in a single group call and empties both lists, leaving the
	/// cache ready for the next open.
	/// </summary>
	void AllDeleteCacheSeries()
	{
		
		List<string> listResource = new List<string>();

		for(int i = 0; i < _cacheSeriesIndexList.Count; i++)
		{ 

			Wizard.Data.SleevePurchaseInfo.seriesList[_cacheSeriesIndexList[i]].productList.ForEach(
				(s)=>{
					for(int sleeveIndex = 0; sleeveIndex < s.sleeveIdList.Count; sleeveIndex++)
					{
						listResource.Add(
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								Wizard.Data.Master.SleeveIdDic[s.sleeveIdList[sleeveIndex]].sleeve_path,
								Cute.ResourcesManager.AssetLoadPathType.SleeveTexture,false));
					}
				});
		}
		
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(listResource);

		_cacheSeriesIndexList.Clear();
		_cacheRefCountList.Clear();
	}
	
	/// <summary>
	/// A centered loading indicator stays up while the group loads, and the callback runs only
	/// after it is closed.
	/// </summary>
	private IEnumerator loadSleeves(List<int> listSleeveIDs, Action callBack = null)
	{
		UIManager.GetInstance().createInSceneCenterLoading();
		
		
		List<string> listResource = new List<string>();


		for(int i = 0; i < listSleeveIDs.Count; i++)
		{			
			listResource.Add( Cute.Toolbox.ResourcesManager.GetAssetTypePath(Wizard.Data.Master.SleeveIdDic[listSleeveIDs[i]].sleeve_path, Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, false) );
		}
		
		yield return  StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(listResource,null,true));
		
		UIManager.GetInstance().closeInSceneCenterLoading(true);
		
		

		callBack.Call();
	}

	void ResetSleeveScroll(int productCount)
	{
		// The wrap content's last valid index is the product count minus one: three products give
		// indexes 0 to 2.
		_wrapContent.maxIndex = productCount - 1;
		_wrapContent.SortBasedOnScrollMovement();
		SleeveScrollView.ResetPosition();
		_wrapContent.WrapContent();
	}


	/// <summary>
	/// The wrap content can ask for more rows than there are products, so out of range indexes hide
	/// the row. The buy EventDelegate names onPushBuyButton and sets its first parameter to this
	/// plate, so the handler receives the row that was tapped.
	/// </summary>
	void _OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
	{
		if(_selectSeriesInfo == null) return;


		if (realIndex >= _selectSeriesInfo.productList.Count || realIndex < 0)
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive(true);
		var plate = go.GetComponent<CardSleevePlate>();

		EventDelegate callback = new EventDelegate(this,"onPushBuyButton");
		callback.parameters[0].value = plate;

		plate.SetData(_selectSeriesInfo.productList[realIndex], callback, () => {_onTapSleeveImage(plate);});
	}

	/// <summary>
	/// Shows a close-only dialog with a detail window for the tapped plate's product.
	/// </summary>
	void _onTapSleeveImage(CardSleevePlate sleevePlate)
	{
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetSize(DialogBase.Size.M);
		
		dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuySleeve_003_Title"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
		
		Wizard.CardSleeveDetailWindow detailDialog = Instantiate(_PrefabDialogSleeveDetail).GetComponent<Wizard.CardSleeveDetailWindow>();
		
		dialog.SetObj(detailDialog.gameObject);
		
		detailDialog.SetData(sleevePlate.ProductInfo);



	}


    void onPushBuyButton(CardSleevePlate sleevePlate)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        createSleeveSelectBuyMeansDialog(sleevePlate.ProductInfo);    
    }
    
    //購入方法推移
    private void createSleeveSelectBuyMeansDialog(Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo productInfo)
	{
        if(productInfo.is_purchased)
        {
            Cute.Toolbox.DebugManager.LogError("既に所有しているスリーブが選択されました");
        }

        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetSize(DialogBase.Size.M);

        dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuySleeve_001_Title"));
        dialog.SetReturnMsg( null, string.Empty , string.Empty);
        
        //無料商品の場合
        if(productInfo.is_free)
        {
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            dialog.SetButtonText(Wizard.Data.SystemText.Get("Shop_0082"));

            dialog.onPushButton1 = delegate()
            {
                _purchaseProductName = productInfo.name;
                UIManager.GetInstance().createInSceneCenterLoading();
                TaskManager.GetInstance().SleeveBuy( gameObject, "onSuccessPurchase", _selectSeriesInfo.series_id, productInfo.product_id , SalesType.free);
                
            };
        }
        else
        {
            dialog.SetButtonLayout(DialogBase.ButtonLayout.NONE);//選ぶ必要がなくボタンとしては表示させないように
        }
        
        
        Wizard.CardSleeveSelectBuyMeansDialog detailDialog = GameObject.Instantiate(SleevePurchaseDialog).GetComponent<Wizard.CardSleeveSelectBuyMeansDialog>();
        
        dialog.SetObj(detailDialog.gameObject);

		//購入方法サブメニューにて購入方法が選択されたら購入確認に遷移するようにコールバックを渡す
		detailDialog.Init(
			productInfo,
			dialog,
			(Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo info, SalesType costType)=>
		{
				createPurchaseConfirmDialog(info, costType);
		});
	}


	//スリーブ購入確認ダイアログ
    public enum SalesType
    {
        free    = 0,
        crystal = 1,
        rupy    = 2,
    }
	
	/// <summary>
	/// Checks the chosen cost type against the product before confirming. A crystal price of 300
	/// with 250 owned shows the crystal shortage popup and returns; a rupy shortage only logs and
	/// returns. The free type passes the check but gets neither crystal nor rupy content in the
	/// confirm dialog.
	/// </summary>
	private void createPurchaseConfirmDialog(Wizard.Scripts.Network.Data.TaskData.SleevePurchase.SleeveProductInfo productInfo, SalesType costType)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		switch(costType)
		{
		//クリスタル商品なのに無料商品が押された場合
		case SalesType.free:
			if(!productInfo.is_free)
			{
				Cute.Toolbox.DebugManager.LogError("無料でないのに無料ボタンが押されました");
				return;
			}
			break;
		
		//クリスタル購入可能な商品でないのにクリスタルが押された場合
		case SalesType.crystal:
			if(!productInfo.cost_crystal.HasValue)
			{
				Cute.Toolbox.DebugManager.LogError("クリスタル購入不可なのにボタンが押されました");
				return;
			}
			if(productInfo.cost_crystal != null &&Wizard.PlayerStaticData.UserCrystalCount < productInfo.cost_crystal.Value)
			{
				Wizard.ShopCommonUtility.CreateCrystalShorTagePopup();
				return;
			}
			break;
		
		//ルピー購入可能な商品でないのにルピーが押された場合
		case SalesType.rupy:
			if(!productInfo.cost_rupy.HasValue)
			{
				Cute.Toolbox.DebugManager.LogError("ルピ購入不可なのにボタンが押されました");
				return;
			}
			if(productInfo.cost_rupy != null && Wizard.PlayerStaticData.UserRupyCount < productInfo.cost_rupy.Value)
			{
				Cute.Toolbox.DebugManager.LogError("ルピ購入不可なのにボタンが押されました");
				return;
			}
			break;
		}

		DialogBase dialog = Wizard.ShopCommonUtility.CreateBasePopupPurchaseConfirm
		(
			new EventDelegate(delegate()
			{
				_purchaseProductName = productInfo.name;
				UIManager.GetInstance().createInSceneCenterLoading();
				TaskManager.GetInstance().SleeveBuy( gameObject, "onSuccessPurchase", _selectSeriesInfo.series_id, productInfo.product_id, costType);
			})
		);
		
		dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuySleeve_001_Title"));
		
		var confirmDialog = GameObject.Instantiate(_PrefabDialogPurchaseConfirm);
		dialog.SetObj(confirmDialog.gameObject);
		
		// Line breaks are removed from the product name so it fits in the confirmation text.
		string text = Wizard.Data.SystemText.Get("Shop_0101", productInfo.name.Replace("\n",string.Empty));
		

		switch(costType)
		{
		case SalesType.crystal:
			confirmDialog.SetClystalConfirmDialog(productInfo.cost_crystal.Value, text, Wizard.PlayerStaticData.UserCrystalCount);
			break;
		
		case SalesType.rupy:
			confirmDialog.SetRupyConfirmDialog(productInfo.cost_rupy.Value, text, Wizard.PlayerStaticData.UserRupyCount);
			break;
		}
	}
	
	/// <summary>
	/// Refreshes the currency displays, shows the success popup, then fetches the purchase info
	/// again so the list shows the new purchased state.
	/// </summary>
	void onSuccessPurchase()
	{
		MyPageUINew.GetInstance().UpdateCrystalCount();
		MyPageUINew.GetInstance().UpdateRupyCount();

		if(_purchaseProductName != null)
		{
			Wizard.ShopCommonUtility.CreatePurchaseSuccess (_purchaseProductName.Replace ("\n", string.Empty));
			_purchaseProductName = null;
		}
		else
		{
			Cute.Toolbox.DebugManager.LogError("購入商品名がnullです");
		}

		StartGetSleeveInfo(
			(Cute.NetworkTask.ResultCode error) =>
			{
				UIManager.GetInstance().closeInSceneCenterLoading(true);

				//調べたシリーズ情報をリストから探し
				for(int i = 0; i < Wizard.Data.SleevePurchaseInfo.seriesList.Count; i++)
				{

					// The series is matched by series_id rather than position, because the
					// refetched list may order series differently.
					if(Wizard.Data.SleevePurchaseInfo.seriesList[i].series_id == _selectSeriesInfo.series_id)
					{
						onSelectSeries(i);
						return;
					}
				}

				// If the series is gone, the drumroll is rebuilt from the existing logos and index
				// 0 is selected.
				StartCoroutine(
					m_drumrollManager.CreateDrumrollScroll_Coroutine(
						_seriesImageList, DEFAULT_INDEX, onSelectSeries,
						()=>{
							onSelectSeries (DEFAULT_INDEX);
						} ));
			});
	}

}
