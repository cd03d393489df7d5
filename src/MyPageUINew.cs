/*
 * Drives the home screen. It wires the menu cards, status buttons and settings entries, slides the
 * screen parts in on open, fetches the page data from the server and shows cards from a deck in
 * the centre. On the first open, firstOpen registers the shared instance and the status-button
 * handlers, and onFirstStart starts loading the menu card textures under a view-change lock count.
 * onMove then runs a per-frame step machine through the scene field: load a deck, pick up to three
 * representative cards, then build their details. ChangeMenu is the entry for switching menus; it
 * re-runs initIconMenu, which clears and re-adds the menu click handlers, so the room battle card
 * gets back the handler that ClickRoomBattle clears. Server replies update the badge counts, the
 * invitation mark and a bitmask of pending notifications, which are shown one at a time.
 */
#define USE_DBGSYS

using Cute;
using System;
using System.Collections;
using System.Collections.Generic;
using Wizard;
using Wizard.Dialog.Setting;
using Wizard.Scripts.Network.Task.ItemAcquireHistory;
using UnityEngine;

/// <summary>
/// マイページUI
/// </summary>
public class MyPageUINew : UIBase
{
	/// <summary> 一番下にある戻るボタンの移動演出の長さ </summary>
	private const float TWEEN_DISTANCE_Y_MOVE_BACK_BUTTON = 500f;

	/// <summary>
	/// カードパネルを移動させる際のX座標
	/// カードパネルを最終的にどこまで移動させるかの値
	/// </summary>
	private const float TWEEN_POS_X_MOVE_CARD_PANEL = -565f;
	/// <summary> カードパネルを移動させる際の距離 </summary>
	private const float TWEEN_DISTANCE_X_MOVE_CARD_PANEL = 1000f;
	/// <summary> カードパネルの移動演出の時間 </summary>
	private const float TWEEN_TIME_MOVE_CARD_PANEL = 0.3f;
	/// <summary> カードパネルの移動演出の遅延 </summary>
	private const float TWEEN_DELAY_MOVE_CARD_PANEL = 0.1f;

	/// <summary> ネームフレームの移動演出の長さ </summary>
	private const float TWEEN_DISTANCE_X_MOVE_NAME_FRAME = 450f;
	/// <summary> ネームフレームの移動演出の時間 </summary>
	private const float TWEEN_TIME_MOVE_NAME_FRAME = 0.3f;
	/// <summary> ネームフレームの移動演出の遅延 </summary>
	private const float TWEEN_DELAY_MOVE_NAME_FRAME = 0f;

	/// <summary> カードの透明度を移動演出の開始値 </summary>
	private const float TWEEN_ALPHA_CARD_FADE_FROM = 1f;
	/// <summary> カードの透明度を移動演出の終了値 </summary>
	private const float TWEEN_ALPHA_CARD_FADE_TO = 0f;
	/// <summary> カードの透明度を移動演出の時間 </summary>
	private const float TWEEN_ALPHA_CARD_FADE_DURATION = 0.3f;
	/// <summary> カードの透明度を移動演出の遅延 </summary>
	private const float TWEEN_ALPHA_CARD_FADE_DELAY = 0f;

	/// <summary> 未読ギフト数の表示上限 </summary>
	public const int GIFT_MAX_COUNT = 99;
	/// <summary> 未受取ミッション数の表示上限 </summary>
	public const int MISSION_MAX_COUNT = 99;

	/// <summary>
	/// Card display root. IconMoveMenu shows it only for menu index 0, together with the card
	/// manager's card and detail parents.
	/// </summary>
	[SerializeField]
	private GameObject CardBase;
	/// <summary>
	/// Menu cards, indexed by Constant.BattleType. Each NguiObjs carries parallel buttons, labels,
	/// objs and textures arrays, and the Setting entry holds one button and one label per
	/// OtherBtnType value.
	/// </summary>
	[SerializeField]
	private List<NguiObjs> ButtonList;

	/// <summary>
	/// Texture names per menu. The row index matches ButtonList and the column matches that entry's
	/// textures array, and LoadCardMenuTexture reads them as [i][j]. Rows 0 and 6 are null.
	/// </summary>
	private readonly string[][] ButtonTextureNameList = new string[][]
	{
		null,
		new string[] { "menu_story_main", "menu_story_practice" },
		new string[] { "menu_battle_free", "menu_battle_rank", "menu_battle_room" },
		new string[] { "menu_arena_2pick" },                                // 交流試合
		new string[] { "menu_card_deck", "menu_card_list" },                // 収納庫
		new string[] { "menu_shop_pack", "menu_shop_sleeve", "menu_shop_crystal" },
		null,                                                               // 設定
	};

	/// <summary>
	/// Prefab that DisplayItemHistory clones into the item acquisition history dialog.
	/// </summary>
	[SerializeField]
	private GameObject DialogRewardScroll;

	private enum OtherBtnType : int
	{
		Profile = 0,
		Ranking,
		Setting,
		Friend,
		Help,
		GameGuide,
		ItemHistory,
		Achievement,
		Data,
		AccountConnect,
		Contact,
		Notification,
		TOS,
		Copyright,
		ReturnTitle,

		VideoHosting,
	};

	/// <summary>
	/// Bit positions in NotificationMask. showNextNotification handles the lowest set bit first, so
	/// Info is shown before PointSeasonChanged.
	/// </summary>
	enum Notification : int
	{
		Info = 0,
		PointSeasonChanged,
		Max,
	};
	/// <summary>
	/// Pending notifications as bits (1 &lt;&lt; Notification value). OnRequestMyPageLoad sets them
	/// and showNextNotification clears one bit per run. Example: both set gives 3; Info is shown
	/// first and leaves 2.
	/// </summary>
	int NotificationMask = 0;

	/// <summary>
	/// Created on the first page load reply and reused afterwards; its display coroutine is started
	/// again on every reply.
	/// </summary>
	Wizard.MaintenanceView maintenanceIns = null;
	/// <summary>
	/// Unread mail count from the last page load reply. OnRefleshMailCount lowers it by one per
	/// call and redraws the badge.
	/// </summary>
	int mailCount = 0;

	/// <summary>
	/// Taken from ButtonList[0] by the first initIconMenu call. Used for the evolution button, the
	/// centred card index and the detail selection.
	/// </summary>
	private	MyPageCharaMenu	myPageCharaMenu;

	/// <summary>
	/// Room ID input of the join dialog. It is replaced each time that dialog opens and read only
	/// when the dialog's decision button is pressed.
	/// </summary>
	private	RoomIDInput	m_RoomInput;

	[SerializeField]
	private UIAnchor	m_TopAnchor;
	[SerializeField]
	private UIAnchor	m_RightAnchor;
	[SerializeField]
	private UIAnchor	m_LeftAnchor;

	[SerializeField]
	private GameObject	m_OtherObj;

	[SerializeField]
	private	GameObject	InviteIcon;	// mark shown while a room battle invitation waits
	[SerializeField]
	private	RoomInviteReceiveDialog	InviteReceiveDialogPrefab;	// the list of invitations the mark opens

	[SerializeField]
	private	UIButton	MailButton;
	[SerializeField]
	private	UIButton	InfoButton;
	[SerializeField]
	private	UIButton	MissionButton;
	[SerializeField]
	private	UIButton	BuyCrystalButton;
	[SerializeField]
	private	UITexture	UserEmblemTexture;
	/// <summary>
	/// Overlay that MainPageUpdate hides when the current view scene is MyPage and shows otherwise.
	/// </summary>
	[SerializeField]
	private	UISprite	blackObj;

	[SerializeField]
	private	GameObject	LeftBase;
	[SerializeField]
	private	GameObject  TopBase;
	[SerializeField]
	private	UILabel		MailNumberLabel;
	[SerializeField]
	private	UILabel		MissionNumberLabel;
	[SerializeField]
	private	UILabel		CrystalNumberLabel;
	[SerializeField]
	private	UILabel		FreeCrystalNumberLabel;
	[SerializeField]
	private UILabel		UserNameLabel;

	/// <summary>
	/// labels[0] carries the open submenu's title and labels[1] a common text set in onFirstStart.
	/// buttons[0] gets a new handler from each _MoveMenuCardPanel call.
	/// </summary>
	[SerializeField]
	private	NguiObjs	BackButton;

	/// <summary>
	/// NameFrameRoot is the part slid left when a submenu opens and slid back to NameFrameInitX.
	/// NameFrame receives the tap that opens the profile.
	/// </summary>
	[SerializeField]
	private GameObject	NameFrameRoot;
	[SerializeField]
	private GameObject  NameFrame;

	[SerializeField]
	private UITexture _RankMatchCardMenuIcon;

	[SerializeField]
	private MyPageCardPanelStaticTexts m_MypageCardPanelStaticText;

	/// <summary>
	/// Guards firstOpen so its setup runs once per instance. onOpen also reads it, before firstOpen
	/// sets it.
	/// </summary>
	private bool firstOpenFlag = false;
	public static bool IsResetCardPosition = false;

