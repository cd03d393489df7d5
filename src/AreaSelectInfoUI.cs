/*
 * Shows a stage's clear rewards in a side panel. AreaSelInfo.LoadClearPresent gathers the unique
 * card and ticket ids from every chapter. It then starts a coroutine that waits for the card
 * objects and ticket thumbnails, moves the cards above the panel and makes them clickable. When
 * GetLoadEnd reports true, SetClearPresent passes each reward of one chapter to a ClearPresentObj
 * slot. A slot either borrows a card object from the shared CardObjList or shows a sprite or
 * texture thumbnail, with a count label and an acquired overlay. ReleaseClearPresent unlinks the
 * slots before destroying the cards and freeing the loaded thumbnails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// クリア載り物データ
[System.Serializable]
public class ClearPresentObj
{
	/// <summary>
	/// Index into NguiObjs.textures of the card object; the frame's depth is the base for the two
	/// offsets below.
	/// </summary>
	const int TEXTUREINDEX_CARD           =  0;		// カードのインデックス
	const int TEXTUREINDEX_FRAME          =  1;		// フレームのインデックス
	/// <summary>
	/// For a frame at depth 60 the mask gets 59 and the card art 58, so NGUI draws card, then mask,
	/// then frame on top.
	/// </summary>
	const int MASK_DEPTHOFFSET_FROM_FRAME = -1;		// マスクのデプスオフセット
	const int CARD_DEPTHOFFSET_FROM_FRAME =	-2;		// カードのデプスオフセット

	[SerializeField]
	private GameObject ClearPresentRoot;						// ルート
	[SerializeField]
	private UISprite   ClearPresentImageSprite;					// オブジェクトスプライト
	[SerializeField]
	private UITexture  ClearPresentImageTexture;				// オブジェクトテクスチャ
	[SerializeField]
	private UILabel    ClearPresentNum;							// 個数
	[SerializeField]
	private UILabel    ClearPresentAcquired;					// 獲得済み文字
	[SerializeField]
	private UISprite   ClearPresentAcquiredMask;				// 獲得済みマスク
	/// <summary>
	/// Not serialized. It points at a card owned by AreaSelInfo's CardObjList, so a slot only
	/// detaches it and never destroys it.
	/// </summary>
	private GameObject ClearPresentCard;						// カード

	/// <summary>
	/// Position, scale and rotation are shared by the card and the acquired mask, so the mask lands
	/// exactly over the tilted card.
	/// </summary>
	private static readonly Vector3 CLEARPRESENT_CARD_POS   = new Vector3( 8.0f, 32.8f, 0.0f);	// カードの座標
	private static readonly Vector3 CLEARPRESENT_CARD_SCALE = new Vector3( 0.6f,  0.6f, 1.0f);	// カードの拡縮
	private static readonly Quaternion CLEARPRESENT_CARD_ROT = Quaternion.Euler(0.0f, 0.0f, -20.0f);		// カードの角度

	/// <summary>初期化</summary>
	public void Init()
	{
		// クリア獲得の文面を指定
		ClearPresentAcquired.text = Wizard.Data.SystemText.Get ("Story_0027");
	}

	/// <summary>カードをセットアップ</summary>
	public void SetupCard(List<UIBase_CardManager.CardObjData> cardobjlist, int id, int num, bool isacquired)
	{
		// スプライトを非表示に
		ClearPresentImageSprite.gameObject.SetActive(false);

		// カードがすでにある場合は削除
		if (null != ClearPresentCard)
		{
			// Hide and detach the card shown earlier. The object stays in CardObjList so its owner
			// can reuse or destroy it.
			ClearPresentCard.SetActive(false);
			ClearPresentCard.transform.parent = null;
			ClearPresentCard = null;
		}
		ClearPresentCard = null;

		// カードリストから指定のカードをルートの子に
		for (int idx = 0;idx < cardobjlist.Count;idx++)
		{
			// Null entries are skipped and the first entry whose ids matches wins.
			if (null == cardobjlist[idx]){
				continue;
			}
			else if (id != cardobjlist[idx].ids){
				continue;
			}

			ClearPresentCard = cardobjlist[idx].CardObj;
			break;
		}

		// The id was not loaded yet or was not in the load list. The label and overlay keep their
		// previous state and the thumbnail sprite stays hidden.
		if (null == ClearPresentCard)
		{
			Cute.Toolbox.DebugManager.LogError("null == ClearPresentCard. id=" + id);
			return;
		}

		// Reparent under the slot root. The rotation is set in world space, not local space.
		ClearPresentCard.transform.parent    = ClearPresentRoot.transform;
		ClearPresentCard.transform.localPosition = CLEARPRESENT_CARD_POS;
		ClearPresentCard.transform.localScale    = CLEARPRESENT_CARD_SCALE;
		ClearPresentCard.transform.rotation      = CLEARPRESENT_CARD_ROT;
		ClearPresentCard.SetActive(true);

		// 数を表示
		ClearPresentNum.text = num.ToString();

		// 獲得済みを設定
		ClearPresentAcquired.gameObject.SetActive(isacquired);
		// The acquired label and mask are shown or hidden together.
		ClearPresentAcquiredMask.gameObject.SetActive(isacquired);

		// 獲得済みの場合は文字とマスクの設定
		if (isacquired)
		{
			// カードオブジェクト下に固定
			UITexture cardTexture = ClearPresentCard.GetComponent<UITexture>();
			// Without a UITexture the overlay is still shown, but it keeps its old position and
			// size.
			if (null != cardTexture)
			{
				ClearPresentAcquired.transform.localPosition = CLEARPRESENT_CARD_POS;
				// The mask takes the card texture's size and then the same 0.6 scale, so both
				// cover the same area on screen.
				ClearPresentAcquiredMask.width  = cardTexture.width;
				ClearPresentAcquiredMask.height = cardTexture.height;
				ClearPresentAcquiredMask.transform.localPosition = CLEARPRESENT_CARD_POS;
				ClearPresentAcquiredMask.transform.localScale    = CLEARPRESENT_CARD_SCALE;
				// Same world rotation as the card.
				ClearPresentAcquiredMask.transform.rotation      = CLEARPRESENT_CARD_ROT;

				// アタッチされているNGUIオブジェクト取得
				NguiObjs nguiObjs = ClearPresentCard.GetComponent<NguiObjs>();

				// デプス設定
				ClearPresentAcquiredMask.depth     = nguiObjs.textures[TEXTUREINDEX_FRAME].depth + MASK_DEPTHOFFSET_FROM_FRAME;	// カードのマスクはカード枠より1つ上に

				// Put the card art two below the frame. It then sits under the mask, which sits
				// one below the frame.
				nguiObjs.textures[TEXTUREINDEX_CARD].depth = nguiObjs.textures[TEXTUREINDEX_FRAME].depth + CARD_DEPTHOFFSET_FROM_FRAME;	// カードはカードフレームより2つ下に "アイテム獲得"のスプライト・テクスチャーを抑止

				// 獲得済み状態のグレー化
				UIManager.SetObjectToGrey(ClearPresentCard, isacquired);
			}
		}
	}

	/// <summary>セットアップ</summary>
	public void Setup(Wizard.Item.Id itemID, int subID, int num, bool isacquired)
	{
		// Each accepted case fills exactly one of these two: a sprite name or a loaded texture.
		Texture clearPresentTexture = null;
		string  clearPresentSpriteName = string.Empty;

		switch (itemID)
		{
		case Wizard.Item.Id.RedEther:
		case Wizard.Item.Id.CrystalFree:
		case Wizard.Item.Id.Sleeve:
		case Wizard.Item.Id.Emblem:
		case Wizard.Item.Id.Degree:
		case Wizard.Item.Id.Rupy:
			// The sprite name comes from a table indexed by the item type's integer value. An
			// empty entry leaves the sprite disabled.
			clearPresentSpriteName = AreaSelInfo.GetPresentItemSpriteName((int)itemID);	// スプライト名取得
			clearPresentTexture    = null;
			break;
		case Wizard.Item.Id.Ticket:
			clearPresentSpriteName = string.Empty;
			// A ticket's subID is matched against detail_id in the item master. Its thumbnail
			// texture is loaded synchronously from the built path.
			Wizard.Item item = Wizard.Data.Master.ItemList.Find(data => data.detail_id == subID);
			// An unknown ticket returns early and the slot keeps whatever it showed before, even
			// though the caller has already made it visible.
			if(item == null) return;
			
			string path = Cute.Toolbox.ResourcesManager.GetAssetTypePath(item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item);
			clearPresentTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(path);
			break;
		// Card and other types are not handled here and leave the slot unchanged.
		default:
			return;
		}

		// Each image widget is enabled only when it has content, so only one of the two is drawn.
		bool spriteEnabled  = !string.IsNullOrEmpty(clearPresentSpriteName);
		bool textureEnabled = (null != clearPresentTexture);

		//-----------------------------------------
		//スプライトをセット
		ClearPresentImageSprite.enabled    = spriteEnabled;
		ClearPresentImageSprite.spriteName = clearPresentSpriteName;

		//-----------------------------------------
		//テクスチャにテクスチャを設定
		ClearPresentImageTexture.enabled = textureEnabled;
		ClearPresentImageTexture.mainTexture = clearPresentTexture;

		//-----------------------------------------
		// スプライトを表示
		ClearPresentImageSprite.gameObject.SetActive(true);


		// カードがすでにある場合は削除
		if (null != ClearPresentCard)
		{
			// Drop a card that SetupCard left under the root, so it does not overlap the
			// thumbnail.
			ClearPresentCard.SetActive(false);
			ClearPresentCard.transform.parent = null;
			ClearPresentCard = null;
		}
		
		// 数を表示
		ClearPresentNum.text = num.ToString();
		
		// 獲得済みを設定
		ClearPresentAcquired.gameObject.SetActive(isacquired);
		ClearPresentAcquiredMask.gameObject.SetActive(isacquired);
		
		// 獲得済みの場合は文字とマスクの設定
		if (isacquired)
		{
			// アタッチされているNGUIオブジェクトのサイズを取得
			
			ClearPresentAcquired.transform.localPosition     = Vector3.zero;
			// The mask is sized from the sprite widget even when a ticket texture is the visible
			// image.
			ClearPresentAcquiredMask.width                   = ClearPresentImageSprite.width;
			ClearPresentAcquiredMask.height                  = ClearPresentImageSprite.height;
			ClearPresentAcquiredMask.transform.localPosition = Vector3.zero;
			// Reset the card offsets that SetupCard may have applied, so the overlay is centred on
			// the thumbnail.
			ClearPresentAcquiredMask.transform.localScale    = Vector3.one;
			ClearPresentAcquiredMask.transform.rotation      = Quaternion.identity;
		}
	}

	/// <summary>ビジブル</summary>
	public void SetVisible(bool visible)
	{
		// 表示状態が変更されている場合のみ
		if (null != ClearPresentRoot && ClearPresentRoot.activeInHierarchy != visible)
		{
			// SetActive is called only when the visibility actually changes.
			ClearPresentRoot.SetActive(visible);
		}
	}

	/// <summary>リンク解除</summary>
	public void UnLinkRef()
	{
		// Detach the card without deactivating it. AreaSelInfo destroys the card objects right
		// after this call.
		if (null != ClearPresentCard)
		{
			ClearPresentCard.transform.parent = null;
			ClearPresentCard = null;
		}
		// Release the reference to the ticket texture loaded in Setup.
		ClearPresentImageTexture.mainTexture = null;
	}
}

public class AreaSelInfo : MonoBehaviour
{
	// カードの衝突サイズ
	private static readonly Vector3 CLEARPRESENT_CARD_COLLISIONSIZE = new Vector3(175.0f, 230.0f, 1.0f);

	//--------------------------------------------------
	/// <summary>範囲選択時の移動関係</summary>
	private const float LEFTSTAGEINFO_X_IN  =  120.0f;
	/// <summary>
	/// Local x targets for tweening the panel in and out.
	/// </summary>
	private const float LEFTSTAGEINFO_X_OUT = -1000.0f;

	//--------------------------------------------------
	/// <summary>クリア報酬関係</summary>
	const int CLEARPRESENT_MAX                = 1;		// 最大報酬数						※最大報酬数の設定を追加するなら表示数の修正が必要 
	/// <summary>
	/// Added to the depth of every texture and label on each loaded card, so the cards draw above
	/// the panel.
	/// </summary>
	const int CLEARPRESENT_CARD_DEPTHOFFSET   = 50;		// カードのNGUIの深度オフセット   ※カードの深度をそのままにしているので手を入れる場合は修正する必要あり
	
	/// <summary>
	/// Indexes into NguiObjs.labels and NguiObjs.sprites of the card's count label and rarity
	/// sprite, which are hidden here.
	/// </summary>
	const  int LABELINDEX_CARDNUM             =  5;		// カードの個数ラベル
	const  int SPRITEINDEX_CARDNUM            =  0;		// カードのレアスプライト

	/// <summary>
	/// Initial capacity of the id lists built in LoadClearPresent.
	/// </summary>
	const int CLEARPRESENT_RESOURCELIST_CAPACITY = 2;	// 読み込みリストの初期容量

	// 報酬名参照用 GetQuestReward().reward_typeと一致していること
	static readonly string[] CLEARPRESENT_NAME = 
	{
		string.Empty,
		"Common_0205",
		string.Empty,
		"Common_0201",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"Common_0115",
	};

	// アイテムタイプとアイテムのスプライト名
	static readonly string[] CLEARPRESENT_THUMBNAIL_SPRITENAME = 
	{
		string.Empty,
		"thumbnail_liquid",
		string.Empty,
		"thumbnail_crystal",
		string.Empty,
		string.Empty,
		"thumbnail_card",
		"thumbnail_emblem",
		"thumbnail_title",
		"thumbnail_rupy",
	}; 
	[SerializeField]
	private UILabel    ClearPresentTitle;					// クリア載り物タイトル
	[SerializeField]
	private GameObject CardDetailRoot;						// 所持カードの親
	[SerializeField]
	private CardDetailUI CardDetailPrefab;					// カードの詳細のPrefab

	/// <summary>
	/// Created by each LoadClearPresent from the prefab and destroyed by ReleaseClearPresent. Every
	/// card's click opens it.
	/// </summary>
	private CardDetailUI CardDetail;						// 所持カード詳細

	/// <summary>
	/// Slot widgets assigned per element; Start calls Init on each one.
	/// </summary>
	[SerializeField]
	private ClearPresentObj[] ClearPresent = new ClearPresentObj[CLEARPRESENT_MAX];
	/// <summary>
	/// Replaced by the UIManager's card list when loading ends. Its objects are destroyed in
	/// ReleaseClearPresent.
	/// </summary>
	private List<UIBase_CardManager.CardObjData> CardObjList = new List<UIBase_CardManager.CardObjData>();	// カードオブジェクトリスト
	/// <summary>
	/// Ticket thumbnail paths, kept so that ReleaseClearPresent can free the same asset group.
	/// </summary>
	private List<string> LoadFileList = new List<string>();
	/// <summary>
	/// False from the start of a load until the coroutine finishes. It also serves as a guard
	/// against overlapping loads.
	/// </summary>
	private bool IsLoadEnd         = true;
	/// <summary>
	/// Set false when a thumbnail load starts and back to true by OnLoadEndThumbnail.
	/// </summary>
	private bool IsLoadEndThumbnail= true;


	//============================================================
	// 各種ボタンイベント
	//============================================================
	
	// 開始時
	private void Start()
	{
		// クリア報酬タイトルの文章はここで入れます
		ClearPresentTitle.text = Wizard.Data.SystemText.Get("Common_0102");

		// Every array element must be assigned, because Init is called without a null check.
		for (int cnt = 0; cnt < ClearPresent.Length; cnt++)
		{
			ClearPresent[cnt].Init();
		}
	}

	/// <summary>クリア報酬をセットする</summary>
	public void SetClearPresent(AreaSelectUI.ChapterData chapterData)
	{
		// A missing chapter or reward array leaves the slots as they are.
		if (chapterData == null) return;
		if (chapterData.Reward == null) return;

		bool isClear = chapterData.IsClear;									// ステージのクリア状態

		// 最大報酬数チェック
		if (chapterData.Reward.Length > CLEARPRESENT_MAX)
		{
			// Only a warning. The extra rewards still reach SetupClearPresent, which drops them by
			// index.
			Cute.Toolbox.DebugManager.LogWarning( "stageData.Reward.Length > CLEARPRESENT_MAX. length=" + chapterData.Reward.Length);
		}

		// 一旦非表示に
		for (int cnt = 0; cnt < ClearPresent.Length; cnt++)
		{
			// Hide every slot first, so a slot this chapter does not fill stays hidden.
			ClearPresent[cnt].SetVisible(false);
		}

		// 報酬分だけセットアップ
		QuestMaster.QuestReward rewardData = null;
		for (int cnt = 0;cnt < chapterData.Reward.Length; cnt++)
		{
			rewardData = chapterData.Reward[cnt];
			if (null == rewardData){
				continue;
			}
			// The reward_type integer is cast to the item id enum. A cleared chapter marks every
			// reward as acquired.
			SetupClearPresent(cnt, (Wizard.Item.Id)rewardData.reward_type, rewardData.reward_id, rewardData.reward_number, isClear);
		}
	}

	/// <summary>クリア報酬を読み込み</summary>
	public void LoadClearPresent(List<AreaSelectUI.ChapterData> stageDataList)
	{
		// A call made while a load is running is dropped, not queued.
		if (IsLoadEnd == false)
		{
			return; // ロード中は処理しない
		}

		// Cleared before the release and detail setup, so a call from inside those steps also
		// returns early.
		IsLoadEnd = false;

		// クリア報酬オブジェクトのリリース
		ReleaseClearPresent();

		// カード詳細の読込み
		if (null != CardDetailPrefab)
		{
			// A fresh detail view is created for each load, hidden until a card is clicked.
			CardDetail = (CardDetailUI)Instantiate(CardDetailPrefab);
			CardDetail.transform.parent        = CardDetailRoot.transform;
			CardDetail.transform.localPosition = Vector3.zero;
			CardDetail.transform.localScale    = Vector3.one;
			CardDetail.CraftFeatureEnabled     = false;
			CardDetail.DisplayOwnedNumber      = false;
			CardDetail.OnClose                 = OnCardDetailClose;
			CardDetail.gameObject.SetActive(false);
			CardDetail.Initialize(CardDetail.gameObject.layer);
		}

		// Unique ids across all chapters. Rewards Card 100, Card 100 and Ticket 5 give cardids
		// [100] and tickids [5].
		List<int> cardids = new List<int>(CLEARPRESENT_RESOURCELIST_CAPACITY);
		List<int> tickids = new List<int>(CLEARPRESENT_RESOURCELIST_CAPACITY);

		// リストから1ステージの最大報酬数分のカードと拡張チケットの種類を取得
		QuestMaster.QuestReward rewardData = null;
		for (int cntList = 0; cntList < stageDataList.Count; cntList++)
		{
			// Chapters without rewards are skipped. The chapter entries themselves are not
			// null-checked.
			if (null == stageDataList[cntList].Reward){
				continue;
			}
			for (int cntPresent = 0; cntPresent < stageDataList[cntList].Reward.Length; cntPresent++)
			{
				rewardData = stageDataList[cntList].Reward[cntPresent];
				if (null == rewardData){
					continue;
				}
				else if (rewardData.reward_type == (int)Wizard.Item.Id.Card)
				{
					if (cardids.Contains(rewardData.reward_id) == false)
					{
						cardids.Add(rewardData.reward_id);
					}
				}
				else if (rewardData.reward_type == (int)Wizard.Item.Id.Ticket)
				{
					if (tickids.Contains(rewardData.reward_id) == false)
					{
						tickids.Add(rewardData.reward_id);
					}
				}
			}
		}

		// ロードの必要がなければロード終了へ
		if (cardids.Count == 0 && tickids.Count ==0)
		{
 			// Nothing to load, so the coroutine is skipped. CardObjList is already empty after the
 			// release.
 			IsLoadEnd = true;
			return;
		}

		StartCoroutine(LoadClearPresentInner(cardids, tickids));
	}

	/// <summary>クリア報酬を読み込み(内部用)</summary>
	private IEnumerator LoadClearPresentInner(List<int> cardidlist, List<int> ticketidlist)
	{
		UIManager          uiMgr     = UIManager.GetInstance();
		UIBase_CardManager uiCardMgr = uiMgr.getUIBase_CardManager();

		//-----カードの読み込みを開始
		bool isLoadCard = (cardidlist.Count > 0);	// カードの読み込みを行うか
		if (isLoadCard){
			// Cards are requested on the "FrontUI" layer.
			int layerFrontUI = LayerMask.NameToLayer("FrontUI");
			uiMgr.CardLoadSelect(gameObject, cardidlist, layerFrontUI, true, null);
		}

		//-----拡張チケットの情報LoadFileListへ準備
		IsLoadEndThumbnail = true;
		if (ticketidlist.Count > 0)
		{

			// ファイルリストを初期化
			LoadFileList.Clear();

			// ロードするファイルを決定
			int ticketType = 0;
			Wizard.Item itemdata = null;
			for (int idx = 0; idx < ticketidlist.Count; idx++)
			{
				ticketType = ticketidlist[idx];
				// The lambda reads ticketType, but Find runs immediately, so it sees the current
				// id.
				itemdata = Wizard.Data.Master.ItemList.Find(data => data.detail_id == ticketType);
				// Unknown tickets are skipped, and the group load still starts even if no path was
				// added.
				if (itemdata == null) continue;

				LoadFileList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(itemdata.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, false));
			}
			
			// ロード開始
			IsLoadEndThumbnail   = false;
			// OnLoadEndThumbnail flips IsLoadEndThumbnail once the whole group has loaded.
			StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(LoadFileList, OnLoadEndThumbnail));
		}

		//-----読み込みの終了を待つ
		while ((isLoadCard && (uiCardMgr.getCreateEndFlag() == false || uiCardMgr.isAssetAllReady == false)) || IsLoadEndThumbnail == false)
		{
			// Poll each frame until cards are created and their assets are ready (when cards were
			// requested) and the thumbnails are done.
			yield return null;
		}
		
		//-----カードの処理 作成可能になったらオブジェクトリストから各レーダーへのカードのセットアップを行う
		CardObjList = uiMgr.getCardList2DObjs();
		GameObject obj = null;
		for (int idx = 0; idx < CardObjList.Count; idx++)
		{
			obj = CardObjList[idx].CardObj;
			if (null == obj){
				continue;
			}

			// オブジェクトを非表示に
			obj.SetActive(false);
			
			// カードのNGUIをデプス補正
			NguiObjs nguiObjs = obj.GetComponent<NguiObjs>();
			for (int i=0; i < nguiObjs.textures.Length; i++)
			{
				// Shift every widget by the same amount, so their order within the card is kept.
				nguiObjs.textures[i].depth += CLEARPRESENT_CARD_DEPTHOFFSET;
			}

			for (int i=0; i < nguiObjs.labels.Length; i++)
			{
				nguiObjs.labels[i].depth += CLEARPRESENT_CARD_DEPTHOFFSET;
			}

			// カードの個数とレアリティ（星）は非表示に
			nguiObjs.labels  [LABELINDEX_CARDNUM].gameObject.SetActive(false);
			// Hide the owned-count label and the rarity sprite on every reward card.
			nguiObjs.sprites [SPRITEINDEX_CARDNUM].gameObject.SetActive(false);
			
			// カードクリック用にコリジョンを追加
			BoxCollider coll     = obj.AddComponent<BoxCollider>();
			// A collider is needed for NGUI to deliver clicks to the card.
			coll.size            = CLEARPRESENT_CARD_COLLISIONSIZE;
			
			// イベントリスナーを追加してカードの詳細を表示できるように
			UIEventListener eventListener   = obj.AddComponent<UIEventListener>();
			eventListener.onClick           = CardDetail.OnPushCardDetailOn;
		}

		// Loading is finished; SetClearPresent can now find cards.
		IsLoadEnd = true;
	}

	/// <summary>クリア報酬オブジェクトのリリース</summary>
	public void ReleaseClearPresent()
	{
		if (null != CardDetail)
		{
			// Destroy the detail view from the previous load.
			Destroy(CardDetail.gameObject);
			CardDetail   = null;
		}
		
		// クリア報酬オブジェクトの切り捨て
		for (int index = 0; index < ClearPresent.Length; index++)
		{
			if (null == ClearPresent[index]){
				continue;
			}
			// Unlink the slots first, so none keeps a card that is destroyed below.
			ClearPresent[index].UnLinkRef();
		}

		// カードオブジェクト一括削除
		for (int cnt = 0; cnt < CardObjList.Count; cnt++)
		{
			if (null != CardObjList[cnt].CardObj)
			{
				Destroy(CardObjList[cnt].CardObj.gameObject);
			}
		}
		CardObjList.Clear();
		
		// ファイルリストの解放
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(LoadFileList);
		// Cleared after freeing, so a later release does not free the same group again.
		LoadFileList.Clear();
	}

	// カード詳細閉を受け取る
	private void OnCardDetailClose()
	{
	}

	// サムネイル読み込み完了を受け取る
	private void OnLoadEndThumbnail()
	{
		// Lets the wait loop in LoadClearPresentInner finish.
		IsLoadEndThumbnail=true;
	}

	/// <summary>クリア報酬のセットアップ</summary>
	private void SetupClearPresent(int index, Wizard.Item.Id itemID, int subID, int num, bool isacquired)
	{
		// Out-of-range indexes, including extra rewards past the slot count, are ignored.
		if (index < 0 || index >= CLEARPRESENT_MAX)
		{
			return;
		}
		
		switch (itemID)
		{
		// Cards need the objects loaded into CardObjList; the other types build their own
		// thumbnail.
		case Wizard.Item.Id.Card:
			ClearPresent[index].SetVisible(true);
			ClearPresent[index].SetupCard(CardObjList, subID, num, isacquired)	;	// カードの設定
			break;

		case Wizard.Item.Id.RedEther:
		case Wizard.Item.Id.CrystalFree:
		case Wizard.Item.Id.Ticket:
		case Wizard.Item.Id.Sleeve:
		case Wizard.Item.Id.Emblem:
		case Wizard.Item.Id.Degree:
		case Wizard.Item.Id.Rupy:
			ClearPresent[index].SetVisible(true);
			ClearPresent[index].Setup(itemID, subID, num, isacquired);
			break;

		default:
			// Unsupported types only log, and the slot stays hidden from SetClearPresent.
			Cute.Toolbox.DebugManager.LogWarning(string.Format("SetupClearPresent type error. type={0} ID={1} num={2}",itemID, subID, num));
			break;
		}
	}

	/// <summary>クリア報酬の読み込みが終わっているか</summary>
	public bool GetLoadEnd()
	{
		// True when no load is running, including before the first load.
		return IsLoadEnd;
	}

	//--------------------------------------------------
	/// <summary>左側のステージインフォを初期座標位置に</summary>
	public void ResetInfoPosition()
	{
		// Only x is snapped; y and z are kept.
		this.gameObject.transform.localPosition = new Vector3(LEFTSTAGEINFO_X_IN, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
	}

	/// <summary>フィールド選択時に移動させる</summary>
	public void AreaSelectMoveOn(bool isimmediate)
	{
		// A time of 0 makes the tween jump straight to the target.
		iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "x", LEFTSTAGEINFO_X_IN, "time", isimmediate ? 0.0f : 0.5f));
	}

	/// <summary>フィールド選択時 外側へ移動</summary>
	public void AreaSelectMoveOff(bool isimmediate)
	{
		iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "x", LEFTSTAGEINFO_X_OUT, "time", isimmediate ? 0.0f : 0.5f));
	}

	//--------------------------------------------------
	/// <summary>報酬アイテム名を返す</summary>
	public static string GetPresentItemName(int itemID, int subID)
	{
		// Stays empty for unsupported types.
		string result  = string.Empty;

		switch ((Wizard.Item.Id)itemID)
		{
		case Wizard.Item.Id.RedEther:
		case Wizard.Item.Id.CrystalFree:
		case Wizard.Item.Id.Rupy:
			{
				Wizard.SystemText sysText = Wizard.Data.SystemText;
				// The raw item id indexes the text-key table, whose entries line up with
				// reward_type values.
				result = sysText.Get(CLEARPRESENT_NAME[itemID]);
			}
			break;

		case Wizard.Item.Id.Ticket:
			Wizard.Item item = Wizard.Data.Master.ItemList.Find(data => data.detail_id == subID);
			// A ticket's name comes from the item master, looked up by detail_id, or is empty if
			// none matches.
			return (item != null ? item.name : string.Empty);

		default:
			Cute.Toolbox.DebugManager.LogError("GetPresentItemName error. itemID=" + (Wizard.Item.Id)itemID);
			break;
		}

		return result;
	}

	/// <summary>報酬アイテムの画像スプライト名を返す</summary>
	public static string GetPresentItemSpriteName(int itemID)
	{
		// Ids outside the table log an error and give an empty name, which Setup treats as "no
		// sprite".
		if (itemID < 0 || itemID >= CLEARPRESENT_THUMBNAIL_SPRITENAME.Length)
		{
			Cute.Toolbox.DebugManager.LogError("GetPresentItemSpriteName error. itemID=" + (Wizard.Item.Id)itemID);
			return string.Empty;
		}

		// Entries can be empty, and then the sprite is disabled.
		return CLEARPRESENT_THUMBNAIL_SPRITENAME[itemID];
	}

}
