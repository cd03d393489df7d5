/*
 * Shows the player's decks in two rows, custom decks and default decks, either as a standalone
 * screen or inside a deck-select dialog that DeckSelDialogOpen sets up. After asset bundles
 * finish, WaitForSetup waits for the global load flag and asks TaskManager to run CreateDeckUI,
 * which rebuilds every entry and then calls DrawUpdate to fill labels, grey states and sleeve
 * textures. A shared counter, sleeveLoadCounter, tracks the pending sleeve loads, and
 * WaitForSleeve holds back showing the table, closing the loading indicators and setting openEnd
 * until it reaches zero. Tapping an entry either reports the choice to UIManager (dialog mode) or
 * opens an edit dialog with edit, delete, preview, deck-code and rename actions. Several server
 * and dialog replies come back by method name as strings ("CreateDeckUI", "DeckDelete",
 * "DeleteOk", "NameSetEnd", "NameOk", "SelectOk"), so those methods must keep their names.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Audio;
using System.Linq;

using Wizard;
using Wizard.DeckCardEdit;


/// <summary> デッキ選択画面 </summary>
public class DeckListUI : UIBase
{
	// --------------------------------------------------
	// 変数
	// --------------------------------------------------
	/// <summary> 画像配置： 各行の固定高さ </summary>
	private const int NOT_DIALOG_CELL_HEIGHT = 135;
	/// <summary> 画像配置： 最大デッキ数 </summary>
	private const int m_DeckMaxHasNum = 9;
	/// <summary> 画像配置： デッキ種別  </summary>
	private const int DECK_CASTAM = 0;
	/// <summary>
	/// DECK_CASTAM (0) and DECK_DEF (1) index both deckObjList and the row loops: row 0 is filled
	/// from custom decks into m_DeckListTable, row 1 from m_DefaultDeckIdList into
	/// m_DefDeckListTable.
	/// </summary>
	private const int DECK_DEF = 1;
	
	/// <summary> テーブル初期位置: DIALOG表示・DEFAULTページ </summary>
	private const float TABLE_DEFAULT_POS = -1175f;
    
	/// <summary> 各デッキ： テーブル </summary>
	[SerializeField]
	private UIGrid m_DeckListTable;
	/// <summary> 各デッキ： テーブル（default） </summary>
	[SerializeField]
	private UIGrid m_DefDeckListTable;

	/// <summary> 注意メッセージ（通常非表示）  </summary>
	/// <memo>クエスト中の警告のみ</memo>
	[SerializeField]
	private UILabel m_StoryWarnLabel;
	/// <summary> Origin </summary>
	[SerializeField]
	private NguiObjs m_DeckExistOrigin;
	/// <summary> Origin </summary>
	[SerializeField]
	private NguiObjs m_DeckNewOrigin;
	/// <summary> Origin </summary>
	[SerializeField]
	private NguiObjs m_DeckEmptyOrigin;
	/// <summary> 配置オブジェクト群（デッキ本体） </summary>
	List<NguiObjs>[] deckObjList = null;
	/// <summary> 配置オブジェクト： New </summary>
	NguiObjs NewCreateObj = null;
	/// <summary> クラス名ラベル： 現在未使用（非表示） </summary>
	[SerializeField]
	private UILabel m_ClassCharName;
	/// <summary> デッキ名ラベル： 現在未使用（非表示） </summary>
	[SerializeField]
	private UILabel m_DeckName;
	/// <summary> デッキ新規作成メニュー </summary>
	[SerializeField]
	private DeckCreateMenuUI m_DeckCreateMenuPrefab;
	/// <summary> デッキ名変更時のキーボード入力 </summary>
	TouchScreenKeyboard keyboard;
	/// <summary> 選択デッキと配置順を覚えておく変数 </summary>
	int nowId = 0;
	/// <summary>
	/// Position of the tapped entry within its row, parsed back from the button name; OnSelected
	/// turns it into a 1-based default deck number, while nowId holds the DeckId read from the
	/// entry's DeckIndex.
	/// </summary>
	int nowIndex = 0;
	/// <summary> デッキ選択-ダイアログ： モード (デッキへのクラス:0でクラス制約なし) </summary>
	public int DeckClanID = 0;


	/// <summary> 開放判定用 </summary>
	private bool openEnd = false;
	/// <summary> リロード判定。（非リロード状態に変更されるまでリロード） </summary>
	public static bool ReloadDeckListFlag = false;


	/// <summary> デッキ編集画像： Origin </summary>
	[SerializeField]
	private NguiObjs _deckEditDialogOriginal;
	/// <summary> デッキ編集画像 </summary>
	private NguiObjs _deckEditDialog = null;
	/// <summary> デッキ名編集用ダイアログ </summary>
	private NguiObjs _nameEditDialog = null;
	/// <summary> デッキ名変更先格納 </summary>
	private string _nameEditStr = string.Empty;		// ダイアログ確認が必要なので一時保存
	/// <summary> デッキスリーブ画像： Origin </summary>
	[SerializeField]
	private NguiObjs _deckSleeveOriginal;
	/// <summary> スリーブの読み込みが終わっているかの数値</summary>
	private int sleeveLoadCounter = 1;
	/// <summary> デッキスリーブ画像 </summary>
	private NguiObjs _deckSleeve = null;
	/// <summary> スリーブセレクト Origin </summary>
	[SerializeField]
	private SleeveSelection _sleeveSelectOriginal;
	/// <summary> デッキプレビュー画像： Origin </summary>
	[SerializeField]
	private UICardList _deckPreviewPrefab;
	/// <summary> デッキプレビュー画像 </summary>
	private UICardList _deckPreview = null;
	/// <summary> カード詳細画像： Origin </summary>
	[SerializeField]
	private CardDetailUI _cardDetailPrefab;
	/// <summary> カード詳細画像 </summary>
	private CardDetailUI _cardDetail = null;
	/// <summary> Preview-Card: 読み込んだカードリソース一覧 </summary>
	private List<string> _loadCardList = null;
	

	// --------------------------------------------------
	// View(デッキ選択)　変数
	// --------------------------------------------------
	/// <summary> 背景画像： ダイアログ 切り替え時の制御用  </summary>
	[SerializeField]
	private GameObject BackSprite;

	/// <summary> ダイアログ 連携用 </summary>
	[SerializeField]
	private NguiObjs dialogWindowBase;
	/// <summary> ダイアログ 移動させるオブジェクト </summary>
	[SerializeField]
	private GameObject TabeleBase;
	/// <summary> ダイアログ タイトルラベル </summary>
	[SerializeField]
	private UILabel DialogTitleLabel;
	/// <summary> ダイアログ ページ表示マーカー </summary>
	[SerializeField]
	private UISprite[] Radios;
	/// <summary> 退避先：選択クラス </summary>
	public static int SelClass = 0;
	
	/// <summary> ダイアログ モード： 親側ダイアログがOpenされているか？ </summary>
	private bool dialogOpen = false;
	/// <summary> ダイアログ モード： 表示ページ </summary>
	private int deckType = 0;
	/// <summary> ダイアログ モード：継承・設定項目 </summary>
	private bool isBattleEnd = false;
	/// <summary> ダイアログ モード：親側ダイアログ </summary>
	private DialogBase dialogOpenBase = null;

	/// <summary> ダイアログ モード：デフォルトページ状態確認用 </summary>
	private int deckTypeOld = -1;
	/// <summary> ダイアログ モード：初期　で「まだ作っていない」時に生成ボタンを表示するか？ </summary>
	private bool isVisibleCreateNew = true;
	// --------------------------------------------------
	/// <summary> ダイアログCancel時の動作割当用：ストレージ </summary>
	static Action dfe = null;
	static Action dff = null;
	
	/// <summary> 現在選択しているデッキ </summary>
	public static int nowSelectDeck = 0;
	
	// --------------------------------------------------
	// 関数
	// --------------------------------------------------
	// Use this for initialization
	public override void onFirstStart()
	{
		// The footer menu and the top bar are set up only when dialogOpen is false here, so
		// DeckSelDialogOpen has to run before this for the dialog variant to skip them.
		IsShowFooterMenu = !this.dialogOpen;

		// 値の表示
		Wizard.SystemText systemText = Wizard.Data.SystemText;

		// 一時非表示にして生成
		m_DeckExistOrigin.gameObject.SetActive(false);
		// The three templates are deactivated before base setup; CreateDeckUIFade activates each
		// copy it makes, so only the copies are shown.
		m_DeckNewOrigin.gameObject.SetActive(false);
		m_DeckEmptyOrigin.gameObject.SetActive(false);
		base.onFirstStart();
		
		// 各ボタンへのファンクション登録
		if(!this.dialogOpen){
			// The card detail UI is built only in screen mode; the preview opened from the edit
			// dialog passes _cardDetail to UICardList.Init, and dialog mode routes taps to
			// OnSelected instead of that edit dialog.
			SettingDeckEditDialog();
			dialogWindowBase.gameObject.SetActive(false);
			
			int footerMenuIndex = 4;
			UIManager.ChangeViewSceneParam changeViewSceneParam =
				new UIManager.ChangeViewSceneParam ();
			changeViewSceneParam.MyPageMenuIndex = footerMenuIndex;
			changeViewSceneParam.IsCutCardMotion = true;

			// The top bar gets its title from the system text table and a change-scene parameter
			// that leads back to the MyPage view.
			UIManager.GetInstance().creatTopBar(this.gameObject, systemText.Get("Card_0001"),
				UIManager.ViewScene.MyPage, true, changeViewSceneParam);

			// デフォルト高さで設定
			this.m_DeckListTable.cellHeight = NOT_DIALOG_CELL_HEIGHT;
			// Clipping is switched off on this screen's panel only in screen mode; in dialog mode
			// the panel keeps whatever clipping its prefab has.
			this.gameObject.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
		}
	}


	/// <summary> 画面表示時 </summary>
	protected override void onOpen()
	{
		// お知らせ表示
		if(dialogOpen && GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.QUEST){
			// The quest warning shows only when the list is opened as a dialog during a QUEST
			// battle; every other case hides it.
			this.m_StoryWarnLabel.gameObject.SetActive (true);
			this.m_StoryWarnLabel.text = Wizard.Data.SystemText.Get ("Story_0019");
		}
		else {
			this.m_StoryWarnLabel.gameObject.SetActive (false);
		}

		// 値の更新で呼び直し（初回は WaitForSetup側で行う。）
		if (ReloadDeckListFlag) {
			// When ReloadDeckListFlag is raised the entries are rebuilt and the flag cleared; this
			// path returns before DrawUpdate and base.onOpen, and CreateDeckUI opens the scene
			// itself once the sleeves have loaded.
			CreateDeckUI();
			ReloadDeckListFlag = false;
			return;
		}

		// 初期化終了状態の時 
		if(openEnd){
			// openEnd turns true only after the first build's sleeves have finished, so an open
			// before that skips this; afterwards only labels, grey states and sleeves are
			// refreshed, the entry objects stay.
			DrawUpdate();
			// マイページからはドアを開く。　（ダイアログではFadeout処理起動タイミングが異なるので）
			if(!this.dialogOpen){
				UIManager.GetInstance().OnReadyViewScene(true, null, null);
			}
		}

		
		base.onOpen ();
	}
	
	/// <summary> 共通の背景Spriteを利用する。 </summary>
	public override bool IsUseCommonBackground() { return true; }
	/// <summary> Hash値 </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

	/// <summary> AssetBundle準備完了時処理（リソース受け取り用） </summary>
	public override void assetBundleEnd()
	{
		// 全ての読み込み完了を待つ
		StartCoroutine(WaitForSetup());
		
		base.assetBundleEnd();
	}

	/// <summary> 毎フレーム処理（デッキ名編集の入力同期） </summary>
	public override void onMove()
	{
		// NameUpdate copies the rename dialog's label into _nameEditStr every frame, so NameSetEnd
		// sees the latest text.
		NameUpdate();
		base.onMove();
		// The on-screen keyboard path commits only a finished, not cancelled, non-empty entry, and
		// keyboard is cleared afterward so NameSetEnd runs once per entry.
		if(keyboard != null && !keyboard.wasCanceled && keyboard.done && !String.IsNullOrEmpty(keyboard.text))
		{
			_nameEditStr = keyboard.text;
			NameSetEnd();

			keyboard = null;
		}
	}

	// --------------------------------------------
	//　デッキUI生成関係
	// --------------------------------------------
	/// <summary> 同期処理 </summary>
	private IEnumerator WaitForSetup()
	{
		// Polls once per frame until the global load flag is set; the method name CreateDeckUI is
		// then passed to TaskManager as a string, so that method must keep its name.
		while(!Global.IS_LOAD_ALLDONE) {
			yield return null; 
		} 
		
		TaskManager.GetInstance().deckUpdate(this.gameObject, "CreateDeckUI");
	}
	
	/// <summary> 更新処理 </summary>
	public void DrawUpdate()
	{
		// Refreshes entries already built by CreateDeckUIFade; deckObjList is indexed directly, so
		// it must have been filled first.
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		// スリーブの読み込み待ちロード形態だと読み込み中に背景とスリーブが入れ替わってしまう
		// なので読み込みが終わるまでは
		sleeveLoadCounter = 1;

		// sleeveLoadCounter starts at 1 as a guard for the loops: each sleeve load adds 1 before
		// starting and subtracts 1 in its callback, and the decrement after the loops drops the
		// guard. Example: three custom decks with textures and two defaults give 1 + 5 = 6, and
		// WaitForSleeve continues only once the five callbacks and the final decrement bring it to
		// 0.
		for(int i = 0; i < 2; i ++)
		{

			// j is the entry's position in its row; for custom decks it is also the offset given
			// to GetCustomDeck_UsingOffset, which matches the order CreateDeckUIFade added the
			// entries in.
			for(int j = 0; j < deckObjList[i].Count ; j ++)
			{
				NguiObjs DeckTemplate = deckObjList[i][j];
				// カスタムデッキを生成（デフォルトデッキ非表示状態）
				if(i == DECK_CASTAM)
				{
					// A null deck keeps the entry's current texts and starts no sleeve load, so it
					// adds nothing to the counter.
					DeckData dd = dataMgr.GetCustomDeck_UsingOffset(j);
					if(dd != null)
					{
						// ラベル
						if(DeckTemplate.labels.Length >= 3)
						{
							// labels[1] gets the name wrapped by ReplaceOneSpaceWithEol; labels[2]
							// gets a count text whose key depends on whether the deck holds more
							// than 40 card ids.
							string DeckName = dd.GetDeckName();
							string countKey = dd.GetCardIdList().Count > 40 ? "Card_0139" : "Card_0070";
							DeckTemplate.labels[1].text =
								DeckListUI.ReplaceOneSpaceWithEol(string.Format("{0}", DeckName));
							DeckTemplate.labels[2].text =
								Wizard.Data.SystemText.Get(countKey);
						}
						// objs[0] is an overlay: always shown for unavailable decks, whose count
						// text is then replaced, and for available decks shown only while the deck
						// is incomplete.
						if(DeckTemplate.objs.Count > 0)
						{
							// 使用不可
							if(!dd.GetDeckIsAvailable())
							{
								DeckTemplate.objs[0].SetActive(true);
								DeckTemplate.labels[2].text = Wizard.Data.SystemText.Get("System_0022");
							}
							// 未完成の場合に表示
							else
							{
								string countKey = dd.GetCardIdList().Count > 40 ? "Card_0139" : "Card_0070";
								DeckTemplate.objs[0].SetActive(!dd.GetDeckIsComplete());
								DeckTemplate.labels[2].text =
									Wizard.Data.SystemText.Get(countKey);
							}
						}
						// オブジェクト
						if(DeckTemplate.textures.Length >= 1)
						{
							// 資産（スリーブ形式の為、先にダウンロードを行う）
							int SleeveID = dd.GetDeckSleeveID();
							// 事前の処理が終わるまでデッキの生成を待つ
							sleeveLoadCounter ++;
							// Grey state is applied before the sleeve request starts and again
							// inside its callback once the texture is set.
							InActiveButtons(DeckTemplate, dd);

							// The sleeve_<id> path is built twice with a different last flag, once
							// for the load request and once to fetch the loaded texture in the
							// callback, which writes textures[0] and releases one count.
							StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetAsync(
								Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", SleeveID),
								Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, false),
								() => {
									UnityEngine.Texture sleeveTexture = Cute.Toolbox.ResourcesManager.LoadObject<UnityEngine.Texture>(
										Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", SleeveID),
										Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true),
										true, false);
									DeckTemplate.textures[0].mainTexture = sleeveTexture;
									InActiveButtons (DeckTemplate, dd);
									sleeveLoadCounter --;
								}));
						}
					}
				}
				// デフォルトデッキを生成（カスタムデッキ非表示状態）
				else	// i == DECK_DEF
				{
					// リストを取得
					IList<int> defDeckIdList = dataMgr.m_DefaultDeckIdList;
					// Default entries match position j to m_DefaultDeckIdList, and the deck itself
					// comes from the dictionary keyed by that id.
					IDictionary<int, DeckData> defDeckDataDict = dataMgr.m_DefaultDeckDataDict;

					// 余剰処理
					if(j >= defDeckIdList.Count ) { continue; }

					DeckData dd = defDeckDataDict[defDeckIdList[j]];
					// リスト部分の背景演出オブジェクトは非表示
					DeckTemplate.objs[0].SetActive(false);

					// Every default entry hides the overlay, shows the same label text and uses
					// sleeve 1, whatever the deck.
					DeckTemplate.labels[1].text = Wizard.Data.SystemText.Get ("Card_0002");

					// 資産（スリーブ形式の為、先にダウンロードを行う）
					var SleeveID = 1;
					// 事前の処理が終わるまでデッキの生成を待つ
					sleeveLoadCounter ++;
					InActiveButtons(DeckTemplate, dd);
					// Default sleeves load the material asset sleeve_1_M and copy its mainTexture,
					// unlike custom decks, which load a texture directly.
					StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetAsync(
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}_M", SleeveID),
						Cute.ResourcesManager.AssetLoadPathType.SleeveMaterial, false),
						() => {
							UnityEngine.Material sleeveMaterial = Cute.Toolbox.ResourcesManager.LoadObject<UnityEngine.Material>(
								Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}_M", SleeveID),
								Cute.ResourcesManager.AssetLoadPathType.SleeveMaterial, true),
								true, false);
							DeckTemplate.textures[0].mainTexture = sleeveMaterial.mainTexture;
							InActiveButtons(DeckTemplate, dd);
							sleeveLoadCounter --;
						}));
				}
			}
		}
		// 生成中の処理が終わったよー。
		sleeveLoadCounter --;
	}

	/// <summary> デッキ選択候補を非活性化するかの判定 </summary>
	private void InActiveButtons(NguiObjs DeckTemplate, DeckData dd){
		// クラス制約あり
		if(DeckClanID != 0)
		{
			// A nonzero DeckClanID limits the choice to one clan: a deck whose class maps to
			// another clan type is greyed. Example: DeckClanID 3 and a deck of clan type 5 is
			// greyed; DeckClanID 0 skips the check.
			int clanId = (int)GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm(dd.GetDeckClassID()).GetClassCharaClanType();
			if(clanId != DeckClanID)
			{
				UIManager.SetObjectToGrey(DeckTemplate.gameObject, true);
			}
		}
		// クエストスタート時は条件付き
		if(isBattleEnd)
		{
			// isBattleEnd, set from DeckSelDialogOpen's battle argument, also greys decks that are
			// incomplete or unavailable. This method only turns grey on; entries rebuilt by
			// CreateDeckUIFade start ungreyed.
			if(!dd.GetDeckIsComplete() || !dd.GetDeckIsAvailable())
			{
				UIManager.SetObjectToGrey(DeckTemplate.gameObject, true);
			}
		}
	}

	/// <summary> タスク呼び出し用 </summary>
	private void CreateDeckUI()
	{
		// Reached by name through TaskManager and from onOpen on reload, both with fadein true;
		// DeleteOk rebuilds with false.
		CreateDeckUIFade(true);
	}

	/// <summary> デッキ表示最終。 </summary>
	/// <param name="fadein"> フェードイン。（デッキ名編集など、一時停止起動時） </param>
	private void CreateDeckUIFade(bool fadein)
	{
		// 削除処理
		if(deckObjList != null)
		{
			// DestroyImmediate removes the previous entries at once, so they are gone from the
			// grids before new children are added under the same parents.
			for(int i = 0; i < 2; i ++)
			{
				for(int j = 0; j < deckObjList[i].Count; j ++)
				{
					GameObject.DestroyImmediate(deckObjList[i][j].gameObject);
				}
			}
		}

		// 同封も削除
		if(NewCreateObj != null)
		{
			GameObject.Destroy(NewCreateObj.gameObject);
		}
		

		// デッキ描画用一時保存
		deckObjList = new List<NguiObjs>[2];
		// 一時保存
		NguiObjs ad  = null;
		// new追加部分
		int newAddNum = -1;
		// オブジェクト名用の連番
		int CreateNum = 0;

		// The default list and dictionary are read once here and reused by the row loop.
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		var defDeckIdList = dataMgr.m_DefaultDeckIdList;
		var defDeckDataDict = dataMgr.m_DefaultDeckDataDict;


		// ダイアログ表示時：カスタムデッキが無ければデフォルトページを初期表示
		bool ldialogOpen = this.dialogOpen;

		// ldialogOpen starts as dialogOpen and is cleared as soon as one custom deck qualifies, so
		// it stays true only in dialog mode with no custom deck that is complete or has cards; it
		// then decides that the dialog opens on the default page.
		for(int i = 0; i < 2; i ++)
		{
			deckObjList[i] = new List<NguiObjs>();

			UIGrid obj;
			if(i == DECK_CASTAM)
			{
				obj = m_DeckListTable;
			}
			else
			{
				obj = m_DefDeckListTable;
			}

			// The custom row has one slot per custom deck; the default row is capped at
			// m_DeckMaxHasNum. Example: 12 default ids give 9 default entries.
			int maxNum = 0;
			if(i == DECK_CASTAM)
			{
				maxNum = dataMgr.GetCustomDeckNum();
			}
			else
			{
				// デフォルト部分は最大デッキ数をカバーしていれば良いので、そちらから。
				maxNum = Math.Min(defDeckIdList.Count, m_DeckMaxHasNum);
			}

			for(int j = 0; j < maxNum;j ++)
			{
				DeckData dd = null;
				bool createFlag = false;
				
				if(i == DECK_CASTAM)
				{
					dd = dataMgr.GetCustomDeck_UsingOffset(j);
					// A custom slot counts as an existing deck when it is complete or holds any
					// card; otherwise it falls through to the create-new or empty branch.
					if(dd.GetDeckIsComplete() || !dd.IsNoCard()){
						createFlag = true;
						
						// カスタムデッキ表示があれば、初期状態をデッキSelにする。
						ldialogOpen = false;
					}
				}
				else
				{
					if(j >= defDeckIdList.Count ) { continue; }
					
					createFlag = true;
					dd = defDeckDataDict[defDeckIdList[j]];
				}

				// Three entry kinds: an existing deck from m_DeckExistOrigin; the first empty
				// custom slot from m_DeckNewOrigin when not in battle mode and creation is
				// allowed; every later empty slot from m_DeckEmptyOrigin. Example: custom slots
				// deck, empty, empty, deck give exist, new, empty, exist.
				if(createFlag)
				{
					// 各デッキのオブジェクト生成
					ad = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(m_DeckExistOrigin);
					// 生成時に生成オブジェクトの参照にエフェクト設定
					UIEventListener.Get(ad.gameObject).onPress +=
						(GameObject g, bool b) => StartCoroutine(PushedAnimation(g));
					// 押したらダイアログ呼び出しするために 呼び出し部分を参照。
					UIButton DeckButton = ad.GetComponent<UIButton>();
					// Entries go into deckObjList in creation order, which is what DrawUpdate's
					// index j relies on.
					deckObjList[i].Add(ad);
					// 配置オブジェクト　に画像登録
					UITexture TempSprite = ad.GetComponent<UITexture>();
					
					// The skin id is formatted with two digits (7 becomes "07") to name the list
					// texture, and the same string fetches it in the callback.
					string SetTextureName = dd.GetDeckSkinID().ToString("00");
					
					var ObjTextureName =new List<string>{
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(
							dd.GetDeckSkinID().ToString("00"),
							Cute.ResourcesManager.AssetLoadPathType.DeckListTexture, false)
					};
					
					// DeckIndex.DeckId is what the click handler reads later to look the deck up.
					ad.GetComponent<DeckIndex>().DeckId = dd.GetDeckID();
					

					// Besides setting the list texture, the callback disables the button of decks
					// outside DeckClanID, so they cannot be tapped, whereas DrawUpdate only greys
					// them.
					StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(ObjTextureName,  ()=> {

						TempSprite.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(SetTextureName,
							Cute.ResourcesManager.AssetLoadPathType.DeckListTexture, true),
							true, false);

						if(DeckClanID != 0)
						{
							int clanId = (int)GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm(dd.GetDeckClassID()).GetClassCharaClanType();
							if(clanId != DeckClanID)
							{
								DeckButton.isEnabled = false;
							}
						}
					}, true));



					if(ad != null)
					{
						// Object names follow a running number; for existing decks it is replaced
						// below, since DeckButton lives on the same object.
						ad.name = "" + CreateNum;
						CreateNum ++;
						ad.gameObject.SetActive(true);
						// Parenting under the row's grid places the entry in that grid, and the
						// scale is reset to 1 after reparenting.
						ad.transform.parent = obj.transform;
						ad.transform.localScale = new Vector3(1f, 1f, 1f);
						
						// 実機上で対応
						ad.gameObject.layer = 24;
					}
					
					// モード: カードデッキ選択
					DeckButton.name = "" + j;
					// Setting DeckButton.name renames the entry's GameObject to the row index j,
					// which the click handler parses back into nowIndex.
					DeckButton.onClick.Clear();
					// On tap the deck is looked up by its DeckId; name, id, class and maintenance
					// card ids are published to DeckCardEditUI's static fields for the edit
					// screen, any copy source is cleared, and OnSelectDeck handles the rest, with
					// edit buttons only outside dialog mode.
					DeckButton.onClick.Add(new EventDelegate(()=>{
						this.nowIndex = int.Parse(DeckButton.name);
						var nowDeckID = DeckButton.GetComponent<DeckIndex>().DeckId;
						this.nowId = nowDeckID;
						DeckData dd2 = dataMgr.GetCustomDeck_UsingDeckId(nowDeckID);
						string deckName = dd2.GetDeckName();
                        int deckClassID = dd2.GetDeckClassID();
						DeckCardEditUI.CurrentDeckName = dd2.GetDeckName();
						DeckCardEditUI.CurrentDeckId = nowDeckID;
						DeckCardEditUI.CurrentClassType = (CardBasePrm.ClanType)dd2.GetDeckClassID();
						DeckCardEditUI.CopySrcDeckData = null;
						DeckCardEditUI.MaintenanceCardIds = dd2.MaintenanceCardIds;
						OnSelectDeck(dd2, !dialogOpen);
					}));

				}
				// モード： カード未作成、模様空欄　一枚目用
				else if (newAddNum == -1 && !isBattleEnd && isVisibleCreateNew)
				{
					// パラメータの初期化
					newAddNum = dd.GetDeckID();
					// newAddNum stores this slot's deck id, which also marks the create-new slot
					// as taken, so later empty slots use the empty template.
					ad = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(m_DeckNewOrigin);
					// 生成時に生成オブジェクトの参照にエフェクト設定
					UIEventListener.Get(ad.gameObject).onPress +=
						(GameObject g, bool b) => StartCoroutine(PushedAnimation(g));
					NewCreateObj = ad;
					deckObjList[i].Add(ad);
					ad.GetComponent<DeckIndex>().DeckId = newAddNum;
						
					if(ad != null)
					{
						ad.name = "" + CreateNum;
						ad.gameObject.SetActive(true);
						ad.transform.parent = obj.transform;
						ad.transform.localScale = new Vector3(1f, 1f, 1f);
						// 実機上で対応
						ad.gameObject.layer = 24;
					}

					UIButton DeckButtonNew = ad.GetComponent<UIButton>();
					// createNew opens the deck creation menu in a close-only dialog; when the menu
					// reports its final choice, the slot's DeckId becomes
					// DeckCardEditUI.CurrentDeckId with no name, the maintenance ids of this
					// slot's deck are passed on, and the dialog closes.
					Action createNew = ()=> {
						var nowDeckID = DeckButtonNew.GetComponent<DeckIndex>().DeckId;

						DeckCreateMenuUI menu =
							Instantiate(m_DeckCreateMenuPrefab) as DeckCreateMenuUI;
						DialogBase dialog =
							UIManager.GetInstance().CreateDialogClose(false);
						dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Card_0108"));
						dialog.SetButtonLayout (DialogBase.ButtonLayout.CloseBtn);
						dialog.SetObj(menu.gameObject);
						menu.OnSelectFinally = () => {
							
							DeckCardEditUI.CurrentDeckName = null;
							DeckCardEditUI.CurrentDeckId = nowDeckID;
							DeckCardEditUI.MaintenanceCardIds = dd.MaintenanceCardIds;
							dialog.CloseWithoutSelect();
						};
					};
						DeckButtonNew.onClick.Clear();
						// Inside the select dialog, creation first asks for confirmation, and
						// confirming closes the parent dialog from DeckSelDialogOpen before
						// createNew; in screen mode createNew runs at once. The decide sound plays
						// on the click in both cases.
						DeckButtonNew.onClick.Add(new EventDelegate(()=>{
						// ダイアログ内部からのデッキ作成
						if(this.dialogOpen){
							// 確認ダイアログを表示し、了承時に親ダイアログを閉じて作成
							DialogBase dialog = UIManager.GetInstance().CreateDialogClose (false);
							dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_DeckEdit_004_Title"));
							dialog.SetText(Wizard.Data.SystemText.Get("Card_0086"), false);
							dialog.SetButtonLayout (DialogBase.ButtonLayout.BlueBtn_CancelBtn);
							dialog.SetButtonText(
								Wizard.Data.SystemText.Get("Dia_DeckEdit_004_Button"),
								null, null);
							dialog.onPushButton1 = () => {
								this.dialogOpenBase.CloseWithoutSelect();
								createNew();
							};
							dialog.SetPanelDepth (100);
						}
						// 通常のデッキ作成
						else
						{
							createNew();
						}
						GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
					}));
				}
				// モード： 一枚目以外。
				else
				{
					// 事前処理
					newAddNum = dd.GetDeckID();
					// Later empty slots only show an empty frame; they get no press animation or
					// click handler.
					ad = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(m_DeckEmptyOrigin);
					NewCreateObj = ad;
					deckObjList[i].Add(ad);
					ad.GetComponent<DeckIndex>().DeckId = newAddNum;

					if(ad != null)
					{
						ad.name = ""+ CreateNum;
						ad.gameObject.SetActive(true);
						ad.transform.parent = obj.transform;
						ad.transform.localScale = new Vector3(1f, 1f, 1f);
						
						// 実機上で対応
						ad.gameObject.layer = 24;
					}

				}
			}


		}

		// 一度非表示にする（複数表示に見えてしまうため）
		TabeleBase.SetActive(false);

		// ダイアログ生成調整
		if(dialogOpen)
		{
			// カスタムデッキが無い場合はデフォルトページを表示
			if(ldialogOpen){
				// With no custom deck to show, the table jumps straight to the default page with
				// no slide or sound; otherwise updateDeckType runs, and on the first build
				// (deckType 0, deckTypeOld -1) it slides to the custom page silently.
				SetDefaultDeckPosition();
				SetDefaultDeck();
			}
			// それ以外の場合には　カスタムページで実行
			else
			{
				updateDeckType();
			}
			DialogTitleLabel.gameObject.SetActive(true);
			foreach(UISprite radio in Radios)
			{
				radio.gameObject.SetActive(true);
			}
    		// Arrows are set after the page is chosen so only the arrow toward the other page
    		// shows.
    		updateArrows();

			// Every entry and the dialog's first object switch pages on a flick, left or right.
			foreach(List<NguiObjs> deckObjListStepOne in deckObjList) {
				foreach(NguiObjs deckObjListStepTwo in deckObjListStepOne) {
    				UIManager.SetObjectAsFlicker(deckObjListStepTwo.gameObject, GoToCustomPage, GoToDefaultPage, 50);
				}
			}
			UIManager.SetObjectAsFlicker(dialogWindowBase.objs[0], GoToCustomPage, GoToDefaultPage, 50);
		}
		
		// プレハブ読み込みで負荷のかかる処理起動
		DrawUpdate();

		// 文字などの読み込みが終わってからFadeOutをはじめないと表示が崩れるため
        StartCoroutine(WaitForSleeve(()=>{
			// ダイアログ：追加画像
			SettingDeckEditDialogSleeve();
			// Runs only after every sleeve load started by DrawUpdate has called back: the loading
			// indicators close, the scene opens (screen mode with fadein), openEnd is set, and the
			// table hidden at the start is shown with text and sleeves already in place.
			UIManager.GetInstance().closeInSceneLoading(true);
			UIManager.GetInstance().closeInSceneCenterLoading(true);
			
			// モード:ダイアログで解除。それ以外はFadeOut起動。
			if(!dialogOpen && fadein)
			{
				// DeleteOk passes fadein false, so a rebuild after deletion does not call
				// OnReadyViewScene again.
				UIManager.GetInstance().OnReadyViewScene(true, null, null);
			}
			this.openEnd = true;
			
			// Both grids are laid out now that all entries are their children, before the table
			// becomes visible.
			this.m_DeckListTable.Reposition();
			this.m_DeckListTable.repositionNow = true;

			this.m_DefDeckListTable.Reposition();
			this.m_DefDeckListTable.repositionNow = true;

			TabeleBase.SetActive(true);
			StartCoroutine(assetSetting());

        }));
	}
	/// <summary>
	/// Polls each frame while sleeveLoadCounter is above zero, so the action waits until every
	/// pending sleeve callback and DrawUpdate's closing decrement have run.
	/// </summary>
	private IEnumerator WaitForSleeve(Action action){
		while(sleeveLoadCounter > 0){ yield return null; }
		action();
	}

	/// <summary> 各デッキのAnimation（タッチ時） </summary>
	private IEnumerator PushedAnimation(GameObject obj)
	{
		// Plays the entry's TweenScale forward on press and in reverse once mouse button 0 is
		// released; entries without a TweenScale are left unchanged.
		TweenScale scl = obj.GetComponent<TweenScale>();
		if(!scl) { yield break; }

		scl.PlayForward();
		while(Input.GetMouseButton(0)) { yield return null; }
		scl.PlayReverse();
	}

	/// <summary> 特定文章に分割する表示用（1行12文字前後。） </summary>
	private static string ReplaceOneSpaceWithEol(string s){

		// 12文字以内ならそのまま
		int LIMIT = 12;
		// Names of 12 characters or fewer are returned as they are.
		if(s.Length <= LIMIT){ return s; }

		// 以下特殊処理

		// この位置以降の空白で改行する
		int DOUBLE_LIMIT_LENGTH = s.Length - LIMIT;
		// The break must leave at most 12 characters on the second line, so only spaces at index
		// s.Length - 12 or later qualify, searching backward from index 12.
		int IndexStr = LIMIT;
		
		int? lastIndexOfSplitWord = null;
		while(true)
		{
			// Each found space is recorded and the search continues before it, so the loop ends on
			// the earliest qualifying space. Example: "Aggro Dragon Deck" (17 chars, bound 5)
			// finds 12, then 5, then none, and splits at 5.
			IndexStr =s.LastIndexOf(' ', IndexStr);
			if(IndexStr != -1 && IndexStr >= DOUBLE_LIMIT_LENGTH)
			{
				lastIndexOfSplitWord = IndexStr;
				IndexStr --;
			}
			else
			{
				break;
			}
		}
		// The chosen space is replaced by a line break: "Aggro Dragon Deck" becomes "Aggro" and
		// "Dragon Deck".
		if(lastIndexOfSplitWord != null)
		{
			s = s.Substring(0, (int)lastIndexOfSplitWord) +
					"\n" + s.Substring((int)lastIndexOfSplitWord + 1);
		}
		else
		{
			// With no qualifying space the name is cut hard after 12 characters; a 15-character
			// name without spaces becomes 12 characters, a break, then 3.
			s = s.Substring(0, LIMIT) + "\n" + s.Substring(LIMIT);
		}
		return s;
	}


	// --------------------------------------------
	// DIALOG用関数
	// --------------------------------------------
	/// <summary> デッキ編集UI作成 </summary>
	private void SettingDeckEditDialog()
	{
		// Built once under this object and kept hidden on the "Detail" layer until the preview
		// opens a card; HideDeckViewer closes it through CloseDefault.
		_cardDetail = Instantiate(_cardDetailPrefab) as CardDetailUI;
		_cardDetail.transform.parent = this.transform;
		_cardDetail.transform.localPosition = Vector3.zero;
		_cardDetail.transform.localScale = Vector3.one;
		_cardDetail.Initialize(LayerMask.NameToLayer("Detail"));
		_cardDetail.gameObject.SetActive(false);
	}

	/// <summary> スリーブを作り直す </summary>
	private void SettingDeckEditDialogSleeve()
    {
        // Acts only once the edit dialog exists: reloads the sleeve of deck nowId and writes it
        // into textures 0 to 2. Called after the list is built, when the edit dialog opens and
        // after a sleeve change.
        if (_deckEditDialog != null)
        {
            int SleeveID = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(nowId).GetDeckSleeveID();

				StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetAsync(
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", SleeveID),
						Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, false),
						() => {
							UnityEngine.Texture tex = Cute.Toolbox.ResourcesManager.LoadObject<UnityEngine.Texture>(
								Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", SleeveID),
								Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true),
								true, false);
							_deckEditDialog.textures[0].mainTexture = tex;
							_deckEditDialog.textures[1].mainTexture = tex;
							_deckEditDialog.textures[2].mainTexture = tex;
				}));
        }
    }

	/// <summary> デッキボタンの通知先 </summary>
	private void OnSelectDeck(DeckData deck, bool edit)
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

		// In dialog mode a tap reports the choice at once; in screen mode it opens the edit
		// dialog.
		if(dialogOpen)
		{
			OnSelected();
		}
		else
		{
			// ダイアログ表示
			CreateDeckEditDialog(deck, edit);
		}
	}

	/// <summary> デッキ編集用ダイアログ作成 </summary>
	/// <param name="edit"> 編集系ボタン表示 </param>
	private void CreateDeckEditDialog(DeckData deck, bool edit)
	{
		
		// The dialog content is built only while _deckEditDialog is null; a destroyed Unity object
		// also compares equal to null here.
		if(_deckEditDialog == null)
		{
			DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
			dia.SetTitleLabel(String.Empty);
			
			// デッキ編集画像
			{
				_deckEditDialog = Instantiate(_deckEditDialogOriginal) as NguiObjs;
				Wizard.SystemText text = Wizard.Data.SystemText;
				dia.SetSize (DialogBase.Size.M);
				dia.SetObj (_deckEditDialog.gameObject);
				_deckEditDialog.gameObject.SetActive(true);

				// Edit mode gets three buttons: 1 opens the deck edit scene, 2 asks to confirm
				// deletion, 3 opens the card preview; otherwise one decision button with an empty
				// handler.
				if(edit)
				{
					dia.SetButtonLayout (DialogBase.ButtonLayout.BlueBtn_RedBtn_GrayBtn);
					dia.SetButtonText(text.Get("Card_0007"), text.Get("Card_0008"),
				                  	text.Get("Card_0083"));
				}
				else
				{
					dia.SetButtonLayout (DialogBase.ButtonLayout.DecisionBtn);
				}

                // ポップアップ前面に表示
                dia.SetPanelDepth(100);

				if(edit)
				{
					dia.onPushButton1 = () => {
						UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit, null);
					};
					dia.onPushButton2 = () => {
						// The edit dialog closes first; the delete confirmation reports back by
						// the method name "DeckDelete", which deletes
						// DeckCardEditUI.CurrentDeckId, the id set when the entry was tapped.
						if(_nameEditDialog == null)
						{
							dia.CloseWithoutSelect();
							
							DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
							dialog.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_DeckEdit_001_Title"));
							dialog.SetText(Wizard.Data.SystemText.Get("Card_0009"), false);
							dialog.SetButtonLayout (DialogBase.ButtonLayout.RedBtn_CancelBtn);
							dialog.SetButtonText(Wizard.Data.SystemText.Get("Card_0104"),
								null, null);
							dialog.SetReturnMsg(this.gameObject, "DeckDelete", string.Empty, string.Empty, string.Empty);
						}
					};
					dia.ClickSe_Btn3 = Se.TYPE.SYS_COMMON_BUTTON;
					dia.onPushButton3 = () => {
						StartCoroutine(ShowDeckViewer(deck));
                    };
				}
				else
				{
					dia.onPushButton1 = () => {
					};
				}
				
				_deckEditDialog.labels[0].text = deck.GetDeckName();
				_deckEditDialog.labels[1].text = text.Get("Common_0203");
				_deckEditDialog.labels[2].text = text.Get("Card_0015");
				_deckEditDialog.labels[3].text = text.Get("Card_0017");
				_deckEditDialog.labels[4].text = text.Get("Battle_0205");

				// Level, exp needed for the next level and the progress ratio come from the class
				// of the deck passed in; the art below uses the nowId deck, which is the same deck
				// when opened from a tap.
				UIManager.CharaExps ce = UIManager.GetInstance().GetClassCharaExps(deck.GetDeckClassID());
				_deckEditDialog.labels[5].text = ce.ExpRequiredInLvUp.ToString();

				UIProgressBar progressBar = _deckEditDialog.objs[1].GetComponent<UIProgressBar>();
				progressBar.value = ce.ExpRatioInCurrentLv;
				
				// 現在選択中のデッキ情報 (ダイアログでは /nowId/ で選択を行っている）
				DeckData selectDeckData = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(nowId);
				int SkinId = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[selectDeckData.GetDeckClassID()].GetSkinId();
				
				_deckEditDialog.labels[6].text = ce.ClassLv.ToString();
				// テクスチャ参照：空白
				_deckEditDialog.textures[3].mainTexture = null;
				// The character card and name textures are cleared first, so art from an earlier
				// deck does not show while the new set loads.
				_deckEditDialog.textures[4].mainTexture = null;
				
					// 画像：クラスキャラ・スリーブ
					
					int SleeveID = selectDeckData.GetDeckSleeveID();
					// Four assets are requested as one group: card, name image and level icon for
					// the class skin, plus the sleeve; textures 3 to 5 are filled once all have
					// loaded, while the sleeve is set through SettingDeckEditDialogSleeve.
					var objs = new List<string>{
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								SkinId.ToString("00"),
								Cute.ResourcesManager.AssetLoadPathType.ClassCharaCard, false),
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								DataMgr.GetNameTextureName(SkinId),
								Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, false),
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								SkinId.ToString("00"),
								Cute.ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, false),
							Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format("sleeve_{0}", SleeveID),
								Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, false),
						};

				StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(objs, ()=> {
					_deckEditDialog.textures[3].mainTexture =
						Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								SkinId.ToString("00"),
								Cute.ResourcesManager.AssetLoadPathType.ClassCharaCard, true),
								true, false) as Texture;
					_deckEditDialog.textures[4].mainTexture =
						Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(
								DataMgr.GetNameTextureName(SkinId),
								Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, true),
								true, false) as Texture;
					_deckEditDialog.textures[5].mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
						Cute.Toolbox.ResourcesManager.GetAssetTypePath(
							SkinId.ToString("00"),
							Cute.ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, true),
						true, false);
					
					// DIALOG表示の為の要素
					CostCurveUI cost = _deckEditDialog.objs[0].GetComponent<CostCurveUI>();
					// The cost curve is drawn from the selected deck's card id list.
					cost.Refresh(selectDeckData.GetCardIdList().ToArray());
					// 表示更新
					_deckEditDialog.gameObject.SetActive(false);
					_deckEditDialog.gameObject.SetActive(true);
				}, true));
				
				// スリーブ画像オブジェクトは共通化している。
				SettingDeckEditDialogSleeve();

				UIButton button1 = _deckEditDialog.buttons[0];
				UIButton button2 = _deckEditDialog.buttons[1];
				UIButton button3 = _deckEditDialog.buttons[2];
				// Button 2 (sleeve change) is hidden; button 1 (deck code) is greyed and left
				// without a handler unless the deck is complete.
				button2.gameObject.SetActive(false);
				UIManager.SetObjectToGrey(button1.gameObject, !deck.GetDeckIsComplete());

				button1.onClick.Clear();
				if(deck.GetDeckIsComplete())
				{
					button1.onClick.Add(new EventDelegate(()=>{
						GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
						UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

						// The selected deck's card ids and clan type are sent to generate a deck
						// code; success goes to GenerateDeckCodeSuccessful, which also closes the
						// loading indicator opened here, and failures to BaseTask's shared
						// handlers.
						GenerateDeckCodeTask task = new GenerateDeckCodeTask();
						int[] cards = selectDeckData.GetCardIdList().ToArray();
						int clanType =
							(int)GameMgr.GetIns()
							.GetDataMgrIns().GetAllClassPrm(selectDeckData.GetDeckClassID())
							.GetClassCharaClanType();
						task.SetParameter(clanType, GenerateDeckCodeTask.SubmitDeckType.NORMAL, cards);
						StartCoroutine (
							Cute.Toolbox.NetworkManager.Connect(task,
							                       GenerateDeckCodeSuccessful,
							                       BaseTask.OnRequestFailed,
							                       BaseTask.OnFailedErrorCode,
							                       false));
					}));
				}

				button2.onClick.Clear();
				button2.onClick.Add(new EventDelegate(()=>{
					CreateSleeveWindow();        
				}));

				button3.onClick.Clear();
				button3.onClick.Add(new EventDelegate(()=>{
					// Opens a text input dialog pre-filled with the current name, which also seeds
					// _nameEditStr; the same 24 passed to the input dialog appears in the hint
					// text. Confirming reports by the name "NameSetEnd", and _nameEditDialog keeps
					// the input area so NameUpdate can mirror its label each frame.
					if(_nameEditDialog == null)
					{
						DialogBase dialog = UIManager.GetInstance().CreateInputDialogClose(
										30, 24, UIInput.KeyboardType.Default);
						dialog.InputAreaObjs.labels[0].text =
							_nameEditStr = deck.GetDeckName();
						dialog.InputAreaObjs.labels[1].text =
							deck.GetDeckID().ToString();
						dialog.InputAreaObjs.labels[2].text = text.Get("Card_0012");
						dialog.InputAreaObjs.labels[3].text =
							text.Get("Common_0401", new string[] {24.ToString()});

						dialog.SetTitleLabel(text.Get( "Card_0011"));
						dialog.SetReturnMsg(this.gameObject, "NameSetEnd", string.Empty, string.Empty, string.Empty);
						dialog.SetPanelDepth(2000);


						_nameEditDialog = dialog.InputAreaObjs;
						_nameEditDialog.gameObject.SetActive(true);
						GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
					}
				}));
			}
		}
	}
	
	/// <summary> デッキ名変更先口 </summary>
	private void NameSetEnd()
	{
		// A rename is sent only when the text differs from the stored name of
		// DeckCardEditUI.CurrentDeckId; an unchanged name sends nothing and shows no result.
		// "NameOk" is given as the reply method.
		if(GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(
			DeckCardEditUI.CurrentDeckId).GetDeckName() != _nameEditStr)
		{
			TaskManager.GetInstance().deckNameChange(this.gameObject,
				DeckCardEditUI.CurrentDeckId, _nameEditStr, "NameOk");
		}
	}

	/// <summary> デッキ名編集完了用 </summary>
	private void NameOk()
	{
		// After the rename is accepted, loading closes and a result dialog appears; its OK copies
		// the new name to DeckCardEditUI, the edit dialog title and, through DrawUpdate, the list
		// labels.
		Wizard.SystemText text = Wizard.Data.SystemText;
		UIManager.GetInstance().closeInSceneLoading(true);
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(text.Get("Dia_DeckEdit_003_Title"));
		dialog.SetText(text.Get("Card_0014"), false);
		dialog.SetButtonLayout (DialogBase.ButtonLayout.OkBtn);
		dialog.SetPanelDepth(2000);
		dialog.onPushButton1 = () => {
			DeckCardEditUI.CurrentDeckName = _nameEditStr;
			_deckEditDialog.labels[0].text = _nameEditStr;
			DrawUpdate();
		};
	}

	/// <summary> デッキ名編集前の入力文字列同期処理 </summary>
	private void NameUpdate()
	{
		if(_nameEditDialog != null)
		{
			// Mirrors whatever the rename input currently shows.
			_nameEditStr = _nameEditDialog.labels[0].text;
		}
	}

	/// <summary> デッキ削除 </summary>
	private void DeckDelete()
	{
		// MyPage's card reload is enabled before the request, and the deck's class id is read from
		// local data while the deck still exists; "DeleteOk" is the reply method.
		MyPageUINew.SetEnableReloadCard();
		TaskManager.GetInstance().deckDelete(this.gameObject,
			DeckCardEditUI.CurrentDeckId, "DeleteOk",
			GameMgr.GetIns().GetDataMgrIns()
			.GetCustomDeck_UsingDeckId(DeckCardEditUI.CurrentDeckId).GetDeckClassID());
	}

	/// <summary>
	/// Shows the delete result and rebuilds the whole list when that dialog closes, with fadein
	/// false so the scene is not opened again.
	/// </summary>
	private void DeleteOk()
	{
		DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
		dia.SetTitleLabel(Wizard.Data.SystemText.Get("Dia_DeckEdit_002_Title"));
		dia.SetText(Wizard.Data.SystemText.Get("Card_0010"), false);
		dia.SetButtonLayout (DialogBase.ButtonLayout.OkBtn);
		dia.OnClose = () => {
			CreateDeckUIFade(false);
		};
	}

	/// <summary> スリーブセレクトウィンドウ表示 </summary>
	private void CreateSleeveWindow()
	{
		// Opens an XL sleeve selection dialog for deck nowId with a loading indicator; the
		// decision button passes the chosen sleeve id to SelectOkConfirm, and SelectOk closes that
		// indicator.
		UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
		dia.SetSize (DialogBase.Size.XL);
		dia.SetTitleLabel(Wizard.Data.SystemText.Get( "Card_0015"));
		dia.SetButtonLayout (DialogBase.ButtonLayout.DecisionBtn);
		SleeveSelection sleeveSelect =
			Instantiate(_sleeveSelectOriginal) as SleeveSelection;
		dia.SetObj (sleeveSelect.gameObject);
		// スリーブウィンドウのレイヤーをダイアログと揃えないと画像が表示されなくなる
		NGUITools.SetLayer(sleeveSelect.gameObject,dia.gameObject.layer);
		// The selection window gets the deck id nowId, not a row index, despite the field's name.
		sleeveSelect.deckSelectIndex = nowId;

		dia.onPushButton1 = () => {
			SelectOkConfirm(sleeveSelect.nowSelectSleeveId);
		};
		dia.SetPanelDepth(400);
	}

	/// <summary> デッキコード作成 </summary>
	/// <param name="error"> 結果コード </param>
	private void GenerateDeckCodeSuccessful(Cute.NetworkTask.ResultCode error)
	{
		// The code is read from Wizard.Data.GenerateDeckCode after the request; button 1 copies it
		// to the clipboard and confirms in a popup at the same depth.
		UIManager.GetInstance().closeInSceneCenterLoading(true);

		string deckCode = Wizard.Data.GenerateDeckCode.deck_code;

		DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
		dia.SetSize (DialogBase.Size.S);
		dia.SetTitleLabel(Wizard.Data.SystemText.Get("Card_0120"));
		dia.SetButtonLayout (DialogBase.ButtonLayout.BlueBtn_GrayBtn);
		dia.SetText(Wizard.Data.SystemText.Get("Card_0128", new string[]{deckCode}), false);
		dia.SetButtonText(Wizard.Data.SystemText.Get("Card_0133"),
		                  Wizard.Data.SystemText.Get("Common_0008"), null);
		dia.onPushButton1 = () => {
			Cute.NativePluginWrapper.SetStringToClipboard(deckCode);
			DialogBase popup = UIManager.GetInstance().CreateConfirmationDialog(
				Wizard.Data.SystemText.Get("Card_0132", new string[]{deckCode}));
			popup.SetPanelDepth (400);
		};
		dia.SetPanelDepth (400);
	}

	/// <summary> 決定ボタン押下 -> GW通信 </summary>
	private void SelectOkConfirm(int sleeveId) {
		// Sends the sleeve change for deck nowId; "SelectOk" is the method called when the data is
		// updated.
		UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
		// DBの内容更新完了の時にUIの同期
		TaskManager.GetInstance().deckSleeveChange(this.gameObject, "SelectOk",
			nowId, sleeveId);
	}

	/// <summary> スリーブUI閉じる </summary>
	private void SelectOk() {
		// After the sleeve change is stored: the indicator closes, MyPage's card reload is
		// enabled, and both the edit dialog sleeve and the list sleeves are reloaded.
		UIManager.GetInstance().closeInSceneCenterLoading(true);
		MyPageUINew.SetEnableReloadCard();
		SettingDeckEditDialogSleeve();
		DrawUpdate();
	}

	/// <summary> デッキをプレビューで見る  </summary>
	/// <param name="deck"> デッキ情報 </param>
	private IEnumerator ShowDeckViewer(DeckData deck)
	{
		// The preview is created once and given a frame after instantiation; every file it reports
		// for the card list is loaded before it is shown, and the list is kept in _loadCardList so
		// HideDeckViewer releases the same group.
		UIManager.GetInstance().createInSceneCenterLoading(false, false, true);

		if(_deckPreview == null)
		{
			_deckPreview = Instantiate(_deckPreviewPrefab) as UICardList;
			_deckPreview.transform.parent = this.transform;
			_deckPreview.transform.localPosition = Vector3.zero;
			_deckPreview.transform.localScale = Vector3.one;
			yield return null;
		}
		_deckPreview.gameObject.SetActive(false);

		List<int> deckList = deck.GetCardIdList();

		_loadCardList = _deckPreview.GetLoadFileList(deckList);

		yield return StartCoroutine(
			Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(_loadCardList, null, true));

		UIManager.GetInstance().closeInSceneCenterLoading(true);
		_deckPreview.gameObject.SetActive(true);

		string class_name = GameMgr.GetIns().GetDataMgrIns()
								.GetClanNameByKey(deck.GetDeckClassID());

		// Init receives the card detail UI, the deck name, HideDeckViewer as the close callback
		// and the class name; one frame later a scroll item is added for each entry of the card id
		// list, repeats included.
		_deckPreview.Init(null, _cardDetail, deck.GetDeckName(), HideDeckViewer, UIManager.ViewScene.MyPage.ToString(), true, class_name, 40);

		yield return null;

		deck.GetCardIdList().ForEach(id => _deckPreview.addScrollItem(id));
	}
	/// <summary> デッキをプレビューから戻す </summary>
	private void HideDeckViewer()
	{
		// Releases the assets ShowDeckViewer loaded, clears and hides the preview, and closes any
		// open card detail.
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_loadCardList);

		_deckPreview.RemoveData();
		_deckPreview.gameObject.SetActive(false);
		
		_cardDetail.CloseDefault ();
	}
	
	// --------------------------------------------
	// デッキ選択ダイアログ用　関数
	// --------------------------------------------
	
	/// <summary> ダイアログ　表示 </summary>
	public void DeckSelDialogOpen(DialogBase dialog, bool battle, bool visibleCreateNew)
	{
		// ダイアログ用の値登録
		this.isBattleEnd = battle;
		// Puts this screen into select-dialog mode: stores battle mode, the parent dialog and
		// whether a create slot may appear, hides the background, and hides table, page markers,
		// title and arrows until CreateDeckUIFade shows them again.
		this.dialogOpenBase = dialog;
		this.isVisibleCreateNew = visibleCreateNew;

		// 背景オフ
		BackSprite.gameObject.SetActive(false);
		// ImageDialog呼び出し
		dialogWindowBase.gameObject.SetActive(true);
		this.dialogOpen = true;

		// ダイアログ処理
		// スライド非表示
		this.TabeleBase.SetActive(false);
		foreach(UISprite a in Radios)
		{
			a.gameObject.SetActive(false);
		}
		DialogTitleLabel.gameObject.SetActive(false);
		dialogWindowBase.buttons[0].gameObject.SetActive(false);
		dialogWindowBase.buttons[1].gameObject.SetActive(false);

		// 矢印クリック
		dialogWindowBase.buttons[0].onClick.Clear();
		// Arrow 0 selects page 0 (custom decks) and arrow 1 page 1 (default decks).
		dialogWindowBase.buttons[0].onClick.Add(new EventDelegate(()=>{
			this.deckType = 0;
			updateDeckType();
		}));
		dialogWindowBase.buttons[1].onClick.Clear();
		dialogWindowBase.buttons[1].onClick.Add(new EventDelegate(()=>{
			this.deckType = 1;
			updateDeckType();
		}));
	}
	
	
	/// <summary> ダイアログ左右移動制御用 </summary>
	private void updateDeckType()
	{
		// 同様のボタンで2度走る場合を防ぐ為のもの。
		if(this.deckType == deckTypeOld){
			// Returns when the page has not changed, so repeated flicks in the same direction do
			// nothing; outside dialog mode nothing happens either. deckTypeOld of -1 marks the
			// first call, which slides without sound.
			return;
		}
		
		// ダイアログ時のみ
		if(!this.dialogOpen){
			return;
		}
		// カーソル移動時のクリック音：移動前の値が初期状態ではない
		if(deckTypeOld != -1){
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
		}
		this.deckTypeOld = this.deckType;
		
		// 制御用オプション
		iTween.Stop(TabeleBase);
		Wizard.SystemText text = Wizard.Data.SystemText;
		switch(deckType)
		{
		// カスタムデッキ
		case 0:
			// Page 0 slides TabeleBase to local x 0 over 0.2 seconds and sets its title and
			// markers here; page 1 slides to TABLE_DEFAULT_POS and leaves title and markers to
			// SetDefaultDeck.
			iTween.MoveTo(this.TabeleBase,
					      iTween.Hash("islocal", true, "x", 0,
					                  "time", 0.2f, "easetype", iTween.EaseType.linear));
			DialogTitleLabel.text = text.Get ("Card_0005");
			Radios[0].spriteName = "carousel_marker_on";
			Radios[1].spriteName = "carousel_marker_off";
			
			break;
			
		// デフォルトデッキ
		case 1:
			iTween.MoveTo(this.TabeleBase,
					      iTween.Hash("islocal", true, "x", TABLE_DEFAULT_POS,
					                  "time", 0.2f, "easetype", iTween.EaseType.linear));
			SetDefaultDeck();
			break;
		}
		
		// 矢印更新
		updateArrows();
	}

	/// <summary> ダイアログ：デフォルトページ位置へ即時移動 </summary>
	private void SetDefaultDeckPosition()
	{
		// Jumps without animation, stopping any running tween first so it cannot move the table
		// afterward.
		iTween.Stop(TabeleBase);
		Vector3 pos = TabeleBase.transform.localPosition;
		pos.x = TABLE_DEFAULT_POS;
		TabeleBase.transform.localPosition = pos;
	}
	
	/// <summary> ダイアログ：デフォルトページ表示設定 </summary>
	private void SetDefaultDeck()
	{
		// 変数：編集ページ状態に変更しておかないと、動作不良起こすので要注意
		deckType = 1;
		// deckType and deckTypeOld are set to 1 together, so a later updateDeckType for page 1
		// returns early and only a switch to page 0 slides.
		deckTypeOld = deckType;
		
		// 初期状態のダイアログを選択状態にしておく
		Wizard.SystemText text = Wizard.Data.SystemText;
		DialogTitleLabel.text = text.Get ("Card_0004");
		Radios[0].spriteName = "carousel_marker_off";
		Radios[1].spriteName = "carousel_marker_on";
	}

	/// <summary> ダイアログ矢印制御用 </summary>
	private void updateArrows()
	{
		// 左にもボタン追加しているので
		dialogWindowBase.buttons[0].gameObject.SetActive(this.deckType == 1);
		// Only the arrow toward the other page is shown: button 0 on the default page, button 1 on
		// the custom page.
		dialogWindowBase.buttons[1].gameObject.SetActive(this.deckType == 0);
	}
	
	/// <summary> ダイアログ用 値登録 </summary>
	private void OnSelected()
	{
		// カスタムデッキ
		if(deckType == 0)
		{
			// On the custom page the deck nowId is reported and its class id stored in SelClass.
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			DeckData dd = dataMgr.GetCustomDeck_UsingDeckId(nowId);
			SelClass = dd.GetDeckClassID();
			UIManager.GetInstance().deckSelectOk(
				nowId, false, isBattleEnd);
		}
		// デフォルトデッキ
		else if(deckType == 1)
		{
			
			// On the default page the row index becomes a 1-based number: tapping the third
			// default entry (nowIndex 2) reports 3 and sets SelClass to 3.
			SelClass = nowIndex+1;
			UIManager.GetInstance().deckSelectOk(
				nowIndex + 1, true, isBattleEnd);
		}
	}
	
	/// <summary> フリック時のコールバック（カスタムページへ） </summary>
	private void GoToCustomPage()
	{
		// Flick callbacks set the target page and reuse updateDeckType, so its same-page and
		// dialog-only checks apply to flicks too.
		this.deckType = 0;
		updateDeckType();
	}
	/// <summary> フリック時のコールバック（デフォルトページへ） </summary>
	private void GoToDefaultPage()
	{
		this.deckType = 1;
		updateDeckType();
	}
	
}
