/*
 * Drives the card pack shop screen. On first start it builds the top bar and a card detail view,
 * and restores the skip-animation toggle from PlayerPrefs. Each open runs a chain: a pack info
 * request, then loading the gacha sound group, then five textures per pack, then building a
 * drumroll of pack logos. Picking a logo calls ChangePackTop, which stores the current pack config
 * and wires the daily, crystal, ticket and ruby buttons to that pack's child gacha entries. A
 * button leads, directly or through a quantity popup, to PurchaseCardPack, which checks
 * affordability and shows a confirm dialog. Confirming sends a pack-open request whose result is
 * handed to CardPackManager; onClose releases sounds, textures and card objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Cute;
using Wizard;
using static Wizard.ToolboxGame;

/// <summary>
/// カードパック画面UI
/// </summary>
public class GachaUI : UIBase
{
	// ガチャ種別
	public enum CardPackType
	{
		/// <summary>
		/// Members get implicit values (CRYSTAL is 1 through RUPY_MULTI 7) and are compared with
		/// the int type_detail of PackChildGachaInfo, so reordering them changes which server
		/// entries match each case.
		/// </summary>
		NONE = 0,
		CRYSTAL, // ガチャ 単発石
		CRYSTAL_MULTI, // ガチャ 連続石
		DAILY, // ガチャ 毎日無料
		TICKET, // ガチャ 単発チケット
		TICKET_MULTI, // ガチャ 連続チケット
		RUPY, // ガチャ 単発ルビー
		RUPY_MULTI, // ガチャ 連続ルビー
	}
	//--------------------------------------------------
	// テクスチャ読み込み用
	//--------------------------------------------------
	public const string TEXTURE_NAME_PRE_PACK_POSTER	= "card_pack_{0}_poster";
	/// <summary>
	/// Each template's {0} is filled with a pack's parent_gacha_id, e.g. id 5 gives
	/// card_pack_5_logo_01; LoadCardPack_Coroutine loads all five names per pack, and ChangePackTop
	/// and PurchaseCardPack read them back.
	/// </summary>
	public const string TEXTURE_NAME_PRE_PACK_LOGO			= "card_pack_{0}_logo_01";
	public const string TEXTURE_NAME_PRE_PACK_LOGO2			= "card_pack_{0}_logo_02";
	public const string TEXTURE_NAME_PRE_PACK_HEADLINE	= "card_pack_{0}_headline";
	public const string TEXTURE_NAME_PRE_PACK_ICON			= "card_pack_{0}_icon";	
	/// <summary>
	/// Caps GetAblePackNumByGachaInfo even when the balance allows more, e.g. 3000 crystals at cost
	/// 100 gives 30, returned as 10.
	/// </summary>
	public const int MaxCardPackNum = 10; //カードパック一回の最大排出枚数
	/// <summary>
	/// Passed by OnBtnPurchaseDaily straight to PurchaseCardPack, so the daily entry skips the
	/// quantity popup.
	/// </summary>
	private const int DailyBuyPackNum = 1; //カードパック一日無料分の最大排出枚数
	//--------------------------------------------------
	// テクスチャ読み込み用 ここまで
	//--------------------------------------------------
	private readonly int DEFAULT_INDEX = 0;
	/// <summary>
	/// Receives the gacha cue sheet path on each pack info success and is released and cleared in
	/// onClose.
	/// </summary>
	private List<String> GachaSEList = new List<string>();

	[SerializeField]
	private UIToggle SkipToggleBtn; // カード演出をスキップするトグル

	[SerializeField]
	private UIButton m_ButtonPurchaseDaily; // 1日無料ガチャボタン
	[SerializeField]
	private UIButton m_ButtonPurchaseTicket; // チケットガチャボタン
	[SerializeField]
	private UIButton m_ButtonPurchaseRupy; // ルビーガチャボタン
	[SerializeField]
	private UIButton m_ButtonPurchaseCrystal;	// 石ガチャボタン

	[SerializeField]
	private UITexture m_PackPosterTexture;	// パックのポスターの絵
	[SerializeField]
	private UITexture m_PackTitleTexture;	// パックのタイトルロゴ
	[SerializeField]
	private UITexture m_HeadLineTicketTexture;	// パックのチケットガチャ直下のテクスチャ
	[SerializeField]
	private CardPackManager m_CardPackMgr;	// カード演出用のクラス
	[SerializeField]
	private GameObject CardPackTopPanel;	// カードパック一覧トップ階層
	[SerializeField]
	private GameObject m_BackGroundObj;
	[SerializeField]
	private UILabel m_LabelPackDescription;	// パックの説明文
	[SerializeField]
	private UILabel m_LabelHeadPerPackTicket;	// チケットガチャ割合表示
	[SerializeField]
	private UILabel m_LabelHeadPerPackCoin;	// ルビーガチャ割合表示
	[SerializeField]
	private UILabel m_LabelHeadPerPackCrystal;	// 石ガチャ割合表示
	[SerializeField]
	private UILabel m_LabelHaveTicket;	// チケット所持数
	[SerializeField]
	private UILabel m_LabelHaveRupy;	// ルビー所持数
	[SerializeField]
	private UILabel m_LabelHaveCrystal;	// 石所持数
	[SerializeField]
	private UILabel m_LabelDailyBtn;	// 1日無料ガチャの文言
	[SerializeField]
	private UILabel m_LabelDailyCost;	// 1日無料ガチャのコスト
	[SerializeField]
	private UILabel m_LabelTicketBtn;	// チケットガチャの文言
	[SerializeField]
	private UILabel m_LabelRupyBtn;	// ルビーガチャの文言
	[SerializeField]
	private UILabel m_LabelCrystalBtn;	// 石ガチャの文言

	[SerializeField]
	private UIAnchor m_Particle;

	[SerializeField]
	private CardDetailUI CardDetailPrefab; // カード詳細
	[SerializeField]
	private GameObject DetailPanel; // カード詳細のレイヤー用パネル
	/// <summary>
	/// Created once in onFirstStart and handed to the result dialog's Init so result cards can open
	/// a detail view.
	/// </summary>
	public CardDetailUI CardDetail { get; private set; }// カードデータ詳細表示obj

	[SerializeField]
	private PurchaseConfirm m_PrefabDialogPurchaseConfirm; // 確認ダイアログの中身のプレファブ
	[SerializeField]
	private GachaSelectBuyNumPopup m_PrefabDialogSelectBuyNumber; // 複数数ガチャ開始全般ダイアログの中身のプレファブ
	/// <summary>
	/// Stored by PurchaseCardPack because PurchaseConfirm runs later from the dialog callback and
	/// reads gacha_id from it.
	/// </summary>
	private PackChildGachaInfo m_PurchaseGachaInfo; // 購入対象データ
	/// <summary>
	/// Set by ChangePackTop; PurchaseCardPack, PurchaseConfirm, GachaSuccess and the quantity popup
	/// all read it, so a pack must be shown before any purchase button acts.
	/// </summary>
	private PackConfig m_CurrentPackConfig; // 現在の表示対象データ
	/// <summary>
	/// Filled from the pack-open response and passed to the result dialog when m_IsResult is set.
	/// </summary>
	private List<CardPack> m_ResultPackList; // ガチャで手にいれたパック情報
	[SerializeField]
	private GachaResultBuyCardPack m_PrefabDialogResult; // ガチャ結果ダイアログの中身のプレファブ
	private GachaResultBuyCardPack resultInnerDialog; // ガチャ結果ダイアログ

	[SerializeField]
	private GameObject m_RateButton;
	private GameObject CardPackTopBar;
	/// <summary>
	/// Captured from the result dialog when it starts closing and released by _RemoveResultCard
	/// after it has closed.
	/// </summary>
	private List<String> _LoadedAssetPathList_resultWindow;

	/// <summary>
	/// Set in onFirstStart; GetInstance returns null before that.
	/// </summary>
	private static GachaUI main = null;

	[SerializeField]
	private DrumrollScrollManager m_drumrollManager;

	/// <summary>
	/// Collects pack texture paths and card asset paths so UnloadAssets can release them as one
	/// group.
	/// </summary>
	private List<String> m_loadList = new List<string>();
	private List<Texture> m_drumrollItemImageList = new List<Texture>();

	/// <summary>
	/// Index into Data.PackInfo.dataList, shared by the drumroll and ChangePackTop.
	/// </summary>
	private int m_currentIndex;

	/// <summary>
	/// ガチャシーンのインスタンスを返す.
	/// </summary>
	/// <returns>ガチャシーンのインスタンス</returns>
	public static GachaUI GetInstance()
	{
		return main;
	}

	/// <summary>
	/// 一番最初に呼ばれるアニメーション.
	/// </summary>
	public override void onFirstStart()
	{
		main = this;
		
		// フッターを表示
		IsShowFooterMenu = true;	// MyPageから遷移
		// フラグをfalseで初期化
		m_IsResult = false;
		
		//gachaUI表示中、フロントにする
		m_BackGroundObj.layer = LayerMask.NameToLayer("FrontUI");

 		//トップに戻るボタンをプレハブから生成
		SystemText systemText = Data.SystemText;
		// The top bar returns to MyPage on the Shop menu index with card motion cut; it is kept so
		// onOpen can reactivate it and GachaSuccess can hide it.
		CardPackTopBar = UIManager.GetInstance().creatTopBar(this.gameObject,
			systemText.Get("Shop_0001"), UIManager.ViewScene.MyPage, true,
			new UIManager.ChangeViewSceneParam
			{
				MyPageMenuIndex = (int)Constant.BattleType.Shop,
				IsCutCardMotion = true
			});

		CardPackTopBar.SetActive(true);

		// カード詳細生成
		if (CardDetail == null)
		{
			// The same Detail layer is applied to DetailPanel and passed to Initialize so the
			// detail view draws on that layer.
			int layer = LayerMask.NameToLayer("Detail");
			UIManager.GetInstance().SetLayerRecursive(this.DetailPanel.transform, layer);

			// Guarded by the null check, so only one detail view is built; it is hidden until
			// needed, with crafting and owned count turned off.
			this.CardDetail = GameObject.Instantiate(this.CardDetailPrefab) as CardDetailUI;
			this.CardDetail.transform.parent = this.transform;
			this.CardDetail.transform.localPosition = Vector3.zero;
			this.CardDetail.transform.localScale = Vector3.one;
			this.CardDetail.gameObject.SetActive(false);
			this.CardDetail.CraftFeatureEnabled = false;
			this.CardDetail.Initialize(layer);
			this.CardDetail.DisplayOwnedNumber = false;
		}

		// スキップトグルの初期値を設定
		if (PlayerPrefs.GetInt("SKIPCARDPACK", 0) == 0)
		{
			// A stored 0 means off and any other value on; onClose writes back 1 or 0.
			this.isSkipOpen = false;
			this.SkipToggleBtn.value = false;
		}
		else
		{
			isSkipOpen = true;
			SkipToggleBtn.value = true;
		}

		// スキップトグル変更時に呼ばれる処理を登録
		EventDelegate.Add(this.SkipToggleBtn.onChange, this.OnChangeSkipBtn);

		m_currentIndex = DEFAULT_INDEX;

		m_Particle.uiCamera = UIManager.GetInstance().getCamera();
		m_Particle.enabled = true;
		// The base call comes last, after the top bar, detail view and toggle are set up.
		base.onFirstStart();
	}


	/// <summary>
	/// 表示状態になった時に呼ばれる処理.
	/// </summary>
	protected override void onOpen()
	{
		// Each open restarts the whole chain from the pack info request, so pack data and textures
		// are fetched again every time.
		base.onOpen();

		// the recent price, and number of gem
		UIManager.GetInstance().UpDateRupyNum();
		UIManager.GetInstance().UpDateCrystalNum();

		// 一番上に戻るボタンが無くなっていたら表示.
		if (CardPackTopBar != null)
		{
			// GachaSuccess hides the bar for the opening animation; this brings it back on return.
			CardPackTopBar.SetActive(true);
		}

		//情報のダウンロードから
		GetPackInfoTask();
	}

	/// <summary>
	/// 非表示状態になると呼ばれる処理.
	/// </summary>
	protected override void onClose()
	{
		base.onClose();

		// Releases the sound loaded in OnRequestSuccessPackInfo; clearing the list keeps the next
		// open from adding a second copy of the path.
		Cute.Toolbox.AudioManager.RemoveCueSheet("se_gacha");
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(GachaSEList);
		GachaSEList.Clear();

		// スキップトグル情報を保存
		if (this.isSkipOpen)
		{
			// Persists the toggle so onFirstStart can restore it next time.
			PlayerPrefs.SetInt("SKIPCARDPACK", 1);
		}
		else
		{
			PlayerPrefs.SetInt("SKIPCARDPACK", 0);
		}

		// カード削除
		List<UIBase_CardManager.CardObjData> removeCard = UIManager.GetInstance().getCardList2DObjs();
		if (removeCard.Count > 0)
		{
			removeCard.ForEach(g => Destroy(g.CardObj));
		}

		// Card asset paths are appended so UnloadAssets frees them together with the pack
		// textures.
		m_loadList.AddRange(Cute.Toolbox.ResourcesManager.CardListAssetPathList);
		MyPageUINew.SetEnableReloadCard();

		this.UnloadAssets();
		// The view is destroyed only after its assets are released.
		UIManager.GetInstance().DestroyView(UIManager.ViewScene.Gacha);
	}

	private void UnloadAssets()
	{
		// Also run from the GachaSuccess callback before the opening animation, so pack textures
		// are dropped then and loaded again on the next open.
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(m_loadList);
		m_loadList.Clear();
	}

	/// <summary>
	/// パック情報取得
	/// </summary>
	private void GetPackInfoTask()
	{
		// Only a success callback is given; on success the sound load and then the texture load
		// follow.
		PackInfoTask task = GameMgr.GetIns().GetPackInfoTask();
		task.SetParameter(); // リクエスト送信パラメータ
		this.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, this.OnRequestSuccessPackInfo, null, null, true));
	}

	/// <summary>
	/// APIエラーで正常な情報が取得できない場合、マイページに戻る.
	/// </summary>
	private void BackToMyPage()
	{
		UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
		// NotWait is set on the parameters before the scene change back to MyPage.
		param.NotWait();
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, param);
	}

	/// <summary>
	/// リクエスト成功時.
	/// </summary>
	/// <param name="error">エラーコード</param>
	private void OnRequestSuccessPackInfo(Cute.NetworkTask.ResultCode error)
	{
		// The path is added on every successful request; onClose is what empties the list again.
		this.GachaSEList.Add("s/se_gacha.acb");

		// リソース読み込み完了時.
		this.StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(this.GachaSEList, () =>
		{
			// ガチャの抽選結果一覧取得
			this.StartLoadCardPack();
		}, true));
	}

	/// <summary>
	/// ガチャ抽選結果用テクスチャの読込み.
	/// </summary>
	private void StartLoadCardPack()
	{
		// CreateCardPackTop runs only after every pack texture has finished loading.
		this.StartCoroutine(this.LoadCardPack_Coroutine(() =>
			{
				CreateCardPackTop(); // テクスチャ読込み完了時.
			}));
	}

	private System.Collections.IEnumerator LoadCardPack_Coroutine(System.Action callback)
	{
		ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;

		//Resultが残っていたらResult
		if (m_IsResult)
		{
			//ダイアログ生成関数
			DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
			// The dialog and its back view are put on layer 27 at panel depth 500, with no open
			// sound.
			dia.gameObject.layer = 27;
			dia.SetBackViewLayer(27);
			dia.SetSize(DialogBase.Size.XL);
			dia.SetTitleLabel(Data.SystemText.Get("Shop_0010"));
			dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
			// Close start captures the dialog's loaded asset paths; close end releases them once
			// the dialog is gone.
			dia.OnCloseStart = CloseResultWindowStart;
			dia.OnClose = CloseResultWindowEnd;
			dia.SetPanelDepth(500);
			dia.OpenSe = Se.TYPE.NONE;

			resultInnerDialog = GameObject.Instantiate(m_PrefabDialogResult);
			dia.SetObj(resultInnerDialog.gameObject);
			// ガチャ結果の中身を生成
			resultInnerDialog.Init(m_ResultPackList,CardDetail);
			// ガチャ結果のカードを演出付きで表示
			this.StartCoroutine(resultInnerDialog.ViewCardList( 1 ));		
			// Pack textures are not queued until the result dialog has finished loading its cards.
			while (resultInnerDialog.IsLoading)
			{
				yield return null;
			}
			// Cleared so the result dialog appears only once per purchase.
			m_IsResult = false;
		}
		// Five paths are queued per pack, e.g. three packs add 15 paths to m_loadList.
		int i = 0;
		while( i < Data.PackInfo.dataList.Count )
		{
			int id = Data.PackInfo.dataList[i].parent_gacha_id;
			
			m_loadList.Add(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_POSTER, id), Cute.ResourcesManager.AssetLoadPathType.ShopCardPack, false));
			m_loadList.Add(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_HEADLINE, id), Cute.ResourcesManager.AssetLoadPathType.ShopCardPack, false));
			m_loadList.Add(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_ICON, id), Cute.ResourcesManager.AssetLoadPathType.ShopCardPack, false));
			m_loadList.Add(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_LOGO2, id), Cute.ResourcesManager.AssetLoadPathType.ShopCardPack, false));
			m_loadList.Add(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_LOGO, id), Cute.ResourcesManager.AssetLoadPathType.ShopCardPack, false));
			i++;
		}
		// The callback fires only after the whole group has loaded.
		resMgr.StartCoroutine_LoadAssetGroupAsync(m_loadList, new System.Action(delegate ()
		{
			// 制御を戻す
			Cute.EventExtension.Call(callback);
		}), true);
	}

	/// <summary>
	///ガチャ結果を閉じ始めた時
	/// </summary>
	private void CloseResultWindowStart()
	{
		// Grabs the path list while resultInnerDialog still refers to the open dialog.
		_LoadedAssetPathList_resultWindow = resultInnerDialog._loadedAssetPathList;
	}

	/// <summary>
	/// ガチャ結果を閉じた時
	/// </summary>
	private void CloseResultWindowEnd()
	{
		StartCoroutine("_RemoveResultCard");
	}

	private IEnumerator _RemoveResultCard()
	{
		// Waits until the card manager has finished creating cards and all their assets are ready,
		// so no objects are destroyed while still being built.
		while(!UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag() ||
			!UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady)
		{
			yield return null;
		}

		List<UIBase_CardManager.CardObjData> cardList = UIManager.GetInstance().getCardList2DObjs();

		if (cardList.Count > 0)
		{
			cardList.ForEach(g => Destroy(g.CardObj));
		}

		// Card list paths are appended so both sets are released in a single call.
		_LoadedAssetPathList_resultWindow.AddRange(Cute.Toolbox.ResourcesManager.CardListAssetPathList);
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_LoadedAssetPathList_resultWindow);
	}



	/// <summary>
	/// カードパック表側を表示
	/// </summary>
	private void CreateCardPackTop()
	{
		SystemText systemText = Data.SystemText;
		// カードパックトップ表示用データ作成
		if (!CardPackTopPanel.activeSelf)
		{
			CardPackTopPanel.SetActive(true);
		}
		//所持数更新
		UpdateUserItemCount();

		// Logos are added in dataList order, so a drumroll index is also a dataList index for
		// ChangePackTop.
		List<Texture> logoList = new List<Texture>();
		for (int i = 0; i < Data.PackInfo.dataList.Count; i++)
		{
			int gachaID = Data.PackInfo.dataList[i].parent_gacha_id;
			logoList.Add(Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_LOGO, gachaID), ResourcesManager.AssetLoadPathType.ShopCardPack), true) as Texture);
		}

		// ChangePackTop is passed as the selection callback; the completion callback shows the
		// current pack, re-enables the back key and marks the scene ready.
		StartCoroutine(m_drumrollManager.CreateDrumrollScroll_Coroutine(logoList, m_currentIndex, ChangePackTop, () =>
		{
			ChangePackTop(m_currentIndex);
			// 入力受付再開時にEnableを更新する
			GameMgr.GetIns().GetInputMgrIns().isBackKeyEnable = true;
			UIManager.GetInstance().OnReadyViewScene(true);
		}));
	}



	/// <summary>
	/// 所持数更新
	/// </summary>
	public void UpdateUserItemCount()
	{
		// Only ruby and crystal counts come from player data; the ticket count is set per pack in
		// ChangePackTop from item_number.
		m_LabelHaveRupy.text = Wizard.PlayerStaticData.UserRupyCount.ToString();
		m_LabelHaveCrystal.text = Wizard.PlayerStaticData.UserCrystalCount.ToString();
	}

	/// <summary>
	/// カード演出スキップボタンが押された時に呼ばれる処理
	/// </summary>
	private void OnChangeSkipBtn()
	{
		// Returns without a sound when the toggle already matches isSkipOpen.
		if (this.SkipToggleBtn.value == this.isSkipOpen)
		{
			return;
		}

		if (this.SkipToggleBtn.value)
		{
			this.isSkipOpen = true;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
		}
		else
		{
			this.isSkipOpen = false;
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
		}
	}

	/// <summary>
	/// Passed to CardPackManager.Init to choose whether the opening animation is skipped.
	/// </summary>
	public bool isSkipOpen { get; set; }

	/// <summary>
	/// When true, the next LoadCardPack_Coroutine shows the result dialog first; onFirstStart and
	/// that coroutine reset it to false.
	/// </summary>
	public bool m_IsResult { get; set; }

	/// <summary>
	/// カードパック購入をトライ.
	/// </summary>
	/// <param name="gachaInfo">ガチャの種類</param>
	/// <param name="buyPackNum">購入パック数</param>
	public void PurchaseCardPack(PackChildGachaInfo gachaInfo, int buyPackNum)
	{
		//多数エラー
		if (gachaInfo == null)
		{
			// A null entry returns before anything is stored or shown.
			return;
		}
		//表示用ガチャ設定中を保存(コールバックから色々やるため)
		m_PurchaseGachaInfo = gachaInfo;

		SystemText systemText = Data.SystemText;
		// For example cost 100 and 250 crystals gives 2, so asking for 3 shows the shortage popup;
		// the same crystal shortage popup is used for every type.
		int ableBuyNum = GetAblePackNumByGachaInfo(gachaInfo);

		if (buyPackNum > ableBuyNum || ableBuyNum <= 0)
		{
			// twitter3979暫定対処クリスタル不足ポップアップ表示
			ShopCommonUtility.CreateCrystalShorTagePopup();
			return;
		}

		// The dialog's OK button runs PurchaseConfirm with the chosen count.
		DialogBase dia = ShopCommonUtility.CreateBasePopupPurchaseConfirm( new EventDelegate(() => PurchaseConfirm(buyPackNum)));
		dia.SetTitleLabel(Data.SystemText.Get("Dia_BuyCard_001_Title"));
		dia.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;
		
		PurchaseConfirm confirm = GameObject.Instantiate(m_PrefabDialogPurchaseConfirm);
		dia.SetObj(confirm.gameObject);

		string message = systemText.Get("Shop_0043",
				m_CurrentPackConfig.gacha_title,
				buyPackNum.ToString());
		// Cost times count, used as the price for every type, e.g. cost 100 for 3 packs gives 300.
		int payCrystal = gachaInfo.cost * buyPackNum;
		// A type_detail with no case here leaves the confirm content unset.
		switch (gachaInfo.type_detail)
		{
			case (int)GachaUI.CardPackType.CRYSTAL:
			case (int)GachaUI.CardPackType.CRYSTAL_MULTI:
				confirm.SetClystalConfirmDialog(
					payCrystal,
					message,
					PlayerStaticData.UserCrystalCount);
				break;
			// The daily entry reuses the crystal layout but gets its own title.
			case (int)GachaUI.CardPackType.DAILY:
				confirm.SetClystalConfirmDialog(
					payCrystal,
					message,
					PlayerStaticData.UserCrystalCount);
				dia.SetTitleLabel(Data.SystemText.Get("Dia_BuyCard_003_Title"));
				break;
			case (int)GachaUI.CardPackType.TICKET:
			case (int)GachaUI.CardPackType.TICKET_MULTI:
				// The ticket layout shows the current pack's icon and the ticket count held in
				// item_number.
				ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
				Texture packIconTex =
					resMgr.LoadObject(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_ICON,
																	  m_CurrentPackConfig.parent_gacha_id),
						ResourcesManager.AssetLoadPathType.ShopCardPack), true) as Texture;
				confirm.SetTicketConfirmDialog(
					payCrystal,
					message,
					gachaInfo.item_number,
					packIconTex);
				break;
			case (int)GachaUI.CardPackType.RUPY:
			case (int)GachaUI.CardPackType.RUPY_MULTI:
					confirm.SetRupyConfirmDialog(
					payCrystal,
					message,
					PlayerStaticData.UserRupyCount);
				break;				
		}
	}

	/// <summary>
	/// 一度に購入可能なパック枚数を返す
	/// </summary>
	public static int GetAblePackNumByGachaInfo(PackChildGachaInfo gachaInfo)
	{
		// Stays 0 for NONE or an unknown type; cost must be non-zero, since it is an integer
		// divisor.
		int ableNum = 0;
		switch (gachaInfo.type_detail)
		{
			case (int)GachaUI.CardPackType.RUPY:
			case (int)GachaUI.CardPackType.RUPY_MULTI:
				// Integer division floors the result, e.g. 950 rubies at cost 100 allows 9 packs.
				ableNum = Mathf.Min(PlayerStaticData.UserRupyCount / gachaInfo.cost, GachaUI.MaxCardPackNum);
				break;
			case (int)GachaUI.CardPackType.CRYSTAL:
			case (int)GachaUI.CardPackType.CRYSTAL_MULTI:
			// The daily entry is counted against crystals, like the crystal entries.
			case( int )GachaUI.CardPackType.DAILY:
				ableNum = Mathf.Min(PlayerStaticData.UserCrystalCount / gachaInfo.cost, GachaUI.MaxCardPackNum);
				break;
			case (int)GachaUI.CardPackType.TICKET:
			case (int)GachaUI.CardPackType.TICKET_MULTI:
				// Tickets are counted from the gacha entry's item_number, not from player data.
				ableNum = Mathf.Min(gachaInfo.item_number / gachaInfo.cost, GachaUI.MaxCardPackNum);
				break;
		}
		return ableNum;
	}

	/// <summary>
	/// カードパック購入ボタンの処理
	/// </summary>
	/// <param name="packNum">購入パック数</param>
	private void PurchaseConfirm(int packNum)
	{
		// ボタンや背景などの操作を一時的に無効化する
		GameMgr.GetIns().GetInputMgrIns().isBackKeyEnable = false;

		// The request is sent only after the fade-close finishes, with a loading indicator shown
		// over the covered screen.
		UIManager.GetInstance().CreatFadeClose(() =>
		{
			UIManager.GetInstance().createInSceneLoading(false,false,true);
			PackOpenTask task = GameMgr.GetIns().GetPackOpenTask();
			task.SetParameter(m_CurrentPackConfig.parent_gacha_id, m_PurchaseGachaInfo.gacha_id, m_CurrentPackConfig.gacha_type, packNum);
			// Success goes to OnPackOpenRequestFinished and an error code to
			// OnFailedErrorCodePackOpen.
			this.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, this.OnPackOpenRequestFinished, null, this.OnFailedErrorCodePackOpen, true));
		});
	}

	/// <summary>
	/// エラーコードを通知する.
	/// </summary>
	/// <param name="errorCode">エラーコード</param>
	private void OnFailedErrorCodePackOpen(int errorCode)
	{
		// Removes the loading indicator, fades back in and re-enables the back key that
		// PurchaseConfirm turned off.
		Wizard.ToolboxGame.UIManager.closeInSceneLoading(true);
		UIManager.GetInstance().CreatFadeOpen(null);
		GameMgr.GetIns().GetInputMgrIns().isBackKeyEnable = true;
	}

	/// <summary>
	/// カードパック購入成功時の処理
	/// </summary>
	/// <param name="error">エラーコード</param>
	private void OnPackOpenRequestFinished(NetworkTask.ResultCode error)
	{
		// The pack list is kept for the result dialog shown after the opening animation.
		m_ResultPackList = Data.PackOpen.data.pack_list;
		GachaSuccess();
	}

	/// <summary>
	/// ガチャ成功時の処理
	/// </summary>
	private void GachaSuccess()
	{
		// マイカードのデータを削除
		List<UIBase_CardManager.CardObjData> removeCard = UIManager.GetInstance().getCardList2DObjs();
		if (removeCard.Count > 0)
		{
			// Existing 2D card objects are destroyed before the opening animation starts.
			removeCard.ForEach(g => Destroy(g.CardObj));
		}

		//ガチャ演出開始
		m_CardPackMgr.Init(isSkipOpen, this, () =>
		{
			// Runs once CardPackManager is initialized: it frees pack textures, hides the top
			// screen and starts building packs for the current parent gacha id.
			UnloadAssets();
			CardPackTopBar.SetActive(false);
			CardPackTopPanel.SetActive(false);
			m_CardPackMgr.StartInstantiateCardPack(m_CurrentPackConfig.parent_gacha_id);
		});
	}


	public void OnBtnShowGachaRate(GameObject g)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		// Opens the rate page through a web view of type GACHARATE.
		VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.GACHARATE, null);
	}

	/// <summary>
	/// カードパックトップ画面から別カードパックトップ画面へ遷移
	/// </summary>
	/// <param name="index">カードパックタイル(一つ一つのボタン画像)のインデックス番号</param>
	private void ChangePackTop(int index)
	{
		// Stored so the drumroll and later reopens start from this pack.
		m_currentIndex = index;

		ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
		// index must be within dataList; it comes from the drumroll built over that same list.
		m_CurrentPackConfig = Data.PackInfo.dataList[index];
		int gachaID = m_CurrentPackConfig.parent_gacha_id;

		string ticketTextureName = string.Format(TEXTURE_NAME_PRE_PACK_ICON, gachaID);
		// These textures were loaded in LoadCardPack_Coroutine, so LoadObject reads from the
		// already loaded group.
		m_PackPosterTexture.mainTexture =
			resMgr.LoadObject(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_POSTER, gachaID), ResourcesManager.AssetLoadPathType.ShopCardPack), true) as Texture;
		m_PackTitleTexture.mainTexture =
			resMgr.LoadObject(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_LOGO, gachaID), ResourcesManager.AssetLoadPathType.ShopCardPack), true) as Texture;
		m_HeadLineTicketTexture.mainTexture =
			resMgr.LoadObject(resMgr.GetAssetTypePath(string.Format(TEXTURE_NAME_PRE_PACK_HEADLINE, gachaID), ResourcesManager.AssetLoadPathType.ShopCardPack), true) as Texture;
		
		m_LabelPackDescription.text = m_CurrentPackConfig.gacha_detail;

		// Only DAILY, CRYSTAL_MULTI, TICKET_MULTI and RUPY_MULTI entries change the buttons; a
		// button whose entry is missing keeps the state from the previous pack.
		for (int i = 0; i < m_CurrentPackConfig.child_gacha_info.Count; i++)
		{
			PackChildGachaInfo gachaInfo = m_CurrentPackConfig.child_gacha_info[i];
			switch (gachaInfo.type_detail)
			{
				case (int)GachaUI.CardPackType.DAILY:
				// When is_daily_single is false, the daily button is hidden and the crystal button
				// shown; when true, the daily button shows its cost and the crystal button is
				// hidden.
				if (!gachaInfo.is_daily_single)
				{
					//表示OFF
					m_ButtonPurchaseDaily.gameObject.SetActive(false);
					//1日1回は普通の石ガチャをはやめに起動
					m_ButtonPurchaseCrystal.gameObject.SetActive(true);
					m_ButtonPurchaseCrystal.isEnabled = true;
				}
				else
				{
					m_LabelDailyCost.text = gachaInfo.cost.ToString();
					m_ButtonPurchaseDaily.gameObject.SetActive(true);
					m_ButtonPurchaseDaily.isEnabled = true;
						// Clearing first stops handlers from stacking each time the user switches
						// packs.
						m_ButtonPurchaseDaily.onClick.Clear();
					// gachaInfo is declared inside the loop, so each closure captures its own
					// entry.
					m_ButtonPurchaseDaily.onClick.Add(new EventDelegate(() => OnBtnPurchaseDaily(gachaInfo)));
					m_ButtonPurchaseCrystal.gameObject.SetActive(false);
				}
				break;
				case (int)GachaUI.CardPackType.CRYSTAL_MULTI:
				// The crystal button is not enabled or disabled by balance here; OnBtnCrystal
				// checks the balance on click.
				m_LabelHeadPerPackCrystal.text = Data.SystemText.Get("Shop_0058", gachaInfo.cost.ToString());
					m_ButtonPurchaseCrystal.onClick.Clear();
				m_ButtonPurchaseCrystal.onClick.Add(new EventDelegate(() => OnBtnCrystal(gachaInfo)));
				break;
				case (int)GachaUI.CardPackType.TICKET_MULTI:
				m_LabelHaveTicket.text = gachaInfo.item_number.ToString();
				m_LabelHeadPerPackTicket.text = Data.SystemText.Get("Shop_0057", gachaInfo.cost.ToString());
				// For example 5 tickets at cost 10 disables the button; a disabled button keeps
				// its previous handler but cannot be clicked.
				if (gachaInfo.item_number >= gachaInfo.cost)
				{
					m_ButtonPurchaseTicket.isEnabled = true;
					m_ButtonPurchaseTicket.onClick.Clear();
					m_ButtonPurchaseTicket.onClick.Add(new EventDelegate(() => OnBtnTicket(gachaInfo)));
				}
				else
				{
					m_ButtonPurchaseTicket.isEnabled = false;
				}
				// Applied after isEnabled is set so the label style follows the button state.
				ShopCommonUtility.SetButtonLabelStyle(m_ButtonPurchaseTicket, m_LabelTicketBtn);
				break;
				case (int)GachaUI.CardPackType.RUPY_MULTI:
				m_LabelHeadPerPackCoin.text = Data.SystemText.Get("Shop_0059", gachaInfo.cost.ToString());
				// Same rule as tickets, using the player's ruby count.
				if (PlayerStaticData.UserRupyCount >= gachaInfo.cost)
				{
					m_ButtonPurchaseRupy.isEnabled = true;
					m_ButtonPurchaseRupy.onClick.Clear();
					m_ButtonPurchaseRupy.onClick.Add(new EventDelegate(() => OnBtnRupy(gachaInfo)));
				}
				else
				{
					m_ButtonPurchaseRupy.isEnabled = false;
				}
				ShopCommonUtility.SetButtonLabelStyle(m_ButtonPurchaseRupy, m_LabelRupyBtn);
				break;
			}
		}
	}

	private void OnBtnPurchaseDaily(PackChildGachaInfo info)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		// 1日無料ガチャの処理
		if (PlayerStaticData.UserCrystalCount < info.cost)
		{
			// twitter3979対処暫定クリスタル不足ポップアップ
			ShopCommonUtility.CreateCrystalShorTagePopup();
		}
		else
		{
			// Buys exactly one pack without the quantity popup.
			PurchaseCardPack(info, DailyBuyPackNum);
		}
	}

	private void OnBtnCrystal(PackChildGachaInfo info)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		// The balance is checked before the quantity popup opens, so at least one pack must be
		// affordable.
		if (PlayerStaticData.UserCrystalCount < info.cost)
		{
			// twitter3979対処暫定クリスタル不足ポップアップ
			ShopCommonUtility.CreateCrystalShorTagePopup();
		}
		else
		{
			OnBtnPurchaseCardPack(info);
		}
	}

	private void OnBtnRupy(PackChildGachaInfo info)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		// Rupy and ticket clicks skip a balance check here; ChangePackTop only enables these
		// buttons when at least one pack is affordable.
		OnBtnPurchaseCardPack(info);
	}
	private void OnBtnTicket(PackChildGachaInfo info)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
		OnBtnPurchaseCardPack(info);
	}

	private void OnBtnPurchaseCardPack(PackChildGachaInfo info)
	{
		// 数量選択ダイアログを表示
		DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
		// The dialog has no built-in buttons, so the inner popup supplies its own controls.
		dia.SetSize(DialogBase.Size.M);
		dia.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_BuyCard_002_Title"));
		dia.SetButtonLayout(DialogBase.ButtonLayout.NONE);
		dia.SetReturnMsg(null, string.Empty);
		dia.SetPanelDepth(100);

		// The popup receives this dialog, this screen, the current pack and the chosen entry.
		GachaSelectBuyNumPopup selectBuyNumInnerDialog = GameObject.Instantiate(m_PrefabDialogSelectBuyNumber);
		dia.SetObj(selectBuyNumInnerDialog.gameObject);

		// 数量選択ダイアログの中身の初期化
		selectBuyNumInnerDialog.Init(dia, this, m_CurrentPackConfig, info);
	}
}