	private readonly Vector3 START_POSITION_FOOTER  = new Vector3(0.0f, -300.0f, -245.0f); //!< フッターメニューの表示アニメーション位置
	private readonly Vector3 START_POSITION_LEFT_UI = new Vector3(-200.0f, 0.0f, 0.0f);    //!< 左UIの表示アニメーション位置
	private readonly Vector3 START_POSITION_TOP_UI  = new Vector3(0, 200.0f, 0.0f);        //!< 上UIの表示アニメーション位置

	/// <summary>
	/// Fixes the layer number passed to every deck and card load in this class.
	/// </summary>
	public MyPageUINew() {
		scene_layer = 29;
	}
	/// <summary>
	/// Shared instance returned by GetInstance; it stays null until an open reaches firstOpen.
	/// </summary>
	private static MyPageUINew	main = null;

	/// <summary>
	/// Fetched in firstOpen and used by the card steps of onMove, ReloadCardCircle and
	/// deleteAction.
	/// </summary>
	private	MyPageCardMoveNew	cardManager;

	private int scene_layer;

	/// <summary>
	/// Set by SetEnableReloadCard. While it is set, onOpen skips the OnReadyViewScene call and then
	/// clears the flag.
	/// </summary>
	public static bool CardUpdateFlag = false;

	/// <summary>
	/// Ids of the representative cards picked in onMove step 1: at most one spell, one normal and
	/// one field or chant field card, so 0 to 3 entries.
	/// </summary>
	private IList<int> cards = new List<int>();

	/// <summary>
	/// Tap guide effect for the first visit. It is started in OpenFirstTipsAndGuid, repositioned by
	/// ChangeMenu and stopped by the Story button.
	/// </summary>
	private Effect m_firstGuidEffect;

	/// <summary>
	/// True while the first-visit guide locks the page. It is set in onOpen when the MyPage tips
	/// are due and cleared by the Story button.
	/// </summary>
	private bool m_isFirstGuid;

	/// <summary>
	/// Step of the onMove state machine: 0 picks and loads a deck, 1 loads the representative
	/// cards, 2 builds the details, and 3 or more does nothing. ReloadCardCircle resets it to 0.
	/// </summary>
	private int scene;

	//ボタン設置
	void initIconMenu(bool isCutCardMotion) {
		// The Setting menu card gets no movement; the Free, Quest, Card and Shop blocks below set
		// Card movement on theirs.
		MyPageIconMove otherMpim = ButtonList[(int)Constant.BattleType.Setting].GetComponent<MyPageIconMove>();
		otherMpim.Move = MyPageIconMove.Movement.None;

		// Resets every menu card's movement and hides all of them. IconMoveMenu, which ChangeMenu
		// calls right after, shows the chosen ones again.
		foreach(NguiObjs nb in ButtonList) {
			MyPageIconMove mpim2 = nb.GetComponent<MyPageIconMove>();
			if(mpim2!=null){
				mpim2.initMove(isCutCardMotion);
			}
			nb.gameObject.SetActive(false);
		}

		if(myPageCharaMenu==null){
			myPageCharaMenu = ButtonList[0].gameObject.GetComponent<MyPageCharaMenu>();

		}

		//対戦
		{
			MyPageIconMove mpim = ButtonList[(int)Constant.BattleType.Free].GetComponent<MyPageIconMove>();
			mpim.Move = MyPageIconMove.Movement.Card;

			GameObject info1=ButtonList[(int)Constant.BattleType.Free].gameObject;
			// The room battle panel starts hidden; ClickRoomBattle shows it through
			// _MoveMenuCardPanel.
			GameObject roombattleinfo = info1.transform.FindChild("Info").gameObject;
			roombattleinfo.SetActive(false);

			BackButton.gameObject.SetActive(false);

			//ルームマッチ
			TweenColor tc = ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Room].GetComponent<TweenColor>();
			// A zero-length tween from alpha 1 to 1 snaps the room battle card back to fully
			// opaque whenever the menu is rebuilt.
			if(tc!=null){
				tc.from.a = 1f;
				tc.to.a = 1f;
				tc.duration = 0f;
				tc.delay = 0f;
				tc.enabled = true;
				tc.ResetToBeginning();
				tc.PlayForward();
			}
			// Passing true includes inactive children, so every particle system under the Rank
			// card restarts.
			ParticleSystem[] psList = ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Rank].gameObject.GetComponentsInChildren<ParticleSystem>(true);
			foreach(ParticleSystem pst in psList){
				pst.Play(true);
			}

