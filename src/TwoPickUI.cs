/*
 * Drives the 2Pick arena screen as a frame-driven state machine: onMove reads Step every frame and
 * runs one-shot setup for the current phase, while server task callbacks and coroutines move Step
 * forward. Opening runs a top-data task whose Init callback loads class, reward and deck images,
 * then picks a phase from the server prepare state: entry (prepare request, then class choice),
 * class choice, card picking or the matching screen. The matching screen shows five battle orbs,
 * the earned and next-win rewards from the server, and buttons that start a ranked battle, show
 * the deck, show rewards or retire. Finishing or retiring runs a server task whose callback shows
 * the received-rewards dialog, which returns to MyPage on close. Assets loaded along the way are
 * collected in assetPathList so onClose can release them as one group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wizard;
using Wizard.Scripts.Network;
using Cute;

/// <summary>
/// 2Pick画面関連
/// </summary>
public class TwoPickUI : UIBase
{
	/// <summary>
	/// Phases for onMove; the two _WAIT values have no case there, so the screen idles in them
	/// until a callback or coroutine sets a later value.
	/// </summary>
	public enum STEP
	{
		SCENE_INIT,         // シーンループ処理開始
		SCENE_INIT_WAIT,    // wait
		SCENE_ENTRY,        // 初期設定
		SCENE_ENTRY_WAIT,   // wait
		SCENE_CLASS_SEL,	// クラス選択
		SCENE_CARD_PICK,	// カード選択
		SCENE_BATTLE_OK,	// 対戦へ行こう
		SCENE_RESULT,		// 結果
	}

	/// <summary>
	/// Sent to the prepare request as an int together with payType.
	/// </summary>
	public enum eARENA_MODE
	{
		NONE,
		TWOPICK,
	}
	/// <summary>
	/// Cast to int for the prepare request in Entry, so the explicit numbering is the value that
	/// request receives.
	/// </summary>
	public enum eARENA_PAY
	{
		NONE,
		CRYSTAL,
		TICKET = 3,
		RUPY,
	}
	/// <summary>
	/// Static, so it is shared across screen instances and must be set before Entry runs for the
	/// prepare request to carry it.
	/// </summary>
	public static TwoPickUI.eARENA_MODE mode = TwoPickUI.eARENA_MODE.NONE;
	public static TwoPickUI.eARENA_PAY payType = TwoPickUI.eARENA_PAY.NONE;

	/// <summary>
	/// Current phase; written by onOpen, Init_Coroutine, EntryLoadCoroutine, ClassCharaSet,
	/// SetUpMatching and OnRetireFinish, and read only by onMove.
	/// </summary>
	[HideInInspector] public STEP Step;
	GameObject topBar;

	[SerializeField] UIPanel ClassSelPanel;
	[SerializeField] UIPanel CardPickPanel;
	[SerializeField] UIPanel MatchingPanel;
	[SerializeField] public TwoPickUIClassSelect ClassSelObj;
	[SerializeField] public TwoPickUICardPick CardPickObj;
	/// <summary>
	/// Class id of the chosen class; also the index into the class parameter list used by
	/// selectSkinId and when battle data is set up.
	/// </summary>
	[HideInInspector] public int selectClassId;
	/// <summary>
	/// Reads the skin for selectClassId on each access, so it follows whatever class is currently
	/// selected.
	/// </summary>
	public int selectSkinId { get { return GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[selectClassId].GetSkinId(); } }
	/// <summary>
	/// Deck list of picked cards; created in onFirstStart, filled through addSelectId and cleared
	/// in onClose and RemoveSelectCards.
	/// </summary>
	[HideInInspector] public UICardList _uiCardListClass;

	#region プレハブ
	[SerializeField] public UICardList _cardListPrefab;
	[SerializeField] public CardDetailUI CardDetailPrefab;
	#endregion

	[HideInInspector] public CardDetailUI CardDetail;
	[SerializeField] public GameObject RewardDialogObject;
	/// <summary>
	/// One-shot guards so each onMove case runs its setup only on the first frame of its phase;
	/// onOpen clears them all so a reopened screen sets up again.
	/// </summary>
	private bool isClassSelect;
	private bool isCardPick;
	private bool isBattleReady;
	private bool isResult;
	
	/// <summary>
	/// Sprite names for the battle orbs; win and lose are chosen per entry in the battle result
	/// list.
	/// </summary>
	private const string IconNormalStr = "orb_empty";
	private const string IconWinStr = "orb_win";
	private const string IconLoseStr = "orb_lose";
	private const string TextWinStr = "2pick_win";
	private const string TextLoseStr = "2pick_lose";
	/// <summary>
	/// Prefix joined with the win count to name the win-count sprite, for example 3 wins gives
	/// "win_count_3".
	/// </summary>
	private const string WinCountStr = "win_count_";
	private const string IconCrystalStr = "thumbnail_crystal";
	private const string IconRedEtherStr = "thumbnail_liquid";
	private const string IconCardpackTicketStr = "thumbnail_cardpack_ticket";

	#region マッチング画面

	[SerializeField] NguiObjs ClassObj;
	[SerializeField] UISprite BattleStep;
	[SerializeField] NguiObjs WinCntObj;
	[SerializeField] NguiObjs SelecterObj;
	[SerializeField] NguiObjs RewardGrpObj;
	[SerializeField] UITable MatchBtnTable;
	[SerializeField] NguiObjs BattleBtnObj;
	[SerializeField] NguiObjs DeckBtnObj;
	[SerializeField] NguiObjs RewardBtnObj;
	[SerializeField] NguiObjs RetireBtnObj;
	[SerializeField] NguiObjs[] BattleOrbs;
	[SerializeField] NguiObjs[] RewardGetItems;
	[SerializeField] NguiObjs[] RewardNextItems;

	/// <summary>
	/// Indices into RewardGrpObj.objs: the earned group, arrow and next-win group, then the two
	/// grids that lay out their items.
	/// </summary>
	const int REWARD_GET_OBJ = 0;
	const int REWARD_ARROW_OBJ = 1;
	const int REWARD_NEXT_OBJ = 2;
	const int REWARD_GRID_GET = 3;
	const int REWARD_GRID_NEXT = 4;

	/// <summary>
	/// Number of orbs SetUpMatching walks, so BattleOrbs needs at least this many entries.
	/// </summary>
	const int MAX_BATTLE_COUNT = 5;
	/// <summary>
	/// Label indices inside each battle orb.
	/// </summary>
	const int TITLE_LABEL = 0;
	const int WIN_LABEL = 1;
	const int LOSE_LABEL = 2;

	/// <summary>
	/// Effect object indices inside each battle orb.
	/// </summary>
	const int WIN_EFFECT_OBJ = 0;
	const int LOSE_EFFECT_OBJ = 1;
	#endregion

	#region ポップアップ

	[SerializeField] GameObject ReceiveObject;
	#endregion

	/// <summary>
	/// Set only by OnRetireFinish; onMove uses it to keep the battle button label when the result
	/// phase comes from a retirement.
	/// </summary>
	bool isRetire;        // リタイアしたかどうか
	/// <summary>
	/// Holds the retire confirmation dialog created in OnPushRetireBtn.
	/// </summary>
	DialogBase dialog;

	/// <summary>
	/// Deck size that marks picking as finished in Init_Coroutine and the limit passed to the card
	/// list and pick labels.
	/// </summary>
	public const int ARENA_DECK_MAX = 30;
	/// <summary>
	/// Upper bound for the pick counter in addSelectId.
	/// </summary>
	public const int MAX_PICK_NUM = 15;

	/// <summary>
	/// Layer given to the card detail view and, by name, to the card list.
	/// </summary>
	private const int DetailLayer = 14;
	private int scene_layer		= 24;

	bool isFirstLoad = true;
	public List<string> assetPathList = new List<string>();

	/// <summary>
	/// Layout positions saved in onFirstStart before any tween runs; StartMatchingUI offsets each
	/// element from these and tweens it back, so they must hold the untouched positions.
	/// </summary>
	IDictionary<string, Vector3> defPosDict = new Dictionary<string, Vector3>();
	/// <summary>
	/// One-time setup: registers the static instance, builds the top bar whose back navigation
	/// opens MyPage and then enters 2Pick again, fills the static labels, creates the card list and
	/// card detail view, and wires the four matching buttons.
	/// </summary>
	public override void onFirstStart()
	{
		IsShowFooterMenu = true;
		main = this;
		Wizard.SystemText sysTxt = Wizard.Data.SystemText;
		UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
		param.MyPageMenuIndex = 3;
		param.IsCutCardMotion = true;
		param.OnFinishChangeView = delegate {
			MyPageUINew mypageUI = MyPageUINew.GetInstance();
			mypageUI.GoTo2Pick();
		};
		this.topBar = UIManager.GetInstance().creatTopBar(base.gameObject, sysTxt.Get( "Arena_0002" ), UIManager.ViewScene.MyPage, true, param);

		///---
		defPosDict[ "ClassObj" ] = ClassObj.transform.localPosition;
		defPosDict[ "BattleStep" ] = BattleStep.transform.localPosition;
		defPosDict[ "MatchBtnTable" ] = MatchBtnTable.transform.localPosition;
		defPosDict[ "BattleBtnObj" ] = BattleBtnObj.transform.localPosition;
		defPosDict[ "RewardGrpObj" ] = RewardGrpObj.transform.localPosition;
		
        // Each orb title gets its battle number counted from 1.
        for (int i = 0; i < BattleOrbs.Length; i++)
            BattleOrbs[i].labels[ 0 ].text = sysTxt.Get("Common_0103", (i + 1).ToString());
		WinCntObj.labels[ 0 ].text = sysTxt.Get("Arena_0032");
		BattleBtnObj.labels[ 0 ].text = sysTxt.Get("Arena_0016");
		DeckBtnObj.labels[ 0 ].text = sysTxt.Get("Arena_0009");
		RewardBtnObj.labels[ 0 ].text = sysTxt.Get("Arena_0020");
        RetireBtnObj.labels[ 0 ].text = sysTxt.Get( "Common_0051" );
		RetireBtnObj.labels[ 1 ].text = sysTxt.Get( "Arena_0014" );
		///---

		//ボックス初期化
		_uiCardListClass = Instantiate(_cardListPrefab).GetComponent<UICardList>();
		// The card list stays hidden until the deck button opens it.
		_uiCardListClass.SetActive(false);

		//カード詳細UIを生成
		CardDetail = Instantiate(CardDetailPrefab);
		// Parented under this screen with its local transform reset, then hidden until a card is
		// inspected.
		CardDetail.transform.parent = this.transform;
		CardDetail.transform.localPosition = Vector3.zero;
		CardDetail.transform.localScale = Vector3.one;
		CardDetail.Initialize(DetailLayer);
		CardDetail.CraftFeatureEnabled = false;		// クラフト画面 機能を使用しない
		CardDetail.DisplayOwnedNumber = false;
		CardDetail.SetSingleTitle(true);
		CardDetail.gameObject.SetActive(false);

		// 戦闘へ行こう
		BattleBtnObj.buttons[ 0 ].onClick.Clear();
		BattleBtnObj.buttons[ 0 ].onClick.Add( new EventDelegate( () => { OnPushBattleBtn(); } ) );
		// デッキを見る
		DeckBtnObj.buttons[ 0 ].onClick.Clear();
		DeckBtnObj.buttons[ 0 ].onClick.Add( new EventDelegate( () => { OnPushDetailBtnOpen(); } ) );
		// 報酬を見る
		RewardBtnObj.buttons[ 0 ].onClick.Clear();
		RewardBtnObj.buttons[ 0 ].onClick.Add( new EventDelegate( () => { OnPushRewardBtn(); } ) );
		// リタイアしますか？
		RetireBtnObj.buttons[ 0 ].onClick.Clear();
		RetireBtnObj.buttons[ 0 ].onClick.Add( new EventDelegate( () => { OnPushRetireBtn(); } ) );

		StartCoroutine(WaitForSetup());

		base.onFirstStart();
	}

	/// <summary>
	/// クラスインスタンス取得
	/// </summary>
	public static TwoPickUI main = null;
	/// <summary>
	/// Returns null until onFirstStart has run.
	/// </summary>
	public static TwoPickUI GetInstance()
	{
		return main;
	}

	/// <summary>
	/// Resets the phase and all one-shot guards on every open, so onMove starts again from
	/// SCENE_INIT and requests fresh top data.
	/// </summary>
	protected override void onOpen()
	{
		Step = STEP.SCENE_INIT;
		isClassSelect = false;
		isCardPick = false;
		isBattleReady = false;
		isResult = false;
		isRetire = false;
		// The class panel starts visible and the pick and matching panels hidden; later phases
		// switch them.
		ClassSelPanel.gameObject.SetActive( true );
		CardPickPanel.gameObject.SetActive( false );
		MatchingPanel.gameObject.SetActive( false );
		// Re-enables buttons the result phase or a battle button press may have disabled.
		BattleBtnObj.buttons[ 0 ].isEnabled = true;
		RewardBtnObj.buttons[ 0 ].isEnabled = true;
		RetireBtnObj.buttons[ 0 ].isEnabled = true;
		BattleBtnObj.labels[ 0 ].text = Wizard.Data.SystemText.Get( "Arena_0016" );

		if (Step != STEP.SCENE_INIT)
		{
			CreateFadeOpen();
		}

		base.onOpen();
	}

	/// <summary>
	/// Releases every asset collected in assetPathList, clears both card lists, stops the arena
	/// effects and resets TwoPickIn.is_TaskEnd.
	/// </summary>
	protected override void onClose()
	{
		if (assetPathList != null)
		{
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(assetPathList);
		}

		CardPickObj.RemoveData();

		_uiCardListClass.RemoveData();

		GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_ARCANE_1);
		GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_ARCANE_2);
		for (int i = 0; i < 2; i++)
		{
			GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_CARD_1);
			GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_ARENA_CARD_2);
		}

		TwoPickIn.is_TaskEnd = false;
	}

	/// <summary>
	/// 初回ロードフェード
	/// </summary>
	private void CreateFadeOpen()
	{
		// 画面フェードアウト
		UIManager.GetInstance().OnReadyViewScene(true, null, null);
	}

	/// <summary>
	/// Polls each frame until global loading is done, then clears isFirstLoad.
	/// </summary>
	private IEnumerator WaitForSetup()
    {
        while (!Global.IS_LOAD_ALLDONE)
        {
            yield return null;
        }

        if (isFirstLoad)
        {
            isFirstLoad = false;
        }
    }

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override void assetBundleEnd()
	{
		base.assetBundleEnd();
	}

	/// <summary>
	/// 画面更新
	/// </summary>
	/// <returns></returns>
	public override void onMove()
	{
		base.onMove();
		// Only the non-wait phases do work; SCENE_CLASS_SEL just sets its guard because class
		// choice is started by Init_Coroutine or return_arenaPrepare.
		switch (Step)
		{
			case STEP.SCENE_INIT:
				// Names Init as the method to call back on this object once the top data task
				// ends; Step stays in SCENE_INIT_WAIT until Init_Coroutine picks the next phase.
				TaskManager.GetInstance().StartArenaTopTaskData(this.gameObject, "Init", 1);
				Step = STEP.SCENE_INIT_WAIT;
				break;
			case STEP.SCENE_ENTRY:
				// Sends the prepare request; return_arenaPrepare and then EntryLoadCoroutine move
				// the phase on to class selection.
				Entry();
				Step = STEP.SCENE_ENTRY_WAIT;
				break;
			case STEP.SCENE_CLASS_SEL:
				if ( !isClassSelect )
				{
					isClassSelect = true;
				}
				break;
			case STEP.SCENE_CARD_PICK:
				if ( !isCardPick )
				{
					isCardPick = true;
					CardPickPanel.gameObject.SetActive( true );
					CardPickObj.Setup();
				}
				break;
			case STEP.SCENE_BATTLE_OK:
				if ( !isBattleReady )
				{
					isBattleReady = true;
					// Sets the battle label back to its default and shows all three reward groups
					// before the matching screen is built.
					BattleBtnObj.labels[ 0 ].text = Wizard.Data.SystemText.Get( "Arena_0016" );
					RewardGrpObj.objs[ REWARD_GET_OBJ ].SetActive( true );
					RewardGrpObj.objs[ REWARD_ARROW_OBJ ].SetActive( true );
					RewardGrpObj.objs[ REWARD_NEXT_OBJ ].SetActive( true );
					RewardGrpObj.labels[ 0 ].text = Wizard.Data.SystemText.Get( "Arena_0017" );
					RewardGrpObj.labels[ 1 ].text = Wizard.Data.SystemText.Get( "Arena_0018" );
					// SetUpMatching may set Step to SCENE_RESULT itself when five battles are
					// played or the run was retired.
					SetUpMatching();
				}
				break;
			case STEP.SCENE_RESULT:
				if ( !isResult )
				{
					isResult = true;
					// In the result phase only the battle button stays usable; OnPushBattleBtn
					// then takes the finish branch.
					RewardBtnObj.buttons[ 0 ].isEnabled = false;
					RetireBtnObj.buttons[ 0 ].isEnabled = false;
					if( !isRetire )
						BattleBtnObj.labels[ 0 ].text = Wizard.Data.SystemText.Get( "Arena_0027" );
					RewardGrpObj.objs[ REWARD_GET_OBJ ].SetActive( true );
					// With no further battles only the earned rewards group stays shown.
					RewardGrpObj.objs[ REWARD_ARROW_OBJ ].SetActive( false );
					RewardGrpObj.objs[ REWARD_NEXT_OBJ ].SetActive( false );
				}
				break;
			default:
				break;
		}
	}

	#region つかみ・どりステップ

	/// <summary>
	/// 初期ステップ
	/// </summary>
	private void Init()
	{
		// Runs as a coroutine because asset loading is waited on frame by frame.
		StartCoroutine( Init_Coroutine() );
	}

	/// <summary>
	/// Builds one asset list from the chosen class's character and shadow images (only once a class
	/// is chosen), the common shadow material, ticket reward thumbnails and the saved deck's cards,
	/// waits for the group load, then decides the phase from the prepare state.
	/// </summary>
	private IEnumerator Init_Coroutine()
	{
		Wizard.Scripts.Network.Data.TableData.Arena.TwoPick.Deck userArenaDeck = Wizard.Data.TwoPickInfo.deckInfo;
		// 画像読み込み
		var is_load = true;

		//まずLoadを行う画像のリストを作るところから
		if (Wizard.Data.TwoPickInfo.GetPrepareState() == Wizard.Scripts.Network.Data.TaskData.Arena.TwoPickInfo.PREPARE_STATE.CARD_SELECT ||
			Wizard.Data.TwoPickInfo.GetPrepareState() == Wizard.Scripts.Network.Data.TaskData.Arena.TwoPickInfo.PREPARE_STATE.SETTING_COMPLETED)
		{
			selectClassId = Wizard.Data.TwoPickInfo.classInfo.selectedClassId;
			// The class id is formatted to two digits for the asset key, for example class 3
			// becomes "03".
			assetPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, false));
			assetPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaShadow2Pick, false));
		}
		assetPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, false));
		if (Wizard.Data.TwoPickInfo.rewardInfo != null)
		{
			var itemList = _ItemImageAddList();
			assetPathList.AddRange(itemList);
		}
		List<int> cardList = new List<int>();
		if (userArenaDeck != null)
		{
			cardList.AddRange(userArenaDeck.cardIds);
		}
		assetPathList.AddRange(_uiCardListClass.GetLoadFileList(cardList));
		// The callback clears is_load, and the loop below yields one frame at a time until then.
		if (assetPathList.Count != 0)
		{
			StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(assetPathList, () =>
			{
				is_load = false;
			}, /* alwaysFullPath: */ true));
			while (is_load) yield return null;
		}
		

		var className = "";
		if (Wizard.Data.TwoPickInfo.GetPrepareState() == Wizard.Scripts.Network.Data.TaskData.Arena.TwoPickInfo.PREPARE_STATE.CARD_SELECT ||
			Wizard.Data.TwoPickInfo.GetPrepareState() == Wizard.Scripts.Network.Data.TaskData.Arena.TwoPickInfo.PREPARE_STATE.SETTING_COMPLETED)
		{
			//認証状態がカード選択か完了ならサーバから持って来る
			className = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(userArenaDeck.classId);

			_uiCardListClass.Init(this.gameObject, CardDetail, null, GetInstance().OnPushDetailBtnClose, LayerMask.LayerToName(DetailLayer), true, className, ARENA_DECK_MAX);
			
			List<int> changeList = new List<int>();
			changeList.AddRange(userArenaDeck.cardIds);
			// Cards are re-added in sorted order, and each addSelectId updates the pick labels as
			// it goes.
			List<int> sortedList = UIManager.GetInstance().getUIBase_CardManager().SortIDList(changeList);
			for (var i = 0; i < sortedList.Count; ++i)
			{
				addSelectId(sortedList[i]);
			}
			ClassSelObj.setCharaIcon(userArenaDeck.classId);

			// A full deck of 30 ends picking; ClassCharaSet sets SCENE_CARD_PICK, and the
			// following line overrides it to SCENE_BATTLE_OK, so that order must stay.
			if (userArenaDeck.cardIds.Length >= ARENA_DECK_MAX)
			{
				// 選択完了しているか
				ClassCharaSet(userArenaDeck.classId);
				Step = STEP.SCENE_BATTLE_OK;
			}
			else
			{
				// With an unfinished deck the screen resumes in the card pick phase.
				ClassCharaSet(userArenaDeck.classId);
				ClassSelPanel.gameObject.SetActive(true);
			}
			// The delay gives the restored deck and class a moment to settle before the fade
			// opens.
			this.Invoke("CreateFadeOpen", 0.3f);
		}
		//選択状態がクラスまで行っていればプレパレートサーバから持ってくる
		else if (Wizard.Data.TwoPickInfo.GetPrepareState() == Wizard.Scripts.Network.Data.TaskData.Arena.TwoPickInfo.PREPARE_STATE.CLASS_SELECT)
		{
			ClassSelPanel.gameObject.SetActive(true);
			// In this state the two candidate classes come from the class info instead of the
			// entry response.
			int[] ids = { Wizard.Data.TwoPickInfo.classInfo.classId1, Wizard.Data.TwoPickInfo.classInfo.classId2 };
			ClassSelObj.setClass(ids);
			Step = STEP.SCENE_CLASS_SEL;
			CreateFadeOpen();
			_uiCardListClass.Init(this.gameObject, CardDetail, null, GetInstance().OnPushDetailBtnClose, LayerMask.LayerToName(DetailLayer), true, null, ARENA_DECK_MAX);
		}
		else
		{
			//初回
			//プレパレート
			Step = STEP.SCENE_ENTRY;
			CreateFadeOpen();
			_uiCardListClass.Init(this.gameObject, CardDetail, null, GetInstance().OnPushDetailBtnClose, LayerMask.LayerToName(DetailLayer), true, null, ARENA_DECK_MAX);
		}
		yield break;
	}

	/// <summary>
	/// Collects thumbnail paths for ticket rewards only, since those are the rewards SetUpMatching
	/// draws from loaded textures; a path is skipped if already in this list or in assetPathList.
	/// </summary>
	private List<string> _ItemImageAddList()
	{
		List<string> assetList = new List<string>();
		var dict = Wizard.Data.TwoPickInfo.rewardInfo.rewardList;

		// Reads keys 0 to Count minus 1, so reward lists are expected under consecutive keys
		// starting at 0.
		for (int i = 0; i < dict.Count; i++)
		{
			List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward> rewardL = dict[i];
			foreach (Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward in rewardL)
			{
				switch (reward.item.id)
				{
					case Wizard.Item.Id.Ticket:
						var assetPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(reward.item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, false);
						if (!assetList.Contains(assetPath) && !assetPathList.Contains(assetPath))
						{
							assetList.Add(assetPath);
						}
						break;
					default: break;
				}
			}
		}

		return assetList;
	}

	#endregion つかみ・どりステップ

	#region 選択確認

	/// <summary>
	/// デッキ、もしくはセレクト・リタイアポップアップ詳細を見るを押す時
	/// </summary>
	public void OnPushDetailBtnOpen()
	{
		// Opens the deck list at its start and hides the first top bar object;
		// OnPushDetailBtnClose undoes both.
		_uiCardListClass.SetActive(true);
		_uiCardListClass.ResetScrollImmediately();
		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );
		topBar.GetComponent<NguiObjs>().objs[0].SetActive(false);
	}

	/// <summary>
	/// デッキ、もしくはセレクト・リタイアポップアップ詳細を見るの確認を押す時
	/// </summary>
	public void OnPushDetailBtnClose()
	{
		_uiCardListClass.SetActive(false);
		topBar.GetComponent<NguiObjs>().objs[0].SetActive(true);
	}

	/// <summary>
	/// 戦闘へ行こう・報酬を見るボタンが押された時
	/// </summary>
	private void OnPushBattleBtn()
	{
		// Played battles, the battle limit and the server retire flag pick the branch; this local
		// isRetire hides the field of the same name.
		int battleCount = Wizard.Data.TwoPickInfo.battleResult.resultList.Count;
		int maxBattle = Wizard.Data.TwoPickInfo.entryInfo.maxBattleCount;
		bool isRetire = Wizard.Data.TwoPickInfo.entryInfo.isRetire;

		// ボタンイベント連打防止
		BattleBtnObj.buttons[ 0 ].isEnabled = false;
		
		if (battleCount < maxBattle && !isRetire)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE_TRANS );

			// 戦闘オーブ点滅再生
			BattleBtnObj.objs[ (int)eBattleButtonObjIndex.WaitEffect ].SetActive( false );
			BattleBtnObj.objs[ (int)eBattleButtonObjIndex.DecideEffect ].SetActive( true );

			//ここからデッキ作成or選択処理
			Wizard.Scripts.Network.Data.TableData.Arena.TwoPick.Deck userArenaDeck = Wizard.Data.TwoPickInfo.deckInfo;
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			if (userArenaDeck.cardIds != null)
			{
				// Battle setup for a 2Pick match: deck entry id, class, that class's skin, the
				// deck's card ids and sleeve 1, then the ranked match scene.
				GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.TWO_PICK;
				dataMgr.SetSelectDeckId(userArenaDeck.entryId);
				dataMgr.SetSelectDefDeck(false);
				dataMgr.SetClassId(selectClassId);
				dataMgr.SetSkinId(dataMgr.GetClassCharaPrm()[selectClassId].GetSkinId());
				dataMgr.SetCurrentDeckData(userArenaDeck.cardIds);
				dataMgr.SetSleeveId(1);

				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.RankMatch, null);
			}
		}
		else if( battleCount >= maxBattle || isRetire )
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );

			Finish();
		}
	}

	/// <summary>
	/// 報酬を見るボタンが押された時
	/// </summary>
	private void OnPushRewardBtn()
	{
		// Shows the reward prefab inside a medium dialog that has only an OK button.
		Wizard.SystemText sysTxt = Wizard.Data.SystemText;

		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );

		DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
		dialog.SetSize( DialogBase.Size.M );
		dialog.SetTitleLabel( sysTxt.Get("Arena_0033") );

		GameObject sendPrefab = GameObject.Instantiate( RewardDialogObject ) as GameObject;
		dialog.SetObj( sendPrefab );

		dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
	}

	/// <summary>
	/// リタイアボタンが押された時
	/// </summary>
	private void OnPushRetireBtn()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );

		Wizard.SystemText sysTxt = Wizard.Data.SystemText;

		dialog = UIManager.GetInstance().CreateDialogClose( false );
		dialog.SetTitleLabel( sysTxt.Get( "Common_0051" ) );
		dialog.SetText( sysTxt.Get( "Arena_0026" ), false );
		dialog.SetButtonLayout( DialogBase.ButtonLayout.RedBtn_CancelBtn );
		dialog.SetButtonText( sysTxt.Get( "Dia_Arena_006_Button" ), null, null );
		// The red confirm button returns to OnRetireReady on this object.
		dialog.SetReturnMsg( this.gameObject, "OnRetireReady", string.Empty, string.Empty, string.Empty );
		dialog.SetPanelDepth( 2000 );
	}

	/// <summary>
	/// リタイア前の処理
	/// </summary>
	private void OnRetireReady()
	{
		// Sends the retire request; OnRetireFinish is named as the method to call back on this
		// object.
		TaskManager.GetInstance().StartArenaRetireTaskData( this.gameObject, "OnRetireFinish", 1 );
	}

	/// <summary>
	/// リタイア完了
	/// </summary>
	private void OnRetireFinish()
	{
		// Sets the result phase and the retire flag before the reward dialog, so the next onMove
		// keeps the default battle label.
		Step = STEP.SCENE_RESULT;
		isRetire = true;
		OnGotReward();
	}

	/// <summary>
	/// 報酬を受け取る前処理
	/// </summary>
	private void Finish()
	{
		// Sends the finish request; OnGotReward is named as the callback, so the same dialog path
		// follows both finish and retire.
		TaskManager.GetInstance().StartArenaFinishTaskData(this.gameObject, "OnGotReward", 1);
	}

	/// <summary>
	/// TaskManager処理アフター 終了
	/// </summary>
	private void OnGotReward()
	{
		ShowReceivedDialog();
	}

	#endregion 選択確認

	#region つかみ・どりステップ

	/// <summary>
	/// ARENAプリセット受け取り
	/// </summary>
	private void Entry()
	{
		// The static mode and payType are sent as ints; a scene loading overlay covers the screen
		// until return_arenaPrepare closes it.
		TaskManager.GetInstance().StartArenaPrepareData(this.gameObject, "return_arenaPrepare", (int)mode, (int)payType);
		UIManager.GetInstance().createInSceneLoading(false, false, true);
	}

	private void return_arenaPrepare()
	{
		UIManager.GetInstance().closeInSceneLoading(true);
		// Panel表示
		ClassSelObj.gameObject.SetActive(true);
		// Shows the candidate classes from the entry response and refreshes crystal and rupy
		// counts, as the prepare request is where the entry fee is taken.
		int[] classIdList = Wizard.Data.TwoPickEntry.candidateClassIds;
		ClassSelObj.setClass(classIdList);
		UIManager.GetInstance().UpDateCrystalNum();
		UIManager.GetInstance().UpDateRupyNum();
		StartCoroutine(EntryLoadCoroutine());
	}

	/// <summary>
	/// Loads only ticket reward thumbnails, then moves to class selection; the paths are also added
	/// to assetPathList so onClose releases them.
	/// </summary>
	private IEnumerator EntryLoadCoroutine()
	{
		bool is_load = true;
		var itemList = _ItemImageAddList();
		assetPathList.AddRange(itemList);
		if (itemList.Count != 0)
		{
			StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(itemList, () => {
				is_load = false;
			}, true));
			while (is_load) yield return null;
		}

		Step = STEP.SCENE_CLASS_SEL;
	}

	#endregion つかみ・どりステップ

	#region カード選択
	/// <summary>
	/// Stores the class, moves to the card pick phase and passes the class name to the deck list;
	/// callers may override Step afterwards.
	/// </summary>
	public void ClassCharaSet(int id)
	{
		selectClassId = id;

		Step = STEP.SCENE_CARD_PICK;
		// clsスクロールビュー用クラス名取得
		string scrollClassName = GameMgr.GetIns().GetDataMgrIns().GetClanNameByKey(id);
		_uiCardListClass.SetClassName(scrollClassName);
	}

	/// <summary>
	/// Adds one card and updates the pick counter: the pick number is cards divided by 2 plus 1,
	/// capped at 15, so 0 cards gives pick 1, 4 cards give pick 3, and 30 cards would give 16,
	/// shown as 15.
	/// </summary>
	public void addSelectId(int id)
	{
		_uiCardListClass.addScrollItem(id);

		int pickNum = Mathf.Min(MAX_PICK_NUM, _uiCardListClass.getCardNum() / 2 + 1);
		CardPickObj.ApplyLabels(pickNum, MAX_PICK_NUM, _uiCardListClass.getCardNum(), TwoPickUI.ARENA_DECK_MAX);
	}

	public int getNowSelCard()
	{
		return _uiCardListClass.getCardNum();
	}
	public void RemoveSelectCards()
	{
		_uiCardListClass.RemoveData();
    }
	#endregion カード選択

	#region 対戦準備・マッチング

	/// <summary>
	/// マッチング画面情報セットアップ
	/// </summary>
	void SetUpMatching()
	{
		int battleCount = Wizard.Data.TwoPickInfo.battleResult.resultList.Count;
		int winCount = Wizard.Data.TwoPickInfo.battleResult.winCount;
		bool isRetire = Wizard.Data.TwoPickInfo.entryInfo.isRetire;

		// The selector marks the next battle, so it is hidden once five have been played.
		if ( battleCount < MAX_BATTLE_COUNT )
		{
			SelecterObj.gameObject.SetActive( true );
		}
		else
		{
			SelecterObj.gameObject.SetActive( false );
		}

		for ( int i = 0; i < MAX_BATTLE_COUNT; i++ )
		{
			BattleOrbs[ i ].objs[ WIN_EFFECT_OBJ ].SetActive( false );
			BattleOrbs[ i ].objs[ LOSE_EFFECT_OBJ ].SetActive( false );

			// A per-iteration copy for the effect callbacks, because a C# for-loop variable is
			// shared by every closure that captures it.
			int orbNumber = i;
			// Orbs before battleCount show results, the orb at battleCount gets the selector,
			// later ones are empty; with 2 battles, orbs 0 and 1 show results, 2 has the selector
			// and 3 and 4 are blank.
			if ( i < battleCount )
			{
				// 勝敗
				BattleOrbs[ i ].labels[ TITLE_LABEL ].gameObject.SetActive( true );
				BattleOrbs[ i ].sprites[ 0 ].spriteName = Wizard.Data.TwoPickInfo.battleResult.resultList[ i ] ? IconWinStr : IconLoseStr;
				if ( Wizard.Data.TwoPickInfo.battleResult.resultList[ i ] )
				{
					BattleOrbs[ i ].labels[ WIN_LABEL ].gameObject.SetActive( true );
					BattleOrbs[ i ].labels[ LOSE_LABEL ].gameObject.SetActive( false );
					// The win effect object is shown from the callback once its particle shader
					// setup is done.
					GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader( BattleOrbs[ i ].objs[ WIN_EFFECT_OBJ ].gameObject, () =>
						{
							// 点滅
							BattleOrbs[ orbNumber ].objs[ WIN_EFFECT_OBJ ].SetActive( true );
						}, false, false );
				}
				else
				{
					BattleOrbs[ i ].labels[ WIN_LABEL ].gameObject.SetActive( false );
					BattleOrbs[ i ].labels[ LOSE_LABEL ].gameObject.SetActive( true );
					GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader( BattleOrbs[ i ].objs[ LOSE_EFFECT_OBJ ].gameObject, () =>
						{
							// 点滅
							BattleOrbs[ orbNumber ].objs[ LOSE_EFFECT_OBJ ].SetActive( true );
						}, false, false );
				}
			}
			else if ( i > battleCount )
			{
				// 未対戦
				BattleOrbs[ i ].labels[ TITLE_LABEL ].gameObject.SetActive( true );
				BattleOrbs[ i ].labels[ WIN_LABEL ].gameObject.SetActive( false );
				BattleOrbs[ i ].labels[ LOSE_LABEL ].gameObject.SetActive( false );
				BattleOrbs[ i ].sprites[ 0 ].spriteName = IconNormalStr;
			}
			else
			{
				// セレクター処理
				BattleOrbs[ i ].labels[ TITLE_LABEL ].gameObject.SetActive( false );
				BattleOrbs[ i ].labels[ WIN_LABEL ].gameObject.SetActive( false );
				BattleOrbs[ i ].labels[ LOSE_LABEL ].gameObject.SetActive( false );
				BattleOrbs[ i ].sprites[ 0 ].spriteName = IconNormalStr;
				// Moves the selector onto this orb and copies the orb's battle number label onto
				// it.
				SelecterObj.gameObject.transform.position = BattleOrbs[ i ].sprites[ 0 ].transform.position;
				SelecterObj.labels[ 0 ].text = BattleOrbs[ i ].labels[ 0 ].text;
			}

		}

		WinCntObj.sprites[ 0 ].spriteName = WinCountStr + winCount;

		ClassSelPanel.gameObject.SetActive( false );
		MatchingPanel.gameObject.SetActive( true );
		// Hidden until StartMatchingUI has moved every element to its offset start position.
		MatchingPanel.alpha = 0;

		// 報酬内容
		#region 獲得報酬

		Dictionary<int, List<Wizard.Scripts.Network.Data.TaskData.Arena.Reward>> list = Wizard.Data.TwoPickInfo.rewardInfo.rewardList;
		RewardGrpObj.objs[ REWARD_GRID_GET ].GetComponent<UIGrid>().enabled = true;
		for ( int i = 0; i < RewardGetItems.Length; i++ )
		{
			// Item slots beyond the reward count, or every slot when no entry exists for this win
			// count, are hidden.
			if ( winCount < list.Count && i < list[ winCount ].Count )
			{
				Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward = list[ winCount ][ i ];
				RewardGetItems[ i ].gameObject.SetActive( true );
				RewardGetItems[ i ].labels[ 0 ].text = Wizard.Data.SystemText.Get( "Common_0040", reward.num.ToString() );
				RewardGetItems[ i ].textures[ 0 ].enabled = false;
				RewardGetItems[ i ].sprites[ 0 ].enabled = false;
				switch ( reward.item.id )
				{
					// Ticket thumbnails are textures loaded from the item asset path, which
					// Init_Coroutine and EntryLoadCoroutine preload; every other item uses its
					// thumbnail as a sprite name.
					case Wizard.Item.Id.Ticket:
						var assetPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(reward.item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, true);
						RewardGetItems[ i ].textures[ 0 ].enabled = true;
						RewardGetItems[ i ].textures[ 0 ].mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(assetPath, true, false);
						break;
					default:
						RewardGetItems[ i ].sprites[ 0 ].enabled = true;
						RewardGetItems[ i ].sprites[ 0 ].spriteName = reward.item.thumbnail;
						break;
				}
			}
			else
			{
				RewardGetItems[ i ].gameObject.SetActive( false );
			}
		}

		#endregion 獲得報酬

		#region もし次勝ったら

		// 報酬
		RewardGrpObj.objs[ REWARD_GRID_NEXT ].GetComponent<UIGrid>().enabled = true;
		// With 2 wins, this row shows the list under key 3; if that key is past the list count,
		// every next slot is hidden.
		int next = winCount + 1;
		for ( int i = 0; i < RewardNextItems.Length; i++ )
		{
			if ( next < list.Count && i < list[ next ].Count )
			{
				Wizard.Scripts.Network.Data.TaskData.Arena.Reward reward = list[ next ][ i ];
				RewardNextItems[ i ].gameObject.SetActive( true );
				RewardNextItems[ i ].labels[ 0 ].text = Wizard.Data.SystemText.Get( "Common_0040", reward.num.ToString() );
				RewardNextItems[ i ].textures[ 0 ].enabled = false;
				RewardNextItems[ i ].sprites[ 0 ].enabled = false;
				switch ( reward.item.id )
				{
					case Wizard.Item.Id.Ticket:
						var assetPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(reward.item.thumbnail, Cute.ResourcesManager.AssetLoadPathType.Item, true);
						RewardNextItems[ i ].textures[ 0 ].enabled = true;
						RewardNextItems[ i ].textures[ 0 ].mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(assetPath, true, false);
						break;
					default:
						RewardNextItems[ i ].sprites[ 0 ].enabled = true;
						RewardNextItems[ i ].sprites[ 0 ].spriteName = reward.item.thumbnail;
						break;
				}
			}
			else
			{
				RewardNextItems[ i ].gameObject.SetActive( false );
			}
		}

		#endregion もし次勝ったら

		// もし五戦終わっていたらリザルト状態にする
		if ( battleCount >= 5 || isRetire )
		{
			Step = STEP.SCENE_RESULT;
		}

		selectClassId = Wizard.Data.TwoPickInfo.classInfo.selectedClassId;

		//クラス演出
		//テクスチャオブジェクトへ画像を代入
		//キャラクターの画像の読み込み
		var textureCharaObject = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true, false) as Texture;
		var textureShadowObject = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(selectClassId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaShadow2Pick, true), true, false) as Texture;

		var texCharaClass = ClassObj.textures[0];
		texCharaClass.mainTexture = textureCharaObject;

		// The character texture uses the default material, while the shadow texture gets the
		// common shadow material with the shadow image as its main texture.
		texCharaClass.material = null;

		var normalMaterial = Cute.Toolbox.ResourcesManager.LoadObject<Material>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true), true, false);
		ClassObj.textures[1].material = normalMaterial;
		ClassObj.textures[1].material.SetTexture("_MainTex", textureShadowObject);

		// バトルボタン
		BattleBtnObj.objs[ (int)eBattleButtonObjIndex.WaitEffect ].SetActive( false );
		BattleBtnObj.objs[ (int)eBattleButtonObjIndex.DecideEffect ].SetActive( false );

		StartMatchingUI();
	}

	/// <summary>
	/// マッチング画面表示
	/// </summary>
	private void StartMatchingUI()
	{
		ClassObj.transform.localPosition = defPosDict[ "ClassObj" ] + Vector3.left * 1500;
		BattleStep.transform.localPosition = defPosDict[ "BattleStep" ] + Vector3.up * 500;
		MatchBtnTable.transform.localPosition = defPosDict[ "MatchBtnTable" ] + Vector3.down * 200;
		RewardGrpObj.transform.localPosition = defPosDict[ "RewardGrpObj" ] + Vector3.left * 1000;
		BattleBtnObj.transform.localPosition = defPosDict[ "BattleBtnObj" ] + Vector3.right * 300;
		MatchingPanel.alpha = 1;
		SelecterObj.objs[ 0 ].SetActive( true );
		// iTween with islocal true moves in local space, matching the saved localPosition values.
		iTween.MoveTo( ClassObj.gameObject, iTween.Hash( "position", defPosDict[ "ClassObj" ]
														, "time", 0.5f, "delay", 0.0f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		iTween.MoveTo( BattleStep.gameObject, iTween.Hash( "position", defPosDict[ "BattleStep" ]
														, "time", 0.5f, "delay", 0.1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		iTween.MoveTo( MatchBtnTable.gameObject, iTween.Hash( "position", defPosDict[ "MatchBtnTable" ]
														, "time", 0.5f, "delay", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		iTween.MoveTo( RewardGrpObj.gameObject, iTween.Hash( "position", defPosDict[ "RewardGrpObj" ]
														, "time", 0.5f, "delay", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		// The battle button tween is last and carries the completion callback to this object.
		iTween.MoveTo( BattleBtnObj.gameObject, iTween.Hash( "position", defPosDict[ "BattleBtnObj" ]
														, "time", 0.5f, "delay", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo
														, "oncomplete", "OnCompleteBtnMoveTween", "oncompletetarget", this.gameObject ) );

		GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader( BattleBtnObj.objs[ (int)eBattleButtonObjIndex.WaitEffect ].gameObject, () =>
			{
				ActiveButtonEffect();
			}, false, false );
	}

	private enum eBattleButtonObjIndex
	{
		WaitEffect,
		DecideEffect
	}

	/// <summary>
	/// ボタンエフェクト準備完了時のコールバック
	/// </summary>
	private void ActiveButtonEffect()
	{
		// 点滅
		BattleBtnObj.objs[ (int)eBattleButtonObjIndex.WaitEffect ].SetActive( true );
	}

	#endregion 対戦準備・マッチング

	#region ダイアログ

	/// <summary>
	///	受取報酬ポップアップ表示 
	/// </summary>
	protected void ShowReceivedDialog()
	{
		// Adds the reward component to this object only if it isn't there yet.
		ReceiveReward receiveReward = NGUITools.AddMissingComponent<ReceiveReward>( this.gameObject );
		List<ReceivedReward> receivedList = Wizard.Data.TwoPickInfo.entryRewardList;
		if ( receivedList != null )
		{
			// Skipped when the server sent no reward list.
			ReceiveReward.updateAllMoney( receivedList );
		}
		Wizard.SystemText sysTxt = Wizard.Data.SystemText;
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
		dialog.SetTitleLabel( sysTxt.Get( "Mail_0021" ) );
		dialog.SetButtonLayout( DialogBase.ButtonLayout.GrayBtn );
		dialog.SetButtonText( sysTxt.Get( "System_0010" ), null, null );
		dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;		// [コモン]　 戻る
		dialog.OnClose = () => {
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, null);	// マイページへ遷移
		};
		dialog.SetScrollViewActive( true );
		receiveReward.ShowReadDialog( receivedList, ReceiveObject, this.gameObject, dialog, null );
	}


	#endregion ダイアログ
}