			//フリーマッチ
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Free].onClick.Clear();
			// Each handler list is cleared before adding, so repeated initIconMenu calls from
			// ChangeMenu leave one handler per button. Free match sets the battle type first, then
			// opens the deck selection window.
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Free].onClick.Add( new EventDelegate( ()=>{
				GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.FREEBATTLE;
				UIManager.GetInstance().creatDeckWindow(this.gameObject, false, 0, true);
				mpim.OnClicked((int)Constant.BattleTypeDetail.Free);//らーじあっぷ
			} ) );
			//レートマッチ
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Rank].onClick.Clear();
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Rank].onClick.Add( new EventDelegate( ()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Rank);//らーじあっぷ

				GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.RANKBATTLE;
				UIManager.GetInstance().creatDeckWindow(this.gameObject, false, 0, true);
			} ) );
			//ルームマッチ
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Room].onClick.Clear();
			// The room card opens the create-or-join panel instead of a deck window.
			// ClickRoomBattle clears this handler, and the next initIconMenu adds it again.
			ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Room].onClick.Add( new EventDelegate( ()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Room);//らーじあっぷ
				ClickRoomBattle(roombattleinfo);

			} ) );
		}

		//クエスト
		{
			MyPageIconMove mpim = ButtonList[(int)Constant.BattleType.Quest].GetComponent<MyPageIconMove>();
			mpim.Move = MyPageIconMove.Movement.Card;
			//ストーリー
			ButtonList[(int)Constant.BattleType.Quest].buttons[(int)Constant.BattleTypeDetail.Story].onClick.Clear();
			// During the first-visit guide, pressing Story stops the tap effect and lifts the
			// locks set by OpenFirstTipsAndGuid before moving on to class selection.
			ButtonList[(int)Constant.BattleType.Quest].buttons[(int)Constant.BattleTypeDetail.Story].onClick.Add( new EventDelegate( ()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Story);//らーじあっぷ
				if (m_isFirstGuid) {

					if (m_firstGuidEffect != null) {
						m_firstGuidEffect.Stop();
					}

					Footer footer = UIManager.GetInstance()._Footer;
					for (int i = 0; i < footer._underButtons.Length; i++) {
						footer.SetButtonEnable(i, true);
					}
					BuyCrystalButton.isEnabled = true;
					ButtonList[(int)Constant.BattleType.Quest].buttons[1].isEnabled = true;
					// マイページの進行度テキストを押せる色に戻す
					m_MypageCardPanelStaticText.ChangeColorPracticeText(true);
					UIManager.SetObjectToGrey(MailButton.gameObject, false);
					UIManager.SetObjectToGrey(MissionButton.gameObject, false);
					UIManager.SetObjectToGrey(InfoButton.gameObject, false);
					// The evolution button's active state is saved before ungreying and applied
					// again afterwards, so whether it is shown stays as it was.
					bool beforeActive = myPageCharaMenu.EvolutionButton.gameObject.activeSelf;
					UIManager.SetObjectToGrey(myPageCharaMenu.EvolutionButton.gameObject, false);
					myPageCharaMenu.EvolutionButton.gameObject.SetActive(beforeActive);

					m_isFirstGuid = false;
				}

				ClassSelectionPage.m_Mode = ClassSelectionPage.eMode.StorySelect;
				GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.QUEST;
				ChangeViewGo(UIManager.ViewScene.ClassSelectionPage);
			} ) );
			//練習
			ButtonList[(int)Constant.BattleType.Quest].buttons[(int)Constant.BattleTypeDetail.Practice].onClick.Clear();
			// Practice stores the practice mode and battle type, then opens the deck window rather
			// than class selection.
			ButtonList[(int)Constant.BattleType.Quest].buttons[(int)Constant.BattleTypeDetail.Practice].onClick.Add(new EventDelegate(()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Practice);//らーじあっぷ
				ClassSelectionPage.m_Mode = ClassSelectionPage.eMode.PracticeSelect;
				GameMgr.GetIns ().GetDataMgrIns().m_BattleType = DataMgr.BattleType.PRACTICE;
				UIManager.GetInstance().creatDeckWindow(this.gameObject, false, 0, true);
			} ));
		}

		//収納庫
		{
			MyPageIconMove mpim = ButtonList[(int)Constant.BattleType.Card].GetComponent<MyPageIconMove>();
			mpim.Move = MyPageIconMove.Movement.Card;
			//デッキ
			ButtonList[(int)Constant.BattleType.Card].buttons[(int)Constant.BattleTypeDetail.Deck].onClick.Clear();
			ButtonList[(int)Constant.BattleType.Card].buttons[(int)Constant.BattleTypeDetail.Deck].onClick.Add( new EventDelegate( ()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Deck);//らーじあっぷ
				ChangeViewGo(UIManager.ViewScene.DeckList);
			} ) );
			//カードリスト
			ButtonList[(int)Constant.BattleType.Card].buttons[(int)Constant.BattleTypeDetail.AllList].onClick.Clear();
			ButtonList[(int)Constant.BattleType.Card].buttons[(int)Constant.BattleTypeDetail.AllList].onClick.Add(  new EventDelegate(()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.AllList);//らーじあっぷ
				ChangeViewGo(UIManager.ViewScene.CardAllList);
			} ) );
		}
		//ショップ
		{
			MyPageIconMove mpim = ButtonList[(int)Constant.BattleType.Shop].GetComponent<MyPageIconMove>();
			mpim.Move = MyPageIconMove.Movement.Card;
			ButtonList[(int)Constant.BattleType.Shop].buttons[(int)Constant.BattleTypeDetail.Boosterpack].onClick.Clear();
			ButtonList[(int)Constant.BattleType.Shop].buttons[(int)Constant.BattleTypeDetail.Boosterpack].onClick.Add(  new EventDelegate(()=>{
				mpim.OnClicked((int)Constant.BattleTypeDetail.Boosterpack);//らーじあっぷ
				ChangeViewGo(UIManager.ViewScene.Gacha);
			} ) );
			// Shop button 2 opens crystal purchase and reports index 1 to OnClicked.
			ButtonList[(int)Constant.BattleType.Shop].buttons[2].onClick.Clear();
			ButtonList[(int)Constant.BattleType.Shop].buttons[2].onClick.Add(  new EventDelegate(()=>{
				mpim.OnClicked(1);//らーじあっぷ
				UIManager.GetInstance().creatBuyCrysytal(false);
			} ) );
		}

		// The remaining handlers serve the Setting menu entries, found through GetOtherBtn; each
		// one plays the decide sound first.
		UIButton btn = GetOtherBtn( OtherBtnType.Profile );
		btn.onClick.Clear();
		btn.onClick.Add ( new EventDelegate(()=>{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			ChangeViewGo(UIManager.ViewScene.Profile);
		} ) );

		btn = GetOtherBtn( OtherBtnType.Ranking );
		btn.onClick.Clear();
		btn.onClick.Add( new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			ChangeViewGo(UIManager.ViewScene.Ranking);
		}));

		btn = GetOtherBtn(OtherBtnType.Setting);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			UIManager.GetInstance().createSetting(SettingBase.Type.NORMAL);
		}));

		btn = GetOtherBtn( OtherBtnType.Friend );
		btn.onClick.Clear();
		btn.onClick.Add( new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			ChangeViewGo(UIManager.ViewScene.Friend);
		}));

		btn = GetOtherBtn( OtherBtnType.Help );
		btn.onClick.Clear();
		btn.onClick.Add( new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.HELP, null);
		}));

		btn = GetOtherBtn( OtherBtnType.GameGuide );
		btn.onClick.Clear();
		btn.onClick.Add( new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.GAME_GUIDE);
		}));

		btn = GetOtherBtn(OtherBtnType.ItemHistory);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			RequestItemHistory();
		}));
		btn = GetOtherBtn(OtherBtnType.Achievement);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
				// VideoHostingのプライバシータブに入る前に、アチーブメントを開くことがないか確認
				if (VideoHostingManager.instance.IsPublising() &&
			    	!VideoHostingManager.instance.IsPublishingPause()) {
					// プライバシータブに入ると中継が止まる（YouTubeの仕様）ことを告知するダイアログを出す
					VideoHostingUtil.CreateDialogAchievementEnter();
				} else {
					AchievementImpl.instance.ShowAchievements(null);
				}
		}));

		btn = GetOtherBtn(OtherBtnType.Data);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			// When neither recording nor publishing is active, a confirmation dialog is built
			// instead; its blue button opens the account screen with DisplayType.OTHER.
			if (VideoHostingManager.instance.IsRecording() ||
			    VideoHostingManager.instance.IsPublising()) {
				// アカウントデータタブに入る前に、録画や中継を止めることを促すダイアログを表示する
				VideoHostingUtil.CreateDialogPrivacyAccount();
			} else {
				SystemText _text = Data.SystemText;
				DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
				dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
				EventDelegate eventDeligate = new EventDelegate( () => {
					UIManager.GetInstance().creatAccount(AccountBase.DisplayType.OTHER, AccountBase.TransitionOriginalScreen.OTHER);
				});
				dialog.SetButtonDelegate(eventDeligate);
				dialog.SetTitleLabel( _text.Get("Account_0001") );
				dialog.SetButtonText( _text.Get("Account_0089") );
				dialog.SetText( _text.Get("Account_0040"), false);
				dialog.SetSize( DialogBase.Size.M );
			}
		}));

		btn = GetOtherBtn(OtherBtnType.AccountConnect);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			// Same recording and publishing gate as the Data entry; here the confirmation opens
			// the account screen in ACCOUNT mode, with its own texts.
			if (VideoHostingManager.instance.IsRecording() ||
			    VideoHostingManager.instance.IsPublising()) {
				// アカウント引つぎタブに入る前に、録画や中継を止めることを促すダイアログを表示する
				VideoHostingUtil.CreateDialogPrivacyAccount();
			} else {
				SystemText _text = Data.SystemText;
				DialogBase dialog = UIManager.GetInstance ().CreateDialogClose (false);
				EventDelegate eventDeligate = new EventDelegate(() => {
					UIManager.GetInstance().creatAccount(AccountBase.DisplayType.ACCOUNT, AccountBase.TransitionOriginalScreen.OTHER);
				});
				dialog.SetTitleLabel( _text.Get ("Account_0087") );
				dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
				dialog.SetButtonText( _text.Get("Account_0084") );
				dialog.SetButtonDelegate(eventDeligate);
				dialog.SetText( _text.Get("Account_0083"), false);
				dialog.SetSize( DialogBase.Size.M );
			}
		}));

		btn = GetOtherBtn(OtherBtnType.Contact);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			UIManager.GetInstance().CreateSupportDialog(null);
		}));

		btn = GetOtherBtn(OtherBtnType.Notification);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetTitleLabel(Data.SystemText.Get("OtherTop_0014"));
			dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
			NguiObjs objs = UnityEngine.Object.Instantiate<NguiObjs>(GetOtherBtn(OtherBtnType.Notification).GetComponent<NguiObjs>());
			dialog.SetObj(objs.objs[0]);
			objs.buttons[0].onClick.Add(new EventDelegate(()=>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
				VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.TOS, null);
			}));
			objs.buttons[1].onClick.Add(new EventDelegate(()=>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
				VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.COPYRIGHT, null);
			}));
		}));

		btn = GetOtherBtn(OtherBtnType.ReturnTitle);
		btn.onClick.Clear();
		btn.onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			SystemText _text = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetTitleLabel(_text.Get("OtherTop_0026"));
			dialog.SetText(_text.Get("OtherTop_0027"), false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
			dialog.SetButtonText(_text.Get("OtherTop_0028"));
			// Confirming calls SoftwareReset.exec with no callback.
			dialog.onPushButton1 = (() =>
			{
				SoftwareReset.exec(null);
			});
		}));

		btn = GetOtherBtn(OtherBtnType.VideoHosting);
		// Hidden on every menu rebuild, although its handler is still wired.
		btn.gameObject.SetActive(false);
		btn.onClick.Clear ();
		btn.onClick.Add(new EventDelegate (() =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
				VideoHostingUtil.CreateVideoHostingSetting ();	// 動画中継設定ページを表示
			}));
	}

	/// <summary>
	/// Shows a closing fade, resets the resource load count and hands over to StartDownloadData.
	/// </summary>
	private void DownLoadDataAll () {

		UIManager.GetInstance ().CreatFadeClose ();

		Toolbox.ResourcesManager.ClearLoadCount ();
		StartCoroutine (StartDownloadData());

	}

	/// <summary>
	/// Waits one second after the closing fade, then shows loading and downloads every asset
	/// bundle. The completion callback closes loading and shows an OK dialog.
	/// </summary>
	IEnumerator StartDownloadData () {

		yield return new WaitForSeconds (1f);

		UIManager.GetInstance ().createLoding();
		UIManager.GetInstance ().CreatFadeOpen ();

		StartCoroutine (Toolbox.AssetManager.DownloadAssetBundleAll(delegate() {

			UIManager.GetInstance ().closeLoding();
			UIManager.GetInstance ().CreatFadeOpen ();
			SystemText _text = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance ().CreateDialogClose (false);
			dialog.SetTitleLabel (_text.Get ("OtherTop_0017"));
			dialog.SetText (_text.Get ("OtherTop_0019"), false);
			dialog.SetButtonLayout (DialogBase.ButtonLayout.OkBtn);
		} ));
	}

	/// <summary>
	/// Looks up a Setting menu button by OtherBtnType value.
	/// </summary>
	UIButton GetOtherBtn( OtherBtnType type ) {
		return ButtonList[(int)Constant.BattleType.Setting].buttons[(int)type];
	}
	UILabel GetOtherBtnLabel( OtherBtnType type ) {
		return ButtonList[(int)Constant.BattleType.Setting].labels[(int)type];
	}

	/// <summary>
	/// Creates a room (isCreate true, with roomId 0 from ClickRoomBattle) or joins one by ID. It
	/// moves to the Room scene only on SUCCESS, and the centre loading is closed in either case.
	/// </summary>
	private	IEnumerator JoinRoom(bool isCreate, int roomId) {

		UIManager.GetInstance().createInSceneCenterLoading(true);

		GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.ROOMBATTLE;

		Wizard.RoomMatch.RoomConnectController room = new Wizard.RoomMatch.RoomConnectController(roomId, isCreate);
		yield return StartCoroutine(room.Create());

		if (room.Result == Wizard.RoomMatch.RoomConnectController.JudgeResult.SUCCESS) {
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room);
		}

		UIManager.GetInstance().closeInSceneCenterLoading(true);
	}

	// Joins a room in the given role and rule (e.g. on an accepted invitation); the OWNER creates it.
	public IEnumerator JoinRoom(Wizard.RoomMatch.RoomConnectController.eMODE mode, Wizard.RoomMatch.RoomConnectController.eRule rule, int roomId, bool isWatch, bool isDispLoading) {
		if (isDispLoading) UIManager.GetInstance().createInSceneCenterLoading(true);
		GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.ROOMBATTLE;
		// Only OWNER mode creates the room, and WATCHER mode forces watching even when isWatch is
		// false.
		Wizard.RoomMatch.RoomConnectController room = new Wizard.RoomMatch.RoomConnectController(roomId, mode == Wizard.RoomMatch.RoomConnectController.eMODE.OWNER);
		room.Rule = rule;
		room.IsWatch = isWatch || mode == Wizard.RoomMatch.RoomConnectController.eMODE.WATCHER;
		yield return StartCoroutine(room.Create());
		if (room.Result == Wizard.RoomMatch.RoomConnectController.JudgeResult.SUCCESS) {
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room);
		}
		if (isDispLoading) UIManager.GetInstance().closeInSceneCenterLoading(true);
	}

	// Fades out the room battle entry of the battle menu
	public void FadeOutRoomInButton() {
		_FadeOutCardPanel((int)Constant.BattleType.Free, (int)Constant.BattleTypeDetail.Room);
	}

	// Shows or hides the room battle invitation mark
	public void InviteIconDisp(bool isDisp) {
		InviteIcon.SetActive(isDisp);
	}

	// Opens the list of room battle invitations received (the invitation mark's button)
	public void OnClickInviteIcon() {
		// Each tap makes a new dialog from the prefab, hands it this page and starts fetching the
		// received invitation list.
		RoomInviteReceiveDialog dialog = Instantiate(InviteReceiveDialogPrefab);
		dialog.MyPageUINewClass = this;
		dialog.ReceivedListGetTask();
	}

	//メニューごとの表示
	private  void IconMoveMenu(int index) {

		// Menu 0 is the card display itself; any other menu hides the card objects.
		if(index == 0) {
			CardBase.SetActive(true);
			cardManager.CardOyaObj.SetActive(true);
			cardManager.CardDetailOya.SetActive(true);
		} else {
			CardBase.SetActive(false);
			cardManager.CardOyaObj.SetActive(false);
			cardManager.CardDetailOya.SetActive(false);
		}

		myPageCharaMenu.IsForceActive = false;

		ButtonList[index].gameObject.SetActive(true);

		// For other menus the index-0 menu is shown as well, with IsForceActive set to true; it
		// stays false for menu 0.
		if(index != 0){
			myPageCharaMenu.IsForceActive = true;
			ButtonList[0].gameObject.SetActive(true);
		}

		// Objects 0 and 1 of menu 2 are switched on at every call, undoing any deactivation by
		// _FadeOutCardPanel with menuIndex 2.
		ButtonList[2].objs[0].SetActive(true);
		ButtonList[2].objs[1].SetActive(true);
	}

	/// <summary>
	/// Opens the supply submenu. It clears the shop's button 1 handler, points the panel's button
	/// at the sleeve purchase page, fades out shop entries 0 and 2, and slides button 1 left
	/// together with the panel.
	/// </summary>
	private void ClickShopSupply(GameObject info){
		ButtonList[(int)Constant.BattleType.Shop].buttons[1].onClick.Clear();
		BackButton.labels[0].text =  "サプライ購入";

		NguiObjs no = info.GetComponent<NguiObjs>();
		no.buttons[0].onClick.Clear();
		no.buttons[0].onClick.Add ( new EventDelegate(()=>{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			ChangeViewGo(UIManager.ViewScene.CardSleevePurchasePage);
		} ) );

		_FadeOutCardPanel((int)Constant.BattleType.Shop,0);

		_FadeOutCardPanel((int)Constant.BattleType.Shop,2);

		_MoveMenuCardPanel((int)Constant.BattleType.Shop,ButtonList[(int)Constant.BattleType.Shop].buttons[1].gameObject, info);
	}

	/// <summary>
	/// Clears the arena card's handler, sets the back title, slides the card and its panel, then
	/// checks the TwoPick tips.
	/// </summary>
	private void ClickArena(GameObject info){
		ButtonList[(int)Constant.BattleType.Arena].buttons[0].onClick.Clear();

		NguiObjs no = info.GetComponent<NguiObjs>();
		BackButton.labels[0].text =  Data.SystemText.Get("Arena_0001");

		_MoveMenuCardPanel((int)Constant.BattleType.Arena,ButtonList[(int)Constant.BattleType.Arena].buttons[0].gameObject, info);

		UIManager.GetInstance().CheckFirstTips(FirstTips.TipsType.TwoPick);
	}

	/// <summary>
	/// Opens the room battle panel. Both info objects of the Free menu are shown, and the room
	/// card's handler is cleared until initIconMenu adds it again. The panel's buttons either
	/// create a room or ask for an ID, while the Free and Rank cards fade out and the Room card
	/// slides left.
	/// </summary>
	private void ClickRoomBattle(GameObject info){
		ButtonList[(int)Constant.BattleType.Free].objs[0].SetActive(true);
		ButtonList[(int)Constant.BattleType.Free].objs[1].SetActive(true);
		ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Room].onClick.Clear();
		SystemText _text = Data.SystemText;

		NguiObjs no = info.GetComponent<NguiObjs>();
		no.labels[1].text = _text.Get("RoomBattle_0002");
		no.labels[2].text = _text.Get("RoomBattle_0003");

		no.buttons[0].onClick.Clear();
		no.buttons[0].onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			StartCoroutine(JoinRoom(true, 0));
		}));
		no.buttons[1].onClick.Clear();
		no.buttons[1].onClick.Add(new EventDelegate(() =>
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			// Joining by ID uses an XL dialog holding a room ID input. The decision button reads
			// the typed ID when pressed, by which time m_RoomInput has been set below.
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
			dialog.SetSize(DialogBase.Size.XL);
			dialog.SetTitleLabel(_text.Get("RoomBattle_0006"));
			dialog.SetButtonLayout(DialogBase.ButtonLayout.DecisionBtn);
			dialog.onPushButton1 = () =>
			{
				StartCoroutine(JoinRoom(false, m_RoomInput.InputRoomID));
			};

			m_RoomInput = UIManager.GetInstance().creatRoomIDInput(dialog.gameObject);
			m_RoomInput.CurrentDialogBase = dialog;
			m_RoomInput.InitInputRoomID();
		}));

		BackButton.labels[0].text = _text.Get("RoomBattle_0001");

		_FadeOutCardPanel((int)Constant.BattleType.Free, (int)Constant.BattleTypeDetail.Free);
		_FadeOutCardPanel((int)Constant.BattleType.Free, (int)Constant.BattleTypeDetail.Rank);

		_MoveMenuCardPanel((int)Constant.BattleType.Free, ButtonList[(int)Constant.BattleType.Free].buttons[(int)Constant.BattleTypeDetail.Room].gameObject, info);
	}

	/// <summary>
	/// Fades a card's button from alpha 1 to 0 over 0.3s, adding a TweenAlpha if the object has
	/// none. It deactivates the matching objs entry immediately, so buttons and objs share indices.
	/// </summary>
	private void _FadeOutCardPanel(int menuIndex, int buttonIndex)
	{
		// フェードアウト
		TweenAlpha tweenAlpha = NGUITools.AddMissingComponent<TweenAlpha>(ButtonList[menuIndex].buttons[buttonIndex].gameObject);
		if (tweenAlpha != null)
		{
			tweenAlpha.from = TWEEN_ALPHA_CARD_FADE_FROM;
			tweenAlpha.to = TWEEN_ALPHA_CARD_FADE_TO;
			tweenAlpha.duration = TWEEN_ALPHA_CARD_FADE_DURATION;
			tweenAlpha.delay = TWEEN_ALPHA_CARD_FADE_DELAY;
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
		// 表示OFF
		ButtonList[menuIndex].objs[buttonIndex].SetActive(false);
	}

	/// <summary>
	/// Moves the chosen card to local x -565 and slides its panel in from 1000 to the right of
	/// where the card stood at call time; for example, a card at x 0 gives the panel a start of
	/// 1000. The name frame shifts 450 left of its current x, and the back button slides down from
	/// 500 above. Everything except the name frame starts after 0.1s.
	/// </summary>
	private void _MoveMenuCardPanel(int menuIndex, GameObject moveObj, GameObject info)
	{
		// X軸に移動
		iTween.MoveTo(moveObj, iTween.Hash(
			"x", TWEEN_POS_X_MOVE_CARD_PANEL,
			"time", TWEEN_TIME_MOVE_CARD_PANEL,
			"delay", TWEEN_DELAY_MOVE_CARD_PANEL,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutExpo
			));

		info.SetActive(true);

		// 第二パネルちょっと右から移動
		iTween.MoveFrom(info, iTween.Hash(
			"x", moveObj.transform.localPosition.x + TWEEN_DISTANCE_X_MOVE_CARD_PANEL,
			"time", TWEEN_TIME_MOVE_CARD_PANEL,
			"delay", TWEEN_DELAY_MOVE_CARD_PANEL,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutExpo
			));

		// ネームフレームを左に移動する
		iTween.MoveTo(NameFrameRoot, iTween.Hash(
		"x", NameFrameRoot.transform.localPosition.x - TWEEN_DISTANCE_X_MOVE_NAME_FRAME,
		"time", TWEEN_TIME_MOVE_NAME_FRAME,
		"delay", TWEEN_DELAY_MOVE_NAME_FRAME,
		"islocal", true,
		"easetype", iTween.EaseType.easeOutExpo
		));

		// 戻るボタンを表示
		BackButton.buttons[0].gameObject.SetActive(true);
		// Back drops the previous submenu's handler, hides the panel, rebuilds menuIndex through
		// ChangeMenu and returns the name frame to its first-open x.
		BackButton.buttons[0].onClick.Clear();
		BackButton.buttons[0].onClick.Add(new EventDelegate(() =>
		{
			info.SetActive(false);
			BackButton.gameObject.SetActive(false);
			NameFrameRoot.SetActive(true);
			ChangeMenu(menuIndex);
			buttonSoundMenu();
			// ネームフレームを元の位置に戻す
			MoveNameFrame();
		}));

		// 戻るボタンもパネルと同時に出す
		iTween.MoveFrom(BackButton.gameObject, iTween.Hash(
			"y", BackButton.transform.localPosition.y + TWEEN_DISTANCE_Y_MOVE_BACK_BUTTON,
			"time", TWEEN_TIME_MOVE_CARD_PANEL,
			"delay", TWEEN_DELAY_MOVE_CARD_PANEL,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutExpo
			));
	}

	/**
	 * @brief ボタンリストを返す
	 */
	public override List<NguiObjs> GetButtonList()
	{
		return ButtonList;
	}

	/**
	 * @brief 交流試合のメニューへショートカット遷移する
	 */
	public void GoTo2Pick()
	{
		// Opens the arena submenu directly. The Base child is hidden and the card's movement is
		// stopped before ClickArena slides them.
		GameObject arena = ButtonList[(int)Constant.BattleType.Arena].gameObject;
		GameObject info = arena.transform.FindChild("Base").gameObject;
		info.SetActive(false);

		MyPageIconMove mpim = arena.GetComponent<MyPageIconMove>();
		mpim.StopMove();

		ClickArena(info);
	}

	/**
	 * @brief ショップのカード・サプライ購入メニューへショートカット遷移する (back from a shop page)
	 */
	public void GoToShopCard()
	{
		// Same shortcut for the shop supply submenu, using the Info child.
		GameObject shop = ButtonList[(int)Constant.BattleType.Shop].gameObject;
		GameObject info = shop.transform.FindChild("Info").gameObject;
		info.SetActive(false);

		MyPageIconMove mpim = shop.GetComponent<MyPageIconMove>();
		mpim.StopMove();

		ClickShopSupply(info);
	}

	/**
	 * @brief ルーム対戦のメニューへショートカット遷移する
	 */
	public void GoToRoomMatch()
	{
		// Same shortcut for the room battle panel, using the Free menu's Info child.
		GameObject free = ButtonList[(int)Constant.BattleType.Free].gameObject;
		GameObject info = free.transform.FindChild("Info").gameObject;
		info.SetActive(false);

		MyPageIconMove mpim = free.GetComponent<MyPageIconMove>();
		mpim.StopMove();

		ClickRoomBattle(info);
	}

	/// <summary>
	/// アイテム取得履歴一覧を取得
	/// </summary>
	private void RequestItemHistory()
	{
		// Sends the item history request. On success DisplayItemHistory builds the dialog;
		// failures go to the shared BaseTask handlers.
		ItemAcquireHistoryInfoTask task = new ItemAcquireHistoryInfoTask();
		task.SetParameter();
		StartCoroutine(Toolbox.NetworkManager.Connect(task, DisplayItemHistory, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	/// <summary>
	/// アイテム取得履歴ダイアログを表示
	/// </summary>
	/// <param name="result"></param>
	private void DisplayItemHistory(NetworkTask.ResultCode result)
	{
		// Closes the centre loading, clones the reward scroll prefab into a close-only dialog and
		// fills it from Data.ItemAcquireHistoryInfo.Histories.
		SystemText _text = Data.SystemText;
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel(_text.Get("Mail_0050"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
		UIManager.GetInstance().closeInSceneCenterLoading(true);
		GameObject obj = UnityEngine.Object.Instantiate(DialogRewardScroll);
		dialog.SetObj(obj);
		DialogRewardScroll rewardScroll = obj.GetComponent<DialogRewardScroll>();
		rewardScroll.CurrentList = Data.ItemAcquireHistoryInfo.Histories;
		rewardScroll.resetScrollWrap();
	}

	/// <summary>
	/// 最初に呼ばれるメソッド
	/// </summary>
	public override void onFirstStart()
	{
		// The Arena footer tab starts disabled. OnRequestMyPageLoad enables it when the server's
		// arena list marks two-pick enabled, outside the first-visit guide.
		UIManager.GetInstance()._Footer._underButtons[(int)Constant.BattleType.Arena].isEnabled = false;

		// All three anchors follow the my page UI camera.
		Camera camera = UIManager.GetInstance().MyPageUICameraObj.GetComponent<Camera>();
		m_TopAnchor.uiCamera = camera;
		m_RightAnchor.uiCamera = camera;
		m_LeftAnchor.uiCamera = camera;
		UIManager.GetInstance()._Footer.ClearFooterMenuUseObjList();

		// Texture loads start before base.onFirstStart runs.
		LoadCardMenuTexture();

		base.onFirstStart();

		// ネームフレーム押下でプロフィールへ遷移する
		UIEventListener.Get (NameFrame).onClick = ( GameObject g ) => {
			// Taps on the name frame are ignored during the first-visit guide.
			if (m_isFirstGuid) {
				return;
			}
			GameMgr.GetIns().GetSoundMgrIns().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
			UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
			param.IsUpdateFooterMenuTexture = true;
			param.OnChange = () => {
				MyPageUI.GetInstance().SetMagicCircle(true);
			};
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Profile, param);
		};
		BackButton.labels[1].text = Data.SystemText.Get("Common_0137");
	}

	void OnDestroy()
	{
		UnloadCardMenuTexture();
	}

	#region ボタンテクスチャの処理
	/// <summary>
	/// Paths of every texture group started by LoadCardMenuTexture; UnloadCardMenuTexture releases
	/// them together on destroy.
	/// </summary>
	List<string> m_LoadFileList = new List<string>();

	/// <summary>
	/// カードメニューで使用するテクスチャを読み込む
	/// </summary>
	private void LoadCardMenuTexture()
	{
		UIManager uiMgr = UIManager.GetInstance();
		ResourcesManager resMgr = Toolbox.ResourcesManager;
		// Each texture slot of each menu card loads asynchronously. The view-change lock count
		// rises with each request and falls in its callback, so it returns to its starting value
		// only once every requested texture has arrived.
		for (int i = 0; i < ButtonList.Count; i++)
		{
			// NguiObjsが持つUITextureを取得する
			NguiObjs btnObjs = ButtonList[i];
			UITexture[] textures = btnObjs.textures;
			if (textures == null) continue;

			for (int j = 0; j < textures.Length; j++)
			{
				// UITextureとテクスチャ名を取得する
				UITexture tex = textures[j];
				// A null name logs an error and leaves the slot unloaded without touching the lock
				// count.
				string texname = ButtonTextureNameList[i][j];
				if (texname == null)
				{
					Toolbox.DebugManager.LogError("Texture名が未定義です");
					continue;
				}

				// テクスチャリソースを非同期で読み込む
				string filepath = resMgr.GetAssetTypePath(texname, ResourcesManager.AssetLoadPathType.CardMenu, false);
				m_LoadFileList.Add(filepath);
				uiMgr.Force_Increment_LockCountChangeView();

				// tex and texname are per-iteration locals, so each callback fills its own slot
				// even though the callbacks finish later and in any order.
				resMgr.StartCoroutine_LoadAssetGroupAsync(filepath, () =>
				{
					// 読み込み完了後、NguiObjs が持つUITextureにテクスチャを貼る
					tex.mainTexture = resMgr.LoadObject(
					resMgr.GetAssetTypePath(texname, ResourcesManager.AssetLoadPathType.CardMenu, true)
					) as Texture;
					uiMgr.Force_Decrement_LockCountChangeView();
				}, true);
			}
		}
	}

	/// <summary>
	/// カードメニューで使用したテクスチャをメモリから削除する
	/// </summary>
	private void UnloadCardMenuTexture()
	{
		// Releases every recorded group and empties the list.
		Toolbox.ResourcesManager.RemoveAssetGroup(m_LoadFileList);
		m_LoadFileList.Clear();
	}
	#endregion

	/// <summary>
	/// Null until firstOpen has run on an instance.
	/// </summary>
	public static MyPageUINew GetInstance()
	{
		return main;
	}

	/// <summary>
	/// Runs its body only on the first open. It shows the in-scene loading, registers the shared
	/// instance, caches the card manager, records the name frame's resting x for MoveNameFrame,
	/// wires the mail, info, mission and crystal buttons, and sets the Setting labels.
	/// </summary>
	private void firstOpen() {
		if(!firstOpenFlag) {
			UIManager.GetInstance().createInSceneLoading();

			main = this;

			cardManager = GetComponent<MyPageCardMoveNew>();
			firstOpenFlag = true;

			NameFrameInitX = NameFrameRoot.transform.localPosition.x;

			MailButton.onClick.Clear();
			// Mail fetches its top data first and opens the mail scene in OnRequestMail, whereas
			// Mission changes scene first and fetches its data afterwards.
			MailButton.onClick.Add( new EventDelegate(()=>{
				GameMgr.GetIns().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);

				MailTopTask mailTopTask = GameMgr.GetIns().GetMailTopTask();
				mailTopTask.SetParameter();
				StartCoroutine(Toolbox.NetworkManager.Connect(mailTopTask, OnRequestMail, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true ));
			} ) );

			InfoButton.onClick.Clear();
			InfoButton.onClick.Add( new EventDelegate (() => {
				GameMgr.GetIns().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
				VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.INFO, null);
				}));
			MissionButton.onClick.Clear();
			MissionButton.onClick.Add(new EventDelegate(() =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Mission);
				MissionInfoTask missionInfoTask = GameMgr.GetIns().GetMissionInfoTask();
				missionInfoTask.SetParameter();
				StartCoroutine(Toolbox.NetworkManager.Connect(missionInfoTask, Mission.UpdateMissions, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
			}));

			BuyCrystalButton.onClick.Clear();
			BuyCrystalButton.onClick.Add(new EventDelegate(() =>
			{
				UIManager.GetInstance().creatBuyCrysytal(true);
			}));
			SetLanguage();
		}
	}

	private void buttonSoundMenu() {
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SWITCH_MENU);
	}

	private void SetLanguage() {

		SystemText _text = Data.SystemText;

		GetOtherBtnLabel( OtherBtnType.Profile ).text		= _text.Get("OtherTop_0001");
		GetOtherBtnLabel( OtherBtnType.Ranking ).text		= _text.Get("OtherTop_0002");
		GetOtherBtnLabel( OtherBtnType.Setting ).text		= _text.Get("OtherTop_0003");
		GetOtherBtnLabel( OtherBtnType.Friend ).text		= _text.Get("OtherTop_0005");
		GetOtherBtnLabel( OtherBtnType.Help ).text			= _text.Get("OtherTop_0006");
		GetOtherBtnLabel( OtherBtnType.GameGuide ).text		= _text.Get("OtherTop_0021");
		GetOtherBtnLabel(OtherBtnType.ItemHistory).text		= _text.Get("OtherTop_0024");
		GetOtherBtnLabel(OtherBtnType.Achievement).text		= _text.Get("OtherTop_0025");
		GetOtherBtnLabel( OtherBtnType.Data ).text			= _text.Get("OtherTop_0004");
		GetOtherBtnLabel( OtherBtnType.AccountConnect ).text= _text.Get("OtherTop_0015");
		GetOtherBtnLabel( OtherBtnType.Contact ).text		= _text.Get("OtherTop_0007");
		GetOtherBtnLabel( OtherBtnType.Notification ).text	= _text.Get("OtherTop_0014");
		GetOtherBtnLabel( OtherBtnType.TOS ).text			= _text.Get("OtherTop_0010");
		GetOtherBtnLabel( OtherBtnType.Copyright ).text		= _text.Get("OtherTop_0022");
		GetOtherBtnLabel(OtherBtnType.ReturnTitle).text = _text.Get("OtherTop_0026");
		// The video hosting label comes from the utility rather than from system text.
		GetOtherBtnLabel(OtherBtnType.VideoHosting).text	= VideoHostingUtil.GetVideoHostingSettingTitle();

	}

	/// <summary>
	/// Ignores the result code and opens the mail scene.
	/// </summary>
	private void OnRequestMail(NetworkTask.ResultCode error)
	{
		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Mail);
	}

	/// <summary>
	/// Deletes the cards and resets onMove to step 0, so the following frames load a deck again.
	/// </summary>
	public void ReloadCardCircle() {
		cardManager.cardAllDelete();
		scene = 0;
	}
	/// <summary>
	/// Cards are deleted before the base teardown.
	/// </summary>
	public override void deleteAction() {
		cardManager.cardAllDelete();
		base.deleteAction();
	}

	/**
	 * @brief 最後に使用したバトルデッキを読み込む
	 * 保存に失敗したデッキや、編成不完全の場合は読み込まない
	 */
	private bool LoadLastBattleDeck()
	{
		// Returns true once the stored last deck has been found and its load started. A default
		// deck id only needs to exist; a custom one must also be complete and available. False
		// sends onMove to its fallbacks.
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();

		// ローカルに保存された最後に使用したデッキIDを取得する
		bool isDefaultDeck = PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.LAST_BATTLE_IS_DEFDECK);
		int deckId = PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.LAST_BATTLE_DECK_ID);

		// デフォルトデッキか、カスタムデッキか、どちらから読み込めるか判定
		if (isDefaultDeck == true)
		{
			// この時点で存在確認しておかないと、不正なデッキが入っている時に、読み込みデッキが見つからないエラーで落ちる
			if (dataMgr.GetDefaultDeckList().ContainsKey(deckId) == true)
			{
				UIManager.GetInstance().CardLoadDefaultDeck(this.gameObject, deckId, scene_layer);
				return true;
			}
		}
		else
		{
			// この時点で存在確認しておかないと、不正なデッキが入っている時に、読み込みデッキが見つからないエラーで落ちる
			if (dataMgr.HasCustomDeckById(deckId))
			{
				DeckData deckData = dataMgr.GetCustomDeck_UsingDeckId(deckId);

				// 最後に使用したデッキが、保存に失敗したデッキや、編成不完全の場合は読み込まない
				if (deckData.GetDeckIsComplete() == true && deckData.GetDeckIsAvailable() == true)
				{
					UIManager.GetInstance().CardLoadDeck(this.gameObject, deckId, scene_layer);
					return true;
				}
			}
		}

		return false;
	}

	public override void onMove() {

		// Runs once per frame; each step waits for the UI manager to finish the previous load
		// before advancing.
		switch(scene) {
		case 0:
			// The black fade is requested on every frame until the first card load is done.
			UIManager.GetInstance().CreatFadeBlack();
			if(UIManager.GetInstance().isCardFirstLoadEnd()) {
				// scene advances before the deck load, so the break after LoadLastBattleDeck still
				// moves on to step 1.
				scene++;

				DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();

				// 最後に使用したバトルデッキを読み込む
				if (LoadLastBattleDeck() == true)
				{
					break;
				}

				// 所属しているデッキの中で、保存に失敗していない、編成が完全なデッキのIDを取得
				int deckId = -1;
				// Fallback: the first custom deck in offset order that is complete and available.
				// If there is none, the default deck with the lowest key in 0..Count-1 is used;
				// for example, keys 0, 1 and 2 give 0.
				for (int i = 0; i < dataMgr.GetCustomDeckNum(); i++)
				{
					DeckData deckData = dataMgr.GetCustomDeck_UsingOffset(i);
					if (deckData.GetDeckIsComplete() == true && deckData.GetDeckIsAvailable() == true)
					{
						deckId = deckData.GetDeckID();
						break;
					}
				}

				// 所属しているカスタムデッキが無い場合は、デフォルトデッキを呼び出す
				if (deckId != -1)
				{
					UIManager.GetInstance().CardLoadDeck(this.gameObject, deckId, scene_layer);
				}
				else
				{
					// 所属してるデフォルトデッキを表示する
					for (int i = 0; i < dataMgr.GetDefaultDeckList().Count; i++)
					{
						if (dataMgr.GetDefaultDeckList().ContainsKey(i) == true)
						{
							UIManager.GetInstance().CardLoadDefaultDeck(this.gameObject, i, scene_layer);
							break;
						}
					}
				}
			}
			break;
		case 1:
			if(UIManager.GetInstance().isCardCreatEnd()) {
				scene++;

				cardManager.initCard();

				List<UIBase_CardManager.CardObjData> cLs = UIManager.GetInstance().getCardListObjs();
				cards = new List<int>();

				bool	isSpellSet		= false;
				bool	isNormalCardSet	= false;
				bool	isFieldCardSet	= false;
				// Takes the first spell, the first normal card and the first field or chant field
				// card in deck order, stopping once all three are found. A deck with no spells
				// gives two ids.
				for (int i = 0; i < cLs.Count; i++)
				{
					CardBasePrm.CharaType	cardType = GameMgr.GetIns().GetDataMgrIns().GetAllPrm(cLs[i].ids).GetCharaType();
					if (!isSpellSet && cardType == CardBasePrm.CharaType.SPELL)
					{
						cards.Add(cLs[i].ids);
						isSpellSet = true;
					}
					if (!isNormalCardSet && cardType == CardBasePrm.CharaType.NORMAL)
					{
						cards.Add(cLs[i].ids);
						isNormalCardSet = true;
					}
					if (!isFieldCardSet && (cardType == CardBasePrm.CharaType.FIELD || cardType == CardBasePrm.CharaType.CHANT_FIELD))
					{
						cards.Add(cLs[i].ids);
						isFieldCardSet = true;
					}
					if (isNormalCardSet && isSpellSet && isFieldCardSet)
					{
						break;
					}
				}

				// Loads only these cards; step 2 waits for that load to finish.
				UIManager.GetInstance().CardLoadSelect(this.gameObject, cards, scene_layer);
			}
			break;
		case 2:
			if(UIManager.GetInstance().isCardCreatEnd()) {
				scene++;

				// Builds the detail view for the chara menu's current selection; from step 3 on,
				// the machine stays idle.
				StartCoroutine(cardManager.DetailInit(myPageCharaMenu.getNowSelIndex()));
			}
			break;
		}

		base.onMove();
	}

	protected override void onOpen() {
		base.onOpen();

		ShowAll(isShow: true);

		// On the very first open firstOpenFlag is still false here because firstOpen runs below,
		// so the else branch runs and clears any pending CardUpdateFlag. Later opens call
		// OnReadyViewScene at once unless a reload was requested.
		if (firstOpenFlag && !CardUpdateFlag) {
			UIManager.GetInstance().OnReadyViewScene(true, null, null);
		} else {
			CardUpdateFlag = false;
		}

		PlayerStaticData.AttachUserEmblemTexture(UserEmblemTexture, PlayerStaticData.EmblemTexSize._64_64);

		firstOpen();

		// The footer, left and top parts start offset (footer 300 down, left 200 left, top 200 up)
		// and ease back to 0 over 0.5s.
		UIManager.GetInstance()._Footer._footerMenuObj.transform.localPosition = START_POSITION_FOOTER;
		iTween.MoveTo(UIManager.GetInstance()._Footer._footerMenuObj,
		              iTween.Hash("islocal", true, "y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCirc));
		LeftBase.transform.localPosition = START_POSITION_LEFT_UI;
		iTween.MoveTo(LeftBase.gameObject,
		              iTween.Hash("islocal", true, "x", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCirc));
		TopBase.transform.localPosition = START_POSITION_TOP_UI;
		iTween.MoveTo(TopBase.gameObject,
		              iTween.Hash("islocal", true, "y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCirc));
		// Updates the overlay and both currency labels from cached data; the page load reply
		// refreshes the currencies again.
		MainPageUpdate();
		UpdateCrystalCount();
		UpdateRupyCount();

		// When the MyPage tips are due, the guide flag is set first and the tutorial effects load;
		// the tips and the page request start in the load callback.
		FirstTips.TipsType tipsType = FirstTips.TipsType.MyPage;
		if (FirstTips.IsFirstTipsOpen(tipsType))
		{
			m_isFirstGuid = true;

			EffectMgr effectMgr = GameMgr.GetIns().GetEffectMgrIns();
			System.Action loadAfter = () =>
			{
				StartCoroutine(OpenFirstTipsAndGuid(tipsType));
				StartCoroutine(GetMyPageInfo());
			};
			effectMgr.InitCommonEffect("Json/EffectTutorialData", true, false, false, loadAfter);
		}
		else
		{
			StartCoroutine(GetMyPageInfo());
		}

		// 動画中継HUDをHomeシーン用にリセット
		VideoHostingUtil.SetHUDScene (VideoHostingUtil.HUDScene.Home);
	}

	protected override void onClose() {
		base.onClose();

		// フリーマッチか、レートでフィールドを選択した場合、カーソルがあった場所を覚えておく
		myPageCharaMenu.SaveCenterCardIndex();
	}

	/// <summary>
	/// Locks the page for the first visit: every footer tab except index 1 is disabled, crystal
	/// purchase and quest button 1 are turned off, and the status and evolution buttons are greyed.
	/// After the tips close, it shows a guide dialog at depth 3000 and starts the tap effect just
	/// above footer tab 1, rotated 180 degrees.
	/// </summary>
	IEnumerator OpenFirstTipsAndGuid(FirstTips.TipsType type)
	{
		// フッターのボタンもロック
		Footer footer = UIManager.GetInstance()._Footer;
		for(int i = 0; i < footer._underButtons.Length; i++) {
			if (i == 1) {
				footer.SetButtonEnable(i, true);
			} else {
				footer.SetButtonEnable(i, false);
			}
		}
		// クリスタル購入ボタンと練習ボタンを押せなくする
		BuyCrystalButton.isEnabled = false;
		ButtonList[1].buttons[1].isEnabled = false;
		// マイページの進行度テキストを押せない色にする
		m_MypageCardPanelStaticText.ChangeColorPracticeText(false);
		// ステータスボタンを灰色にする
		UIManager.SetObjectToGrey(MailButton.gameObject, true);
		UIManager.SetObjectToGrey(MissionButton.gameObject, true);
		UIManager.SetObjectToGrey(InfoButton.gameObject, true);
		// 進化ボタンを灰色にする
		UIManager.SetObjectToGrey(myPageCharaMenu.EvolutionButton.gameObject, true);

		// 初回ティップスを表示
		UIManager.GetInstance().CheckFirstTips(type);

		// ティップスが閉じられるまで待つ
		while(FirstTips.IsFirstTipsOpen(type))
		{
			yield return null;
		}

		DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
		dia.SetTitleLabel(Data.SystemText.Get("Dia_Home_001_Title"));
		dia.SetText(Data.SystemText.Get("Tutorial_0010"), false);
		dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
		dia.SetPanelDepth(3000);

		Vector3 guidPos = footer._underButtons[1].transform.position + Vector3.up * 0.06f;
		m_firstGuidEffect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, guidPos, Quaternion.Euler(0, 0, 180));
	}

	/// <summary>
	/// Waits a frame at a time while there is no network manager and loading is not done, then
	/// shows the user name and requests the page data.
	/// </summary>
	IEnumerator GetMyPageInfo()
	{
		while(Toolbox.NetworkManager == null && Global.IS_LOAD_ALLDONE == false)
		{
			yield return null;
		}

		UserNameLabel.text = PlayerStaticData.UserName;

		MyPageTask myPageTask = GameMgr.GetIns().GetMyPageTask();
		myPageTask.SetParameter();
		StartCoroutine(Toolbox.NetworkManager.Connect(myPageTask, OnRequestMyPageLoad, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
	}

	void OnRequestMyPageLoad(NetworkTask.ResultCode error) {
		Debug.Log("課金PaymentInitialize==fromHome");
		PaymentImpl paymentImpl = PaymentImpl.GetInstance();
		// Payment setup runs on every page load reply and records the my page as the payment
		// origin.
		paymentImpl.initialize();
		paymentImpl.PaymentFromScreen = PaymentImpl.PaymentOriginalScreen.MYPAGE;

		UpdateCrystalCount();
		UpdateRupyCount();

		mailCount = Data.MyPage.data.unread_mail_count;
		SetUnreadGiftCount(mailCount);

		// 未受取ミッション数反映
		refreshMissionCount();

		// 届いているルーム対戦の招待
		MyPageRefreshTask refreshTask = new MyPageRefreshTask();
		refreshTask.SetParameter();
		// The invitation mark shows only when the refresh reply reports at least one received
		// invitation.
		StartCoroutine(Toolbox.NetworkManager.Connect(refreshTask, code => InviteIconDisp(Data.MyPage.data.ReceiveInviteCount > 0), BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));

		TwoPickIn.is_TaskEnd = true;
		// the Arena tab, locked at the first start, opens when the servers say the 2Pick arena is on (not during the first visit's guide)
		if (!m_isFirstGuid) UIManager.GetInstance()._Footer.SetButtonEnable((int)Constant.BattleType.Arena, Data.ArenaActiveList.dataArray[ArenaActiveList.TWO_PICK].isEnable);

		this.NotificationMask = 0;

		// お知らせUIアイコン表示非表示チェック
		System.DateTime newAnnounce = Data.MyPage.data.last_announce_time;
		// Notifications are queued only when the server's latest announce time is newer than the
		// stored one, the footer is on index 0 and the MyPage tips are not open. The stored time
		// is then advanced, so the same announce does not queue again.
		if( GameMgr.GetIns().AnnounceTime < newAnnounce &&
		   UIManager.GetInstance()._Footer.CurrentIndex == 0
		   && !FirstTips.IsFirstTipsOpen(FirstTips.TipsType.MyPage))
		{
			GameMgr.GetIns().AnnounceTime = newAnnounce;
			this.NotificationMask |= (1 << (int)Notification.Info);
			// PointSeasonChanged is added only together with Info, and only when the period info
			// is not marked as notified.
			if( !Data.TotalBpPeriodInfo.data.isNotified )
			{
				this.NotificationMask |= (1 << (int)Notification.PointSeasonChanged);
			}

			if( this.NotificationMask != 0 )
			{
				this.StartCoroutine( this.showNextNotification() );
			}
		}

		if(maintenanceIns == null)	maintenanceIns = new Wizard.MaintenanceView(this, this.MailButton, MissionButton, 0);
		this.StartCoroutine(maintenanceIns.SetMaintenanceDisplay());
	}

	/// <summary>
	/// クリスタル数の表示を更新
	/// </summary>
	public void UpdateCrystalCount()
	{
		CrystalNumberLabel.text = PlayerStaticData.UserCrystalCount.ToString();
		UIManager.GetInstance().UpDateCrystalNum();
	}

	/// <summary>
	/// ルピー数の表示を更新
	/// </summary>
	public void UpdateRupyCount()
	{
		FreeCrystalNumberLabel.text = PlayerStaticData.UserRupyCount.ToString();
		UIManager.GetInstance().UpDateRupyNum();
	}

	public void OnRefleshMailCount()
	{
		// Lowers the count by one and redraws; the badge hides once the count reaches 0.
		mailCount--;
		SetUnreadGiftCount(mailCount);
	}

	public override void assetBundleEnd() {
		// Once asset bundles are done, rebuilds the menu the footer currently points at.
		ChangeMenu(UIManager.GetInstance()._Footer.CurrentIndex);
		base.assetBundleEnd();
	}

	private void MainPageUpdate() {
		if(UIManager.GetInstance().IsCurrentScene(UIManager.ViewScene.MyPage)) {
			blackObj.gameObject.SetActive(false);
		} else {
			blackObj.gameObject.SetActive(true);
		}
	}

	private void ChangeViewGo(UIManager.ViewScene scene ){
		UIManager.GetInstance().ChangeViewScene(scene);
	}

	/// <summary>
	/// Current onMove step; it is 3 or more once the detail build has started.
	/// </summary>
	public int getScene() {
		return scene;
	}

	/// <summary>
	/// Resting x of the name frame, recorded once in firstOpen. MoveNameFrame always returns to
	/// this value, unlike the relative shift in _MoveMenuCardPanel.
	/// </summary>
	private float NameFrameInitX = 0f;

	private void MoveNameFrame() {
		iTween.MoveTo(NameFrameRoot, iTween.Hash(
			"x", NameFrameInitX,
			"time", TWEEN_TIME_MOVE_NAME_FRAME,
			"delay", TWEEN_DELAY_MOVE_NAME_FRAME,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutExpo
		));
	}

	/// <summary>
	/// Between 0 and 3: the number of ids picked in onMove step 1.
	/// </summary>
	public int GetDetailCardCount() {
		return cards.Count;
	}

	void OnDisable()
	{
		// Hides the other panel and the footer menu, then schedules OnDisableNext to switch this
		// object active again 0.001s later.
		ShowAll(false);
		Invoke("OnDisableNext", 0.001f);
	}

	void OnDisableNext()
	{
		gameObject.SetActive(true);
	}

	void ShowAll(bool isShow)
	{
		// Shared by onOpen and OnDisable; the footer call is given this object along with the
		// flag.
		m_OtherObj.SetActive(isShow);
		UIManager.GetInstance()._Footer.ShowFooterMenu(isShow, this.gameObject);
	}

	public bool IsShowOther()
	{
		return m_OtherObj.activeSelf;
	}

	public static void SetEnableReloadCard()
	{
		CardUpdateFlag = true;
	}

	/// <summary>
	/// メニュー変更処理(マイページボタン、対戦、クエスト、収納庫、ショップ、設定)
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangeMenu( int index, bool isCutCardMotion = false )
	{
		//現在選択中のメニュー項目初期化
		initIconMenu(isCutCardMotion);
		//メニュー処理
		IconMoveMenu(index);
		//バトル中選択メニューのインデックス更新
		UIManager.GetInstance()._Footer.UpdateCurrentIndex(index);

		// During the guide, switching to menu 1 moves the tap effect from the footer to a point in
		// the quest card's parent space, rotated -38 degrees.
		if (m_isFirstGuid && index == 1) {
			if (m_firstGuidEffect != null) {
				m_firstGuidEffect.Stop();
				Transform parentTrans = ButtonList[(int)Constant.BattleType.Quest].buttons[0].transform.parent;
				Vector3 guidPos = parentTrans.TransformPoint(MyPageIconMove.CARD_POS_X_2[(int)Constant.BattleTypeDetail.Story],
				                                             MyPageIconMove.CARD_POS_X_2[(int)Constant.BattleTypeDetail.Practice],
				                                             0);
				m_firstGuidEffect.Play(guidPos, Quaternion.Euler(0, 0, -38));
			}
		}

		// Only menu 0 shows the left base and the status buttons' parent; every other menu turns
		// the magic circle on.
		bool isMyPage = (index == 0);
		MyPageUI.GetInstance().SetMagicCircle(!isMyPage);
		LeftBase.SetActive(isMyPage);
		MailButton.gameObject.transform.parent.gameObject.SetActive(isMyPage);

		// Any submenu's back button is hidden and the name frame returned, even when the same menu
		// is chosen again.
		BackButton.gameObject.SetActive(false);
		NameFrameRoot.SetActive(true);
		MoveNameFrame();

		// 一部のメニュー押下時に、ティップスを確認・表示する
		switch ((Constant.BattleType)index)
		{
			// 対戦画面
			case Constant.BattleType.Free:
				UIManager.GetInstance().CheckFirstTips(FirstTips.TipsType.Battle);
				// Entering the battle menu also refreshes the rank icon on the rank match card at
				// 256x256.
				PlayerStaticData.AttachUserRankTexture(
					_RankMatchCardMenuIcon,
					PlayerStaticData.RankTexSize._256_256
				);
				break;

			// 収納庫
			case Constant.BattleType.Card:
				UIManager.GetInstance().CheckFirstTips(FirstTips.TipsType.Card);
				break;
		}
	}

	/// <summary>
	/// 未受取ミッション報酬の数を設定する
	/// </summary>
	public void refreshMissionCount()
	{
		// The badge is hidden at 0. For example, 120 shows 99+ and 99 shows 99.
		int count = Data.MyPage.data.unreceived_mission_reward_count;
		MissionNumberLabel.gameObject.SetActive(count > 0);
		MissionNumberLabel.text = count.ToString();
		if (count > MISSION_MAX_COUNT)
		{
			MissionNumberLabel.text = MISSION_MAX_COUNT.ToString() + "+";
		}
		else
		{
			MissionNumberLabel.text = count.ToString();
		}
	}

	/// <summary>
	/// Same rule as the mission badge, using GIFT_MAX_COUNT: 0 hides the badge and 100 shows 99+.
	/// </summary>
	private void SetUnreadGiftCount(int count)
	{
		MailNumberLabel.gameObject.SetActive(count > 0);

		if (count > GIFT_MAX_COUNT)
		{
			MailNumberLabel.text = GIFT_MAX_COUNT.ToString() + "+";
		}
		else
		{
			MailNumberLabel.text = count.ToString();
		}
	}

	/// <summary>
	/// Shows one queued notification per run, after any fade or open dialog has ended. It finds the
	/// lowest set bit, clears it with XOR and handles that kind; for example, mask 3 gives bit 0
	/// and leaves 2.
	/// </summary>
	private IEnumerator showNextNotification()
	{
		while (UIManager.GetInstance().isFading() || UIManager.GetInstance().isOpenDialog())
		{
			yield return null;
		}

		if (this.NotificationMask == 0)
		{
			yield break;
		}

		int bitCount = 0;
		while ((this.NotificationMask & (1 << (bitCount))) == 0)
		{
			bitCount++;
		}
		this.NotificationMask ^= (1 << bitCount);

		DialogBase dia = null;
		bool isCheckNextNotification = true;
		switch ((Notification)bitCount)
		{
			case Notification.Info:
				// Info continues the chain from the web view's callback rather than from a dialog
				// close, and turns the dialog-close chaining off.
				VideoHostingUtil.CheckPublishingAndExecWebView(UIManager.WebViewType.INFO, () => {
					if( this.NotificationMask != 0 )
					{
						this.StartCoroutine( this.showNextNotification() );
					}
				});
				// 配信アラートから遷移した時のクリック処理が重複するのを防ぐために処理
				isCheckNextNotification = false;
				break;

			case Notification.PointSeasonChanged:
				dia = UIManager.GetInstance().CreateDialogClose(false);
				dia.SetTitleLabel("Point Season Changed tmp");
				dia.SetText("tmp", false);
				dia.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
				break;
		}

		// A dialog-based notification starts the next run when its dialog closes, but only if bits
		// remain.
		if( isCheckNextNotification && this.NotificationMask != 0 && dia != null)
		{
			dia.OnClose = () => {
				this.StartCoroutine( this.showNextNotification() );
			};
		}

	}
}
