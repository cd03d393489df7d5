/*
 * Drives the story and tutorial chapter-select screen: a scrolling chapter list, a pannable
 * background map with one icon per open chapter, and the hand-off into scenarios, deck selection
 * and quest battles. onOpen starts the Setup coroutine. Setup builds ChapterDataList from the
 * tutorial master, or from a quest-info request in story mode, then creates one list row and one
 * map icon per open chapter and loads textures. It then stages either the chapter-unlock sequence
 * or the opening zoom-in, and OnFadeInEnd starts whichever was staged. onMove does nothing until
 * IsSetupEnd and IsFadeInEnd are both set; after that it runs the unlock state machine or the zoom
 * state machine before normal list scrolling, map following and background dragging.
 * SelectChapterIndex addresses ChapterDataList, ChapterListObjList and MapIconList alike, and the
 * static SELECT_* and SKIN_ID_* fields carry the chosen quest to later scenes.
 */
#define USE_DBGSYS
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Wizard;
using Wizard.ToolboxScene;
using Wizard.Battle.Tutorial;

public class AreaSelectUI : UIBase
{
	/// <summary>
	/// Alpha rates per second for the animated clear label. At 1.0 the label goes from alpha 0 to
	/// about 1 over the 1 s shrink, and at -1.0 it fades from 0.6 toward 0 during the grow phase.
	/// </summary>
	private const float CLEARSPRITE_FADEIN_SPEED = 1.0f;
	private const float CLEARSPRITE_FADEOUT_SPEED = -1.0f;
	private const float CLEARSPRITE_SCALEDOWN_SCALE_SEC = 1.0f;
	private const iTween.EaseType CLEARSPRITE_SCALEDOWN_SCALE_EASETYPE = iTween.EaseType.easeInQuint;
	/// <summary>
	/// The clear label starts at 5x and shrinks to 1x over CLEARSPRITE_SCALEDOWN_SCALE_SEC, then
	/// grows back from 1x to 5x; the grow phase restarts at alpha 0.6 rather than continuing from
	/// the fade-in.
	/// </summary>
	private static readonly Vector3 CLEARSPRITE_SCALEDOWN_SCALE_FROM = new Vector3(5.0f, 5.0f, 1.0f);
	private static readonly Vector3 CLEARSPRITE_SCALEDOWN_SCALE_TO = new Vector3(1.0f, 1.0f, 1.0f);
	private const float CLEARSPRITE_SCALEUP_ALPHA_FROM = 0.6f;
	private static readonly Vector3 CLEARSPRITE_SCALEUP_SCALE_FROM = new Vector3(1.0f, 1.0f, 1.0f);
	private const float CLEARSPRITE_SCALEUP_SCALE_SEC = 1.0f;
	private const iTween.EaseType CLEARSPRITE_SCALEUP_SCALE_EASETYPE = iTween.EaseType.linear;
	private static readonly Vector3 CLEARSPRITE_SCALEUP_SCALE_TO = new Vector3(5.0f, 5.0f, 1.0f);
	/// <summary>
	/// In STATE_FOCUS_NEWCHAPTER the timer counts down from 1.0, and the new map icon appears once
	/// it drops below 0.55, about 0.45 s after the map starts panning.
	/// </summary>
	private const float NEWCHAPTER_FOCUS_SEC = 1.0f;
	private const float NEWCHAPTER_FOCUS_MAPICON_ENABLE_THRESHOLD = 0.55f;
	private const float MAPICON_EFFECTWAIT_SEC = 0.5f;
	private const float UNLOCKLABEL_MOVEIN_SEC = 0.5f;
	private const iTween.EaseType UNLOCKLABEL_MOVEIN_EASETYPE = iTween.EaseType.easeInCubic;
	/// <summary>
	/// The new-area label enters from x=1500 to x=0 in 0.5 s, holds for UNLOCKLABEL_MOVEWAIT_SEC (2
	/// s), then leaves toward x=-1500 in 0.5 s, so it crosses the screen from right to left.
	/// </summary>
	private static readonly Vector3 UNLOCKLABEL_POS_FRAMEOUT_RIGHT = new Vector3(1500.0f, 0.0f, 0.0f);
	private static readonly Vector3 UNLOCKLABEL_POS_FRAMEOUT_LEFT = new Vector3(-1500.0f, 0.0f, 0.0f);
	private const float UNLOCKLABEL_MOVEOUT_SEC = 0.5f;
	private const iTween.EaseType UNLOCKLABEL_MOVEOUT_EASETYPE = iTween.EaseType.easeOutCubic;
	private const float UNLOCKLABEL_MOVEWAIT_SEC = 2.0f;
	/// <summary>
	/// Initial capacity for ChapterDataList, ChapterListObjList and MapIconList; the lists grow
	/// past it if there are more chapters.
	/// </summary>
	public const int CHAPTERLIST_CAPACITY_DEFAULT = 8;
	/// <summary>
	/// Sorting order given to the top bar's UIPanel in onFirstStart.
	/// </summary>
	private const int SORTINGORDER_EFFECT_OVER = 1;
	public enum AreaSelectMode
	{
		Tutorial,
		Story
	};

	public enum LANDMARK_TYPE
	{
		TYPE_CATHEDRAL,
		TYPE_FOREST,
		TYPE_MAGICINSTITUTE,
		TYPE_MAUSOLEUM,
		TYPE_OLDCASTLE,
		TYPE_ROYALCASTLE,
		TYPE_TIMBER,
		TYPE_WESTERNHOUSE,
		TYPE_MAX,
		TYPE_NULL = -1
	};
	private static readonly float[] LANDMARK_OFFSET_Y = new float[8];
	/// <summary>
	/// Top-level state of the unlock sequence plus its two sub-states. StateChapterUnlock changes
	/// only through ChangeStateUnlockChapter, while the sub-states are assigned directly by the
	/// Enter and Update methods of the state that owns them.
	/// </summary>
	private AreaSelectUI.CHAPTERUNLOCK_STATE StateChapterUnlock = AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_NULL;
	private AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL SubStateMoveUnlockLabel = AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_NULL;
	private AreaSelectUI.SUBSTATE_ANIMCLEARLABEL SubStateAnimClearLabel = AreaSelectUI.SUBSTATE_ANIMCLEARLABEL.SUBSTATE_NULL;
	[SerializeField]
	private GameObject NewAreaObj;
	/// <summary>
	/// Countdown shared by every unlock state and sub-state. Each Enter or sub-state switch reloads
	/// it, and the matching Update subtracts Time.deltaTime and advances once the value goes
	/// negative.
	/// </summary>
	private float NewAreaTimer;
	/// <summary>
	/// Transform of the selected row's clear label. The clear-label state captures it so the
	/// animated copy can start at that position, and clears it on exit.
	/// </summary>
	private Transform ClearSprite;
	/// <summary>
	/// Makes the new icon, its effect and its sound fire once per focus state, even though the
	/// threshold check passes on every later frame.
	/// </summary>
	private bool IsNewMapIconOpened = false;
	/// <summary>
	/// Number of rows created by SetupChapterList, one per open chapter. The last open chapter's
	/// row index is nowAreaAllNum - 1.
	/// </summary>
	private int nowAreaAllNum = 0;
	/// <summary>
	/// While true, onMove runs only the unlock state machine and the list layout, bypassing the
	/// opening zoom, dragging and scroll-based selection.
	/// </summary>
	private bool IsPlayingUnlockChapter = false;

	//============================================ プレイヤーアイコン

	[SerializeField]
	private GameObject PlayerIcon;

	/// <summary>
	/// Y position the player icon is reset to in onOpen.
	/// </summary>
	private const float PLAYERICON_Y = -320.0f;

	//============================================ プレゼントボックス（クリア報酬）

	[SerializeField]
	private AreaSelInfo ClearPresentInfo;

	[SerializeField]
	private UITexture SelectCharaTexture;

	[SerializeField]
	private UITexture SelectNameTexture;

	//============================================ タマアイコン

	private const float TAMASPRITE_ROTATE_REVISION = 7.0f;

	private const float TAMAARROW_ANIM_SPEED = 1.0f;

	/// <summary>
	/// Indexed by (int)AREASELECT_MODE in SetupChapterList: Tutorial (0) binds rows to
	/// OnTouchChapterListTutorial and Story (1) to OnTouchChapterList, so the array order must
	/// follow the AreaSelectMode enum.
	/// </summary>
	private static readonly string[] CHAPTERLIST_TOUCH_CALLBACK = new string[]{
		"OnTouchChapterListTutorial",
		"OnTouchChapterList"
	};

	//============================================ チャプターリスト

	[SerializeField]
	private GameObject RightPartsRoot;

	/// <summary>
	/// X positions the class character texture slides to when the chapter list is shown (in) or
	/// hidden for map dragging (out).
	/// </summary>
	private const float CLASSTEXTURE_X_IN = 5.0f;

	private const float CLASSTEXTURE_X_OUT = 1024.0f;

	[SerializeField]
	private GameObject ChapterListRoot;

	/// <summary>
	/// X positions of ChapterListRoot; SetChapterSelectEnable tweens between them over
	/// CHAPTERLIST_SWITCH_SEC.
	/// </summary>
	private const float CHAPTERLIST_X_IN = -200.0f;

	private const float CHAPTERLIST_X_OUT = 300.0f;

	[SerializeField]
	private NguiObjs ChapterListObj;

	[SerializeField]
	private UIScrollView ChapterListScrollView;

	[SerializeField]
	private SpringPanel ChapterListSpringPanel;

	public static readonly string CUESHEETNAME_MAP = "se_st_map";

	/// <summary>
	/// One instantiated row per open chapter, in ChapterDataList order, with closed chapters
	/// skipped.
	/// </summary>
	private List<NguiObjs> ChapterListObjList;

	private const int CHAPTERLISTICON_MAX = 5;

	/// <summary>
	/// Vertical spacing between rows. SelectChapter scrolls to 400 - index*80 and onMove reads the
	/// index back as (450 - y)/80, so both formulas depend on this value.
	/// </summary>
	private const float CHAPTERLISTICON_OFFSET_Y = 80.0f;

	private const int CHAPTERLISTICON_MARGIN = 50;

	private const float CHAPTERLIST_SCALE_ACTIVE = 1.0f;

	private const float CHAPTERLIST_SCALE_NOTACTIVE = 0.75f;

	private const float CHAPTERLIST_ALPHA_ACTIVE = 1.0f;

	private const float CHAPTERLIST_ALPHA_NOTACTIVE = 0.85f;

	private const int CHAPTERLIST_DEPTH_ACTIVE = 4;

	private const int CHAPTERLIST_DEPTH_NOTACTIVE = 3;

	/// <summary>
	/// The centred row sits at x=190 on the arc, and rows farther than CHAPTERLIST_SCROLL_RADIUS
	/// from the centre are parked at 730 by UpdateChapterList.
	/// </summary>
	private const float CHAPTERLIST_X_IN_CIRCLE = 190.0f;

	private const float CHAPTERLIST_X_OUT_CIRCLE = 530.0f;

	/// <summary>
	/// Radius of the arc that UpdateChapterList uses to push rows to the right as they move away
	/// from the centre line.
	/// </summary>
	private const float CHAPTERLIST_SCROLL_RADIUS = 200.0f;

	private const int CHAPTERLISTCLEAR_DEPTH_ACTIVE = 25;

	private const int CHAPTERLISTCLEAR_DEPTH_NOTACTIVE = 24;

	/// <summary>
	/// Clip settings applied by LimitAreaScroll; the clip height grows with the row count.
	/// </summary>
	private static readonly Vector2 CHAPTERLIST_PANEL_CLIPOFFSET = new Vector2(0.0f, -420.0f);

	private static readonly Vector2 CHAPTERLIST_PANEL_CLIPPOS = new Vector2(0.0f, 0.0f);

	private static readonly Vector2 CHAPTERLIST_PANEL_CLIPSIZE = new Vector2(800.0f, 80.0f);

	public const float CHAPTERLIST_SWITCH_SEC = 0.5f;

	private const int CHAPTERLISTSPRITE_FRAME = 0;

	private const int CHAPTERLISTSPRITE_UNSELECT = 1;

	private const int CHAPTERLISTSPRITE_CLEAREDMASK = 2;

	private const int CHAPTERLISTBUTTON_FRAME = 0;

	private const int CHAPTERLISTLABEL_CHAPTERNAME = 0;

	private const int CHAPTERLISTLABEL_CLEAR = 1;

	private const int CHAPTERLISTOBJ_TAPEFFECT_LOCATOR = 0;

	[SerializeField]
	private UILabel ChapterClearAnimLabel;

	private static readonly Vector3 MAPICON_SCALE = Vector3.one;

	[SerializeField]
	private UISprite TamaSprite;

	[SerializeField]
	private UISprite TamaArrowUpSprite;

	[SerializeField]
	private UISprite TamaArrowDownSprite;

	[SerializeField]
	private UIButton TamaButton;

	/// <summary>
	/// Set when the tutorial effect data had to be loaded for the tap hint, so onClose knows to
	/// dispose the latest-made effects.
	/// </summary>
	private bool _isTutorialEffectLoadded = false;

	private const int CHAPTER_NUM_NULL = -1;

	//============================================ マップ（背景）マネージャ

	[SerializeField]
	private GameObject MapIconRoot;

	[SerializeField]
	private UISprite MapIconOriginal;

	/// <summary>
	/// One map icon per open chapter, in the same order as ChapterListObjList, so
	/// SelectChapterIndex addresses both lists.
	/// </summary>
	private List<UISprite> MapIconList;

	/// <summary>
	/// Game object of the running map-icon blink effect; UpdateMapIconEffectPos moves it onto the
	/// selected icon.
	/// </summary>
	private GameObject MapIconEffect;

	[SerializeField]
	private GameObject BGMapRoot;

	[SerializeField]
	private UITexture[] BGTexture;

	private const float BGTEXTURE_WIDTH = 1024.0f;

	private const float BGTEXTURE_HEIGHT = 1024.0f;

	private const int BGTEXTURE_NUM_X = 4;

	private const int BGTEXTURE_NUM_Y = 3;

	/// <summary>
	/// Map extents from the BGMapRoot origin at scale 1: 2048 to the left, 2560 to the right, and
	/// 1536 up and down. UpdateBGDrag scales these to stop the map edge from entering the screen.
	/// </summary>
	private const float BGTEXTURE_WIDTH_HALF_LEFT = 2048.0f;

	private const float BGTEXTURE_WIDTH_HALF_RIGHT = 2560.0f;

	private const float BGTEXTURE_HEIGHT_HALF_UP = 1536.0f;

	private const float BGTEXTURE_HEIGHT_HALF_BOTTOM = 1536.0f;

	private const float BGTEXTURE_DRAG_MARGIN = 5.0f;

	/// <summary>
	/// Each UpdateBGDrag call multiplies the drag delta by 0.875, so a 10-unit flick moves 8.75,
	/// then about 7.66, then 6.70, giving a decaying glide.
	/// </summary>
	private const float BGTEXTURE_DRAG_DECELERATION = 0.875f;

	private const float BGTEXTURE_DRAGARROW_ANIM_SPEED = 1.0f;

	/// <summary>
	/// OnDragBG ramps the drag delta from zero to full over 0.25 s of dragging; after 0.5 s with no
	/// drag event, onMove resets the ramp.
	/// </summary>
	private const float BGDRAG_SEC_MAXSPEED = 0.25f;

	private const float BGDRAG_SEC_RESETUPTOTIME_MAX = 0.5f;

	/// <summary>
	/// Original startSize and startSpeed of each BGEffect particle system, keyed by instance ID.
	/// They are captured once so ScaleParticle always scales from the unscaled values.
	/// </summary>
	private Dictionary<int, float> BGEffectDefaultStartSize = new Dictionary<int, float>();

	private Dictionary<int, float> BGEffectDefaultStartSpeed = new Dictionary<int, float>();

	public const int OBT_PLAYABLE_CHAPTER_ID_MAX = 6;

	/// <summary>
	/// Vertical offset added to the map target when centring a chapter icon; it is also the y of
	/// the first chapter row in SetupChapterList.
	/// </summary>
	public const float BG_POS_ZOOMIN_OFFSET_Y = -400f;

	/// <summary>
	/// Map scale and position for the overview shown before the opening zoom; BG_SCALE_ZOOMOUT.x
	/// also scales the background particles in that view.
	/// </summary>
	public static readonly Vector3 BG_SCALE_ZOOMOUT = new Vector3(0.28f,0.28f,1.0f);

	public static readonly Vector3 BG_POS_ZOOMOUT = new Vector3(-70.0f, -430.0f, 0.0f);

	/// <summary>
	/// Map scale while a chapter is focused; mapMoveTarget and the opening zoom multiply the icon
	/// position by it to centre the icon.
	/// </summary>
	public static readonly Vector3 BG_SCALE_ZOOMIN = new Vector3(0.6f,0.6f, 1.0f);

	[SerializeField]
	private iTween.EaseType BG_ZOOMIN_EASETYPE = iTween.EaseType.easeInOutCubic;

	private const float CHAPTERLISTROOT_X_OUT = 600.0f;

	private const float CHAPTERLISTROOT_X_IN = -25.0f;

	[SerializeField]
	private ParticleSystem BGEffect;

	/// <summary>
	/// Guards SaveBGEffectDefault so the particle defaults are recorded only on this instance's
	/// first start.
	/// </summary>
	private bool BGEffectDefaultSaved;

	[SerializeField]
	private GameObject BGDragCollision;

	[SerializeField]
	private UISprite[] BGDragArrow = new UISprite[4] {
		null,
		null,
		null,
		null
	};

	/// <summary>
	/// カメラ減算係数算出に必要です。
	/// </summary>
	private Camera CameraUI = null;

	/// <summary>
	/// Asset paths registered in LoadAndSetupResourcesAsync and released as one group in onClose.
	/// </summary>
	private List<string> m_ClassCharPathList = new List<string>();

	#region ScenarioSummary

	private Wizard.ScenarioSummary m_ScenarioSummary = null;

	/// <summary>
	/// True while the scenario summary dialog is open; the deferred tap-hint callback checks it so
	/// the hint does not start under the dialog.
	/// </summary>
	private bool _isScenarioSummaryOpen = false;

	#endregion ScenarioSummary

	/// <summary>
	/// Setup clears this before starting LoadAndSetupResourcesAsync, the loader sets it once
	/// textures are assigned, and Setup waits on it.
	/// </summary>
	private bool IsLoadEnd = true;

	private Cute.NetworkManager NetworkManager = null;

	private enum BGDRAGARROW_TYPE
	{
		TYPE_LEFT,
		TYPE_RIGHT,
		TYPE_TOP,
		TYPE_BOTTOM,
		TYPE_MAX
	};

	/// <summary>
	/// Index of the highlighted chapter, shared by ChapterDataList, ChapterListObjList and
	/// MapIconList.
	/// </summary>
	private int SelectChapterIndex = 0;

	private bool IsChapterSelectEnable = true;

	private bool IsChapterScrollUpEnable = true;

	private bool IsChapterScrollDownEnable = true;

	/// <summary>
	/// Current blink alpha for the Tama arrows, driven between 0 and 1 by UpdateTamaArrow;
	/// IsTamaArrowAlphaDown holds the direction.
	/// </summary>
	private float TamaArrowAlpha = 1.0f;

	private bool IsTamaArrowAlphaDown = true;

	/// <summary>
	/// Per-frame map movement produced by OnDragBG and decayed by UpdateBGDrag.
	/// </summary>
	private Vector2 BGDragDelta = Vector2.zero;

	private bool IsBGDragEnable;

	/// <summary>
	/// Seconds of continuous dragging, capped at BGDRAG_SEC_MAXSPEED, and the countdown after which
	/// that ramp resets.
	/// </summary>
	private float BGDragSec;

	private float BGDragSecResetUpToTime;

	/// <summary>
	/// Set by OnRequestFinished1 when the quest-info request succeeds; Setup polls it.
	/// </summary>
	private bool IsConnectQuestMasterEnd = false;

	/// <summary>
	/// Gates onMove together with IsSetupEnd; set at the end of OnFadeInEnd.
	/// </summary>
	private bool IsFadeInEnd = false;

	private bool IsSetupEnd = false;

	private GameObject TopBar;

	[SerializeField]
	private UILabel LabelNewArea;

	//============================================

	public class ChapterData
	{
		public int ChapterID;
		public string ChapterNames;
		public Vector2 MapIconPos;
		public LANDMARK_TYPE LandmarkActive;
		public bool IsUseLandmarkOffset;
		public int ChapterBGID;
		public int Battle3DFieldID;
		/// <summary>
		/// IsOpen decides whether a chapter gets a list row and a map icon. IsClear drives the
		/// clear label, the cleared mask and which map-icon effect plays.
		/// </summary>
		public bool IsOpen;
		public bool IsClear;
		public QuestMaster.QuestReward[] Reward;
		public bool IsUnderMaintenance;
	};

	/// <summary>
	/// Per-mode feature switches, all reassigned in onFirstStart from AREASELECT_MODE and read
	/// later by onOpen, Setup and onMove.
	/// </summary>
	private bool IsUseChapterListScroll = true;
	private bool IsUseChapterListClearedMask = true;
	private bool IsUseChapterListTapEffect = false;
	private bool IsUseClearPresentInfo = true;
	private bool IsUseChapterListSwitch = false;
	private bool IsUseTopBar = false;

	public override void onFirstStart()
	{
		// Tutorial mode shows the cleared mask and the tap hint but has no list scrolling, present
		// info, list switch or top bar; story mode enables the opposite set.
		if (AreaSelectUI.AreaSelectMode.Tutorial == AREASELECT_MODE)
		{
			IsUseChapterListScroll = false;
			IsUseChapterListClearedMask = true;
			IsUseChapterListTapEffect = true;
			IsUseClearPresentInfo = false;
			IsUseChapterListSwitch = false;
			IsUseTopBar = false;
		}
		else
		{
			IsUseChapterListScroll = true;
			IsUseChapterListClearedMask = false;
			IsUseChapterListTapEffect = false;
			IsUseClearPresentInfo = true;
			IsUseChapterListSwitch = true;
			IsUseTopBar = true;
		}

		UIManager.GetInstance().createInSceneLoading(false, false, true);

		// Exposed through the static GetInstance so other code can reach the live screen.
		AreaSelectUIInstance = this;

		InitUnlockChapter();

		Wizard.SystemText SYSTEM_TEXT = Wizard.Data.SystemText;

		LabelNewArea.text = SYSTEM_TEXT.Get("Story_0015");
		ChapterClearAnimLabel.text = SYSTEM_TEXT.Get("Common_0138");

		// トップバーの作成
		if (IsUseTopBar)
		{
			TopBar = UIManager.GetInstance().creatTopBar(
				base.gameObject,
				SYSTEM_TEXT.Get("Story_0002"), 
				UIManager.ViewScene.ClassSelectionPage, false, null);
			UIPanel TopBarUIpanel = TopBar.GetComponent<UIPanel>();
			if (null != TopBarUIpanel)
			{
				TopBarUIpanel.sortingOrder = SORTINGORDER_EFFECT_OVER;	//一番上にする
			}
		}

		ClearPresentInfo.gameObject.SetActive(IsUseClearPresentInfo);

		// The Tama button toggles between the chapter list and map dragging only in story mode; in
		// tutorial mode its click list is left as it is.
		if (IsUseChapterListSwitch)
		{
			TamaButton.onClick.Clear();
			TamaButton.onClick.Add(new EventDelegate(this.OnSwitchChapterSelect));
		}

		// Drag events on the collision object feed OnDragBG. The collider starts inactive, so the
		// map cannot be dragged until chapter selection is switched off.
		UIEventListener BGDragCollisionListener = BGDragCollision.GetComponent<UIEventListener>();
		if (null != BGDragCollisionListener)
		{
			BGDragCollisionListener.onDrag = new UIEventListener.VectorDelegate(this.OnDragBG);
		}
		SetDragBGEnable(false);

		// When no object named CameraUI exists, UpdateBGDrag keeps an unscaled screen half-height
		// of 320.
		GameObject CameraUIObject = GameObject.Find("CameraUI");
		if (null != CameraUIObject)
		{
			// 食い違ったら面倒なのでUI用のコンポーネントから取得します
			CameraUI = CameraUIObject.GetComponent<Camera>();
		}

		// Saving only once keeps the dictionaries holding the unscaled particle values, even after
		// ScaleParticle has changed the live systems.
		if (false == BGEffectDefaultSaved)
		{
			SaveBGEffectDefault();
			BGEffectDefaultSaved = true;
		}

		base.onFirstStart();
	}

	//============================================ 背景ドラッグ

	private void OnDragBG(GameObject obj, Vector2 delta)
	{
		// Each drag event restarts the 0.5 s idle countdown and extends the ramp, then stores the
		// delta scaled by the ramp. At 60 fps the first event passes about 1/15 of the finger
		// movement (0.0167 / 0.25), and full movement is reached after about 0.25 s of dragging.
		BGDragSecResetUpToTime = BGDRAG_SEC_RESETUPTOTIME_MAX;
		BGDragSec += Time.deltaTime;
		BGDragSec = Mathf.Min(BGDragSec, BGDRAG_SEC_MAXSPEED);
		float rate = Mathf.Clamp(BGDragSec / BGDRAG_SEC_MAXSPEED, 0.0f, 1.0f);
		BGDragDelta = Vector2.Lerp(Vector2.zero, delta, rate);
	}

	/// <summary>
	/// Applies the stored delta with decay, then clamps the map so its scaled edges stay at least 5
	/// units past the screen edge. The half-screen is 640 by 320, with the height scaled by the UI
	/// camera's orthographic size.
	/// </summary>
	private void UpdateBGDrag()
	{
		// Only a delta of exactly zero, as SetDragBGEnable leaves it, skips the update.
		if ((0.0f == BGDragDelta.x) && (0.0f == BGDragDelta.y))
		{
			return;
		}

		BGDragDelta.x *= BGTEXTURE_DRAG_DECELERATION;
		BGDragDelta.y *= BGTEXTURE_DRAG_DECELERATION;

		Vector3 mapScale = BGMapRoot.transform.localScale;
		Vector3 mapPos = BGMapRoot.transform.localPosition;
		mapPos.x += BGDragDelta.x;
		mapPos.y += BGDragDelta.y;

		float screenHalfWidth = 640.0f;
		float screenHalfHeight = 320.0f;
		if (null != CameraUI)
		{
			screenHalfHeight *= CameraUI.orthographicSize;
		}

		// The clamp is computed in the parent's space, so the parent's offset is subtracted from
		// every bound.
		Vector3 parentPos = (null != BGMapRoot.transform.parent) ? BGMapRoot.transform.parent.localPosition : Vector3.zero;

		float halfLeft = BGTEXTURE_WIDTH_HALF_LEFT * mapScale.x;
		float halfRight = BGTEXTURE_WIDTH_HALF_RIGHT * mapScale.x;
		float halfUp = BGTEXTURE_HEIGHT_HALF_UP * mapScale.y;
		float halfBottom = BGTEXTURE_HEIGHT_HALF_BOTTOM * mapScale.y;

		// Example at scale 0.6, parent at the origin, orthographic size 1: minX = -1536 + 640 + 5
		// = -891, maxX = 1228.8 - 640 - 5 = 583.8, and y stays within ±596.6 (921.6 - 320 - 5).
		float minX = -halfRight + screenHalfWidth + BGTEXTURE_DRAG_MARGIN - parentPos.x;
		float maxX = halfLeft - screenHalfWidth - BGTEXTURE_DRAG_MARGIN - parentPos.x;
		float minY = -halfUp + screenHalfHeight + BGTEXTURE_DRAG_MARGIN - parentPos.y;
		float maxY = halfBottom - screenHalfHeight - BGTEXTURE_DRAG_MARGIN - parentPos.y;

		mapPos.x = Mathf.Clamp(mapPos.x, minX, maxX);
		mapPos.y = Mathf.Clamp(mapPos.y, minY, maxY);
		BGMapRoot.transform.localPosition = mapPos;
	}

	/// <summary>
	/// Also clears any leftover delta, so the map does not keep gliding after dragging is switched
	/// on or off.
	/// </summary>
	private void SetDragBGEnable(bool enable)
	{
		IsBGDragEnable = enable;
		BGDragCollision.SetActive(enable);
		BGDragDelta = Vector2.zero;
	}

	protected override void onClose()
	{
		// Clears texture, atlas and background references ahead of RemoveAssetGroup further down.
		SelectCharaTexture.material = null;
		SelectNameTexture.mainTexture = null;

		if (null != ChapterListObjList)
		{
			for (int i = 0; i < ChapterListObjList.Count; i++)
			{
				ChapterListObjList[i].sprites[CHAPTERLISTSPRITE_FRAME].atlas = null;
				ChapterListObjList[i].sprites[CHAPTERLISTSPRITE_FRAME].spriteName = string.Empty;
			}
		}

		for (int i = 0; i < BGTexture.Length; i++)
		{
			BGTexture[i].mainTexture = null;
		}

		// Stops the player-icon, map-icon and tutorial tap effects that this screen starts.
		SetPlayerIconVisible(false);
		MapIconEffect = null;
		StopMapIconEffect();
		StopEffectTap();

		// The common tutorial effects are disposed only when StartEffectTap had to load them.
		if (_isTutorialEffectLoadded)
		{
			GameMgr.GetIns().GetEffectMgrIns().DisposeLatestMadeEffects();
			_isTutorialEffectLoadded = false;
		}

		Cute.Toolbox.ResourcesManager.RemoveAssetGroup(m_ClassCharPathList);
		GameMgr.GetIns().GetSoundMgrIns().UnloadSe(CUESHEETNAME_MAP);

		if (null != m_ScenarioSummary)
		{
			m_ScenarioSummary.Dispose();
		}

		ClearPresentInfo.ReleaseClearPresent();
		// Returns the background particles to the zoomed-out size, matching what onOpen sets on
		// the next open.
		ScaleParticle(BGEffect.gameObject, BG_SCALE_ZOOMOUT.x);

		base.onClose();
	}

	/// <summary>
	/// Hides the new-area label and sets the unlock state to STATE_NULL directly, without running
	/// any Exit handler.
	/// </summary>
	private void InitUnlockChapter(){
		NewAreaObj.SetActive(false);
		NewAreaTimer = 0.0f;
		StateChapterUnlock = AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_NULL;
	}

	/// <summary>
	/// Runs the Update of the current unlock state; STATE_NULL does nothing.
	/// </summary>
	private void UpdateUnlockChapter(){
		switch (StateChapterUnlock) { 
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_ANIM_CLEARLABEL: StateUnlockChapter_AnimClearLabel_Update ();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_FOCUS_NEWCHAPTER: StateUnlockChapter_FocusNewChapter_Update();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_DISP_MAPICON: StateUnlockChapter_DispMapIcon_Update();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_MOVE_UNLOCKLABEL: StateUnlockChapter_AnimUnlockLabel_Update();
			break;
		}
	}

	/// <summary>
	/// An unlock is due when NOW_CHAPTER_NUM, the open-chapter count recorded in
	/// OnEndScenarioSummary, is smaller than the count just built. For example, leaving with 3 open
	/// chapters and returning with 4 gives true. The -1 sentinel restored by OnFadeInEnd gives
	/// false.
	/// </summary>
	private bool CheckUnlockChapter(){
		if (CHAPTER_NUM_NULL == NOW_CHAPTER_NUM) {
			return false;
		}

		int oldChapterCount = NOW_CHAPTER_NUM;
		int newChapterCount = nowAreaAllNum;
		return newChapterCount > oldChapterCount;
	}

	/// <summary>
	/// Stages the screen for the unlock sequence without tweens: it selects the previously last
	/// chapter with the list scrolled to it, places the list and character texture in view, and
	/// zooms and centres the map at once.
	/// </summary>
	private void SetupUnlockChapter(){
		// With NOW_CHAPTER_NUM 3 this selects index 2, the chapter whose clearing opened the new
		// one; its map-icon blink is not started.
		SelectChapter (NOW_CHAPTER_NUM - 1, false, true, false);

		Vector3 localPos = ChapterListRoot.transform.localPosition;
		localPos.x = CHAPTERLIST_X_IN;
		ChapterListRoot.transform.localPosition = localPos;

		// false snaps row scales to their targets instead of easing them.
		UpdateChapterList ( false );

		localPos = SelectCharaTexture.transform.localPosition;
		localPos.x = CLASSTEXTURE_X_IN;
		SelectCharaTexture.transform.localPosition = localPos;

		ClearPresentInfo.AreaSelectMoveOn(true);

		BGMapRoot.transform.localScale = BG_SCALE_ZOOMIN;
		mapMoveTarget ( 0.0f );

		SetPlayerIconVisible ( false );

		// The selected row's clear label is hidden so the clear-label state can animate a copy of
		// it and reveal the real one mid-animation.
		ChapterListObjList[SelectChapterIndex].labels[CHAPTERLISTLABEL_CLEAR].gameObject.SetActive ( false );

		// The newly opened chapter's icon, the last one in the list, stays hidden until
		// STATE_FOCUS_NEWCHAPTER reveals it.
		int mapIconIndex = nowAreaAllNum - 1;
		if (mapIconIndex >= 0 && mapIconIndex < MapIconList.Count)
		{
			MapIconList [mapIconIndex].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Blocks touch for the whole sequence, which OnUnlockChapterEnd releases, and sizes the
	/// particles for the already zoomed-in map.
	/// </summary>
	private void StartUnlockChapter(){
		UIManager.GetInstance ().OpenNotTouch ();

		ChangeStateUnlockChapter (AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_ANIM_CLEARLABEL);
		ScaleParticle (BGEffect.gameObject, BGMapRoot.transform.localScale.x);

		IsPlayingUnlockChapter = true;
	}

	/// <summary>
	/// Called from the Exit of the last unlock state; clearing IsPlayingUnlockChapter returns
	/// onMove to normal handling.
	/// </summary>
	private void OnUnlockChapterEnd(){
		SetPlayerIconVisible ( true );

		NewAreaObj.SetActive (false);

		UIManager.GetInstance ().offNotTouch ();

		IsPlayingUnlockChapter = false;
	}

	/// <summary>
	/// Runs the old state's Exit, then the new state's Enter, and only then stores the new state,
	/// so Exit handlers still see the old value. Asking for the current state does nothing.
	/// </summary>
	private void ChangeStateUnlockChapter(AreaSelectUI.CHAPTERUNLOCK_STATE newstate){
		if (StateChapterUnlock == newstate) {
			return;
		}
		switch (StateChapterUnlock) { 
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_ANIM_CLEARLABEL: StateUnlockChapter_AnimClearLabel_Exit ();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_FOCUS_NEWCHAPTER: StateUnlockChapter_FocusNewChapter_Exit();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_DISP_MAPICON: StateUnlockChapter_DispMapIcon_Exit();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_MOVE_UNLOCKLABEL: StateUnlockChapter_AnimUnlockLabel_Exit();
			break;
		}
		switch (newstate) { 
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_ANIM_CLEARLABEL: StateUnlockChapter_AnimClearLabel_Enter ();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_FOCUS_NEWCHAPTER: StateUnlockChapter_FocusNewChapter_Enter();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_DISP_MAPICON: StateUnlockChapter_DispMapIcon_Enter();
			break;
		case AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_MOVE_UNLOCKLABEL: StateUnlockChapter_AnimUnlockLabel_Enter();
			break;
		}
		StateChapterUnlock = newstate;
	}

	///===========================================================================

	private void StateUnlockChapter_AnimClearLabel_Update(){
		// Two phases share NewAreaTimer. First the copy shrinks and fades in for 1 s. Then the
		// real clear label is shown while the copy grows to 5x, fading from 0.6, for another 1 s
		// before the focus state starts.
		switch (SubStateAnimClearLabel) { 
		case AreaSelectUI.SUBSTATE_ANIMCLEARLABEL.SUBSTATE_SCALEDOWN_FRONT:
			ChapterClearAnimLabel.alpha += CLEARSPRITE_FADEIN_SPEED * Time.deltaTime;
			NewAreaTimer -= Time.deltaTime;
			if (NewAreaTimer < 0.0f) {
				ClearSprite.gameObject.SetActive (true);
				// From here the sub-state is switched by assignment, so no Enter code runs; the
				// timer, alpha and scale are reset by hand.
				SubStateAnimClearLabel = AreaSelectUI.SUBSTATE_ANIMCLEARLABEL.SUBSTATE_SCALEUP_BACK;
				NewAreaTimer = CLEARSPRITE_SCALEUP_SCALE_SEC;
				ChapterClearAnimLabel.alpha = CLEARSPRITE_SCALEUP_ALPHA_FROM;
				ChapterClearAnimLabel.transform.localScale = CLEARSPRITE_SCALEDOWN_SCALE_TO;
				iTween.ScaleTo (ChapterClearAnimLabel.gameObject, iTween.Hash (
					"islocal",	true,
					"scale",	CLEARSPRITE_SCALEUP_SCALE_TO,
					"time",		CLEARSPRITE_SCALEUP_SCALE_SEC,
					"easetype",	CLEARSPRITE_SCALEUP_SCALE_EASETYPE
				));
			}
			break;
		case AreaSelectUI.SUBSTATE_ANIMCLEARLABEL.SUBSTATE_SCALEUP_BACK:
			ChapterClearAnimLabel.alpha += CLEARSPRITE_FADEOUT_SPEED * Time.deltaTime;
			NewAreaTimer -= Time.deltaTime;
			if (NewAreaTimer < 0.0f) {
				ChangeStateUnlockChapter (AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_FOCUS_NEWCHAPTER);
			}
			break;
		}
	}

	/// <summary>
	/// Puts ChapterClearAnimLabel at the world position of the selected row's clear label, starting
	/// at 5x and alpha 0, then starts the 1 s shrink tween and the clear sound.
	/// </summary>
	private void StateUnlockChapter_AnimClearLabel_Enter(){
		ClearSprite = null;
		if (SelectChapterIndex >= 0 && SelectChapterIndex < ChapterListObjList.Count)
		{
			ClearSprite = ChapterListObjList [SelectChapterIndex].labels [CHAPTERLISTLABEL_CLEAR].transform;
		}

		ClearSprite.gameObject.SetActive (false);

		ChapterClearAnimLabel.gameObject.SetActive (true);
		ChapterClearAnimLabel.transform.position = ClearSprite.position;
		ChapterClearAnimLabel.transform.localScale = CLEARSPRITE_SCALEDOWN_SCALE_FROM;
		ChapterClearAnimLabel.alpha = 0.0f;
		iTween.ScaleTo (ChapterClearAnimLabel.gameObject, iTween.Hash (
			"islocal",	true,
			"scale",	CLEARSPRITE_SCALEDOWN_SCALE_TO,
			"time",		CLEARSPRITE_SCALEDOWN_SCALE_SEC,
			"easetype",	CLEARSPRITE_SCALEDOWN_SCALE_EASETYPE
		));

		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MAP_CLEAR);

		NewAreaTimer = CLEARSPRITE_SCALEDOWN_SCALE_SEC;
		SubStateAnimClearLabel = AreaSelectUI.SUBSTATE_ANIMCLEARLABEL.SUBSTATE_SCALEDOWN_FRONT;
	}

	/// <summary>
	/// Hides the animated copy; the real label was made visible during the grow phase.
	/// </summary>
	private void StateUnlockChapter_AnimClearLabel_Exit(){
		ClearSprite = null;

		ChapterClearAnimLabel.gameObject.SetActive (false);
	}

	///===========================================================================

	private void StateUnlockChapter_FocusNewChapter_Update(){
		// Called every frame with the full 1 s duration, so iTween.MoveUpdate keeps easing the map
		// toward the newly selected icon.
		mapMoveTarget ( NEWCHAPTER_FOCUS_SEC );

		if (!IsNewMapIconOpened) {
			// The timer counts down from 1.0, so after about 0.45 s this shows the icon, plays the
			// chapter effect at its world position and plays the release sound.
			if (NewAreaTimer < NEWCHAPTER_FOCUS_MAPICON_ENABLE_THRESHOLD) {
				MapIconList[SelectChapterIndex].gameObject.SetActive ( true );

				Vector3 MapIconPos = MapIconList[SelectChapterIndex].gameObject.transform.position;
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_MAP_CHAPTER_1, MapIconPos.x, MapIconPos.y);
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MAP_NEW_AREA_RELEASE);

				IsNewMapIconOpened = true;
			}
		}

		NewAreaTimer -= Time.deltaTime;
		if(NewAreaTimer < 0.0f){
			ChangeStateUnlockChapter (AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_DISP_MAPICON);
		}
	}

	/// <summary>
	/// Selects the last open chapter, which is the new one, and scrolls the list to it without
	/// starting the blink effect.
	/// </summary>
	private void StateUnlockChapter_FocusNewChapter_Enter(){
		//今回解放分の章へスクロールする
		SelectChapter(nowAreaAllNum - 1, false, true, false);
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MAP_CAMERA_MOVE);

		NewAreaTimer = NEWCHAPTER_FOCUS_SEC;
		IsNewMapIconOpened = false;
	}

	private void StateUnlockChapter_FocusNewChapter_Exit(){
	}

	///===========================================================================

	private void StateUnlockChapter_DispMapIcon_Update(){
		// Waits MAPICON_EFFECTWAIT_SEC (0.5 s), then starts the not-cleared blink on the selected
		// icon, since a new chapter is not cleared yet.
		NewAreaTimer -= Time.deltaTime;
		if(NewAreaTimer < 0.0f){
			MapIconEffect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_MAP_MAPICON_NOTCLEARED).GetGameObjIns();
			UpdateMapIconEffectPos ();
			ChangeStateUnlockChapter (AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_MOVE_UNLOCKLABEL);
		}
	}

	private void StateUnlockChapter_DispMapIcon_Enter(){
		NewAreaTimer = MAPICON_EFFECTWAIT_SEC;
	}

	private void StateUnlockChapter_DispMapIcon_Exit(){
	}

	///===========================================================================

	private void StateUnlockChapter_AnimUnlockLabel_Update(){
		// Move-in (0.5 s), then wait (2 s), then move-out (0.5 s). Enter starts the move-in tween;
		// the move-out tween starts here when the wait ends.
		switch (SubStateMoveUnlockLabel) { 
		case AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_MOVEIN:
		{
			NewAreaTimer -= Time.deltaTime;
			if (NewAreaTimer < 0.0f) {
				SubStateMoveUnlockLabel = AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_WAIT;
				NewAreaTimer = UNLOCKLABEL_MOVEWAIT_SEC;
			}
		}
		break;
		case AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_WAIT:
		{
			NewAreaTimer -= Time.deltaTime;
			if (NewAreaTimer < 0.0f) {
				SubStateMoveUnlockLabel = AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_MOVEOUT;
				NewAreaTimer = UNLOCKLABEL_MOVEOUT_SEC;

				// Stops any move-in tween still on the label before the move-out starts.
				iTween.Stop (NewAreaObj);
				iTween.MoveTo (NewAreaObj, iTween.Hash (
					"islocal",	true,
					"x",		UNLOCKLABEL_POS_FRAMEOUT_LEFT.x,
					"time",		UNLOCKLABEL_MOVEOUT_SEC,
					"easetype",	UNLOCKLABEL_MOVEOUT_EASETYPE
				));

				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MAP_CUTIN_TEXT);
			}
		}
		break;
		case AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_MOVEOUT:
		{
			NewAreaTimer -= Time.deltaTime;
			if (NewAreaTimer < 0.0f) {
				// Switching to STATE_NULL runs this state's Exit, which ends the whole sequence.
				ChangeStateUnlockChapter (AreaSelectUI.CHAPTERUNLOCK_STATE.STATE_NULL);
			}
		}
		break;
		}
	}

	/// <summary>
	/// Places the label off screen at x=1500 and tweens it to x=0.
	/// </summary>
	private void StateUnlockChapter_AnimUnlockLabel_Enter(){
		NewAreaObj.SetActive (true);
		NewAreaObj.transform.localPosition = UNLOCKLABEL_POS_FRAMEOUT_RIGHT;
		iTween.MoveTo (NewAreaObj, iTween.Hash (
			"islocal",	true,
			"x",		0.0f,
			"time",		UNLOCKLABEL_MOVEIN_SEC,
			"easetype",	UNLOCKLABEL_MOVEIN_EASETYPE
		));

		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MAP_CUTIN_TEXT);

		NewAreaTimer = UNLOCKLABEL_MOVEIN_SEC;
		SubStateMoveUnlockLabel = AreaSelectUI.SUBSTATE_MOVEUNLOCKLABEL.SUBSTATE_MOVEIN;
	}

	private void StateUnlockChapter_AnimUnlockLabel_Exit(){
		OnUnlockChapterEnd ();
	}

	///===========================================================================

	public static void ResetQuestParameters()
	{
		// The enemy clan returns to 9 and the AI level to 1, matching their initial values; the
		// quest and chapter IDs become 0.
		AreaSelectUI.SELECT_QUEST_ID = 0;
		AreaSelectUI.SELECT_CHAPTER = 0;
		AreaSelectUI.SELECT_QUEST_DECK_ID = 0;
		AreaSelectUI.SELECT_QUEST_CLASS_ID = 0;
		AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID = 0;
		AreaSelectUI.SELECT_QUEST_ENEMY_CLAN_ID = 9;
		AreaSelectUI.SELECT_QUEST_ENEMY_AI_LEVEL = 1;
	}

	/// <summary>
	/// Keeps an existing NetworkManager; otherwise takes the toolbox one.
	/// </summary>
	private void SetNetworkManager()
	{
		if (this.NetworkManager == null)
		{
			this.NetworkManager = Cute.Toolbox.NetworkManager;
		}
	}

	/// <summary>
	/// Open-chapter count recorded when leaving for a scenario; CHAPTER_NUM_NULL (-1) means no
	/// unlock check is pending.
	/// </summary>
	public static int NOW_CHAPTER_NUM = AreaSelectUI.CHAPTER_NUM_NULL;

	/// <summary>
	/// Chapter number for the next quest, 1-based: returnDeckSelect stores SelectChapterIndex + 1,
	/// and chapter 1 leads to the Prologue scene rather than Scenario.
	/// </summary>
	public static int SELECT_CHAPTER = 1;

	public static int SELECT_QUEST_ENEMY_CLASS_ID = 0;

	public static int SELECT_QUEST_ENEMY_CLAN_ID = 9;

	public static int SELECT_QUEST_ENEMY_AI_LEVEL = 1;

	public static int SELECT_QUEST_ID = 1;

	public static int SELECT_QUEST_DECK_ID = 0;

	public static int SELECT_QUEST_CLASS_ID = 0;

	/// <summary>
	/// returnDeckSelect and tutorial step 1 set this to 1; tutorial step 11 sets it to 2.
	/// </summary>
	public static int SELECT_QUEST_BEFORE_AFTER_INT = 1;
	// Values of SELECT_QUEST_BEFORE_AFTER_INT as ScenarioUI reads them (1 before, 2 after the quest's battle)
	public enum SELECT_QUEST_BEFORE_AFTER { BEFORE = 1, AFTER = 2 }

	/// <summary>
	/// The quest's skin override, and the player's skin saved before the override is applied; see
	/// CheckAndOverrideSkinID and CheckAndReturnSkinID.
	/// </summary>
	public static int SKIN_ID_OVERRIDE = 0;

	public static int SKIN_ID_RESERVE = 0;

	/// <summary>
	/// Static so it can be set before this screen opens; onFirstStart, onOpen and Setup branch on
	/// it.
	/// </summary>
	public static AreaSelectMode AREASELECT_MODE = AreaSelectMode.Story;

	public static bool _reqOBTstoryClearDialog = false;

	public static AreaSelectUI GetInstance()
	{
		return AreaSelectUIInstance;
	}

	public static AreaSelectUI AreaSelectUIInstance;

	/// <summary>
	/// Clip height = 80 + count * 80 * 2; with 5 rows that is 880.
	/// </summary>
	private void LimitAreaScroll()
	{
		int Num = ChapterListObjList.Count;
		UIPanel ChapterListPanel = ChapterListScrollView.transform.GetComponent<UIPanel>();
		ChapterListPanel.clipOffset = CHAPTERLIST_PANEL_CLIPOFFSET;
		ChapterListPanel.baseClipRegion = new Vector4(CHAPTERLIST_PANEL_CLIPPOS.x, CHAPTERLIST_PANEL_CLIPPOS.y, CHAPTERLIST_PANEL_CLIPSIZE.x, CHAPTERLIST_PANEL_CLIPSIZE.y + Num * CHAPTERLISTICON_OFFSET_Y * 2);
	}

	/// <summary>
	/// Every chapter, open or not, in source order; rows and icons exist only for the open ones.
	/// </summary>
	public System.Collections.Generic.List<ChapterData> ChapterDataList;
	/// <summary>
	/// Last scroll-view y seen by UpdateChapterList, so the Tama tilt is recalculated only when the
	/// list has moved.
	/// </summary>
	private float ChapterListScrollYPrev;
// タップエフェクトロケーターオブジェクト
	private GameObject ChapterListTapEffectLocator;
// タップエフェクト
	private Effect ChapterListTapEffect;

	/// <summary>
	/// Toggles between list mode and map-drag mode. The player icon and blink effect show only with
	/// the list, and background dragging is on only without it.
	/// </summary>
	private void OnSwitchChapterSelect()
	{
		SetChapterSelectEnable(!IsChapterSelectEnable, true);

		SetPlayerIconVisible(IsChapterSelectEnable);

		SetDragBGEnable(!IsChapterSelectEnable);

		// マップアイコン点滅エフェクト
		if (IsChapterSelectEnable)
		{
			StartMapIconEffect();
		}
		else
		{
			StopMapIconEffect();
		}
	}

	/// <summary>
	/// Picks the cleared or not-cleared blink effect from the selected chapter and keeps its game
	/// object so it can follow the icon.
	/// </summary>
	private void StartMapIconEffect()
	{
		Effect effect = null;

		if (ChapterDataList[SelectChapterIndex].IsClear)
		{
			effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_MAP_MAPICON_CLEARED);
		}
		else
		{
			effect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_MAP_MAPICON_NOTCLEARED);
		}
		MapIconEffect = effect.GetGameObjIns();
		UpdateMapIconEffectPos();
	}

	/// <summary>
	/// Stops both blink effect types, so it works whichever one was started.
	/// </summary>
	private void StopMapIconEffect()
	{
		GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_MAP_MAPICON_CLEARED);
		GameMgr.GetIns().GetEffectMgrIns().Stop(EffectMgr.EffectType.CMN_MAP_MAPICON_NOTCLEARED);
	}

	/// <summary>
	/// Updates the Tama sprites and slides the list and character texture in or out over 0.5 s. It
	/// then sets the drag collider and the scroll view to opposite states, so only one of list
	/// scrolling and map dragging takes input.
	/// </summary>
	private void SetChapterSelectEnable(bool enable, bool isplayse)
	{
		IsChapterSelectEnable = enable;

		if (enable)
		{
			TamaSprite.spriteName = GetTamaSpriteName(IsChapterSelectEnable, IsUseChapterListSwitch);
			TamaArrowUpSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollUpEnable);
			TamaArrowDownSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollDownEnable);
			// In list mode an arrow blinks only if scrolling that way is possible; otherwise it is
			// drawn at full alpha.
			TamaArrowUpSprite.alpha = IsChapterScrollUpEnable ? TamaArrowAlpha : 1.0f;
			TamaArrowDownSprite.alpha = IsChapterScrollDownEnable ? TamaArrowAlpha : 1.0f;
			
			iTween.MoveTo(ChapterListRoot, iTween.Hash(
				"islocal",	true,
				"x",		CHAPTERLIST_X_IN,
				"time",		CHAPTERLIST_SWITCH_SEC
			));
			iTween.MoveTo(SelectCharaTexture.gameObject, iTween.Hash(
				"islocal",	true,
				"x",		CLASSTEXTURE_X_IN,
				"time",		CHAPTERLIST_SWITCH_SEC
			));

			ClearPresentInfo.AreaSelectMoveOn(false);
		}
		else
		{
			TamaSprite.spriteName = GetTamaSpriteName(IsChapterSelectEnable, IsUseChapterListSwitch);
			TamaArrowUpSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollUpEnable);
			TamaArrowDownSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollDownEnable);
			TamaArrowUpSprite.alpha = 1.0f;
			TamaArrowDownSprite.alpha = 1.0f;

			iTween.MoveTo(ChapterListRoot, iTween.Hash(
				"islocal",	true,
				"x",		CHAPTERLIST_X_OUT,
				"time",		CHAPTERLIST_SWITCH_SEC
			));
			iTween.MoveTo(SelectCharaTexture.gameObject, iTween.Hash(
				"islocal",	true,
				"x",		CLASSTEXTURE_X_OUT,
				"time",		CHAPTERLIST_SWITCH_SEC
			));

			ClearPresentInfo.AreaSelectMoveOff(false);
		}

		if (null != BGDragCollision)
		{
			BGDragCollision.SetActive(!enable);
		}

		if (ChapterListScrollView.enabled != enable)
		{
			ChapterListScrollView.enabled = enable;
		}

		if (isplayse)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe((enable ? Se.TYPE.SYS_MENU_POP_UP : Se.TYPE.SYS_MENU_POP_CLOSE));
		}
	}

	protected override void onOpen()
	{
		base.onOpen();

		// In tutorial mode, a tutorial step of 100 sends the player straight to MyPage and skips
		// all setup.
		if ((AreaSelectMode.Tutorial == AREASELECT_MODE) &&
		    (100 == Wizard.Data.Load.data.user_tutorial.tutorial_step))
		{
			UIManager.ChangeViewSceneParam changeViewSceneParam = new UIManager.ChangeViewSceneParam();
			changeViewSceneParam.IsDestroy_CurrentView = true;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, changeViewSceneParam);
			return;
		}

		// Touch stays blocked until the opening zoom or the unlock sequence finishes.
		UIManager.GetInstance().OpenNotTouch();
		// STATE_END keeps the opening zoom inactive until StartBGStartMove sets STATE_IDLE.
		mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_END;
		mapFirstAnimeTimer = 0.0f;

		SetChapterSelectEnable(true, false);
		
		// Overrides the scroll-view state that SetChapterSelectEnable just set, so tutorial mode
		// keeps the list fixed.
		ChapterListScrollView.enabled = IsUseChapterListScroll;
		SetDragBGEnable(false);
		SetPlayerIconVisible(false);

		PlayerIcon.transform.localPosition = new Vector3(0.0f, PLAYERICON_Y, 0.0f);
		// Starts the particles at the zoomed-out size to match the overview map.
		ScaleParticle(BGEffect.gameObject, BG_SCALE_ZOOMOUT.x);
		StartCoroutine(Setup());
	}
	
	/// <summary>
	/// Builds chapter data, rows and icons, loads assets and present info, then stages the unlock
	/// sequence or the opening zoom. Finally it asks UIManager to fade in, with OnFadeInEnd to run
	/// afterwards.
	/// </summary>
	private IEnumerator Setup()
	{
		IsSetupEnd = false;
		SetNetworkManager ();
		if (AreaSelectMode.Tutorial == AREASELECT_MODE)
		{
			SetupChapterDataListTutorial ();
		}
		else
		{
			// Story chapter data depends on the quest info, so the coroutine waits here; only the
			// success callback sets the flag.
			IsConnectQuestMasterEnd = false;
			QuestInfoTask task = GameMgr.GetIns().GetQuestInfoTask();
			StartCoroutine(this.NetworkManager.Connect(task, new System.Action<NetworkTask.ResultCode>(OnRequestFinished1), new System.Action<NetworkTask.ResultCode>(BaseTask.OnRequestFailed), new System.Action<int>(BaseTask.OnFailedErrorCode)));
			
			while (false == IsConnectQuestMasterEnd)
			{
				yield return null;
			}
			
			SetupChapterDataList();
		}
		
		// Rows and icons are built from ChapterDataList, so they must come after it and before
		// anything indexes them with SelectChapterIndex.
		SetupChapterList();
		SetupMapIcon();
		
		StartCoroutine(assetSetting());

		// Cleared before the loader starts, because the loop below waits for it to become true.
		IsLoadEnd = false;
		StartCoroutine(LoadAndSetupResourcesAsync(null));

		if (IsUseClearPresentInfo)
		{
			ClearPresentInfo.LoadClearPresent(ChapterDataList);
		}
		
		while ((false == IsLoadEnd) ||
		       (false == ClearPresentInfo.GetLoadEnd()))
		{
			yield return null;
		}
		
		// Both branches call SelectChapter, so SelectChapterIndex is in range for the present info
		// set next.
		if (true == CheckUnlockChapter())
		{
			SetupUnlockChapter();
		}
		else
		{
			SetupBGStartMove();
		}
		ClearPresentInfo.SetClearPresent(ChapterDataList[SelectChapterIndex]);
		
		BGEffect.gameObject.SetActive(true);
		
		// onMove stays idle until OnFadeInEnd sets this.
		IsFadeInEnd = false;
		UIManager.GetInstance().OnReadyViewScene(true, null, OnFadeInEnd);
		IsSetupEnd = true;
	}
	
	//============================================

	private IEnumerator LoadAndSetupResourcesAsync(System.Action callback)
	{
		// クラス,CharaID
		int selectClassID = GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID;
		string strCharaID = selectClassID .ToString ("0");
		// Class ID 3 gives "class_03_story" as the character texture key.
		string strCharaID_D2 = selectClassID.ToString("00");
		
		string strCharaNameTextureName = DataMgr.GetNameTextureName(selectClassID);
		
		// アセットグループ登録
		m_ClassCharPathList.Clear();
		// クラスキャラ
		m_ClassCharPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("class_" + strCharaID_D2 + "_story",
			Cute.ResourcesManager.AssetLoadPathType.ClassCharaStory, false));	// class_XX_story
		
		m_ClassCharPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(strCharaNameTextureName,
			Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, false));		// クラス名

		// 背景
		for (int i = 0; i < BGTexture.Length; i++)
		{
			// Background i uses "bg_story_" plus i+1 in two digits, so BGTexture[0] loads
			// "bg_story_01".
			m_ClassCharPathList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("bg_story_" + ( i+ 1).ToString("00"),
			                                                                       Cute.ResourcesManager.AssetLoadPathType.Background, false));
		}

		// SE
		GameMgr.GetIns().GetSoundMgrIns().LoadSe(CUESHEETNAME_MAP);
		
		// Waited on below through IsValid before the coroutine reports completion.
		m_ScenarioSummary = new Wizard.ScenarioSummary();

		//==========================================================
		
		// 非同期で読み込み要求
		yield return StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(m_ClassCharPathList));
		
		while (false == m_ScenarioSummary.IsValid)
		{
			yield return null;
		}

		//==========================================================

		// 画像表示用
		Texture TextureChara = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("class_" + strCharaID_D2 + "_story",
			Cute.ResourcesManager.AssetLoadPathType.ClassCharaStory, true));	// class_XX_story
		Texture TextureName = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(strCharaNameTextureName,
			Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, true));		// クラス名
			
		SelectNameTexture.mainTexture = TextureName;
		SelectCharaTexture.mainTexture = TextureChara;
		
		// 背景　ループで処理する部分
		for (int i = 0; i < BGTexture.Length; i++)
		{
			string strPath = Cute.Toolbox.ResourcesManager.GetAssetTypePath("bg_story_" + (i + 1).ToString("00"),
				Cute.ResourcesManager.AssetLoadPathType.Background, true);
			BGTexture[i].mainTexture = Cute.Toolbox.ResourcesManager.LoadObject(strPath) as Texture;
		}
		
		// Textures are assigned before IsLoadEnd is set, so Setup sees a fully populated screen.
		IsLoadEnd = true;
		
		if (null != callback)
		{
			callback();
		}
	}

	public override int GetHashCode() {
		return base.GetHashCode();
	}

	/// <summary>
	/// Each call advances timers by Time.deltaTime. The unlock sequence bypasses everything else,
	/// and the opening zoom must reach STATE_END before arrows, drag and scroll-based selection
	/// run. Selection is read back from the scroll position last.
	/// </summary>
	public override void onMove()
	{
		if ((false == IsSetupEnd) ||
		    (false == IsFadeInEnd))
		{
			return;
		}

		// Rows still need layout during the sequence, because SelectChapter moves the scroll view.
		if (IsPlayingUnlockChapter) {
			UpdateUnlockChapter ();
			UpdateChapterList ();
			return;
		}

		UpdateChapterList();

		// UpdateBGStartMove returns true only in STATE_END.
		if (false == UpdateBGStartMove())
		{
			return;
		}

		UpdateTamaArrow();

		// With the list shown, dragging is off and the map keeps easing toward the selected icon
		// over 1.5 s.
		if (IsBGDragEnable)
		{
			UpdateBGDrag();

			// After 0.5 s with no drag event, the ramp in OnDragBG starts again from zero.
			if (0.0f < BGDragSecResetUpToTime)
			{
				BGDragSecResetUpToTime -= Time.deltaTime;
				if (0.0f > BGDragSecResetUpToTime)
				{
					BGDragSecResetUpToTime = 0.0f;
					BGDragSec = 0.0f;
				}
			}
		}
		else
		{
			// 移動アニメーションが必要
			mapMoveTarget ( 1.5f );
		}

		UpdateMapIconEffectPos();

		float currentY = ChapterListScrollView.transform.localPosition.y;

		// Reverses SelectChapter's scroll formula: for index 3 the scroll y is 400 - 240 = 160,
		// and (450 - 160) / 80 = 3 with integer division. Index 3 therefore covers y from 210 down
		// to just above 130. The result is clamped to the row range.
		int currentIndex = (450 - (int)currentY) / (int)CHAPTERLISTICON_OFFSET_Y;
		if (0 > currentIndex)
		{
			currentIndex = 0;
		}
		else if (ChapterListObjList.Count <= currentIndex)
		{
			currentIndex = ChapterListObjList.Count - 1;
		}

		if (currentIndex != SelectChapterIndex)
		{
			SelectChapter(currentIndex, true);
		}

		base.onMove();
	}

	//=============================================== select
	
	private void SelectChapter(int newIndex, bool isplayse = false, bool iscalcscroll = false, bool ismapiconeffectenable = true)
	{
		// The index is stored first; if it is out of range, an error is logged and it is replaced
		// by 0.
		SelectChapterIndex = newIndex;

		if ((SelectChapterIndex < 0) ||
		    (SelectChapterIndex >= ChapterDataList.Count))
		{
			Cute.Toolbox.DebugManager.LogError("( nowSelIndex < 0 || nowSelIndex >= ChapterDataList.Count ). index=" + newIndex);
			SelectChapterIndex = 0;
		}
		
		// マップアイコン点滅エフェクト
		StopMapIconEffect();
		if (ismapiconeffectenable)
		{
			StartMapIconEffect();
		}

		// クリア情報表示
		ClearPresentInfo.SetClearPresent(ChapterDataList[SelectChapterIndex]);

		if (isplayse)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SCROLL);
		}

		// Scrolls directly rather than through the spring: y = 400 - index * 80 (index 2 gives
		// 240), and the clip offset is its negation so the clip window follows the move.
		if (iscalcscroll)
		{
			float y = 400.0f - (SelectChapterIndex * CHAPTERLISTICON_OFFSET_Y);
			Vector3 scrollViewLocalPosition = ChapterListScrollView.transform.localPosition;
			scrollViewLocalPosition.y = y;
			ChapterListScrollView.transform.localPosition = scrollViewLocalPosition;
			
			UIPanel uiPanel = ChapterListScrollView.transform.GetComponent<UIPanel>();
			uiPanel.clipOffset = new Vector2(0.0f, -y);
			
			if (null == ChapterListSpringPanel)
			{
				ChapterListSpringPanel = ChapterListScrollView.transform.GetComponent<SpringPanel>();
			}
			if (null != ChapterListSpringPanel)
			{
				// Disabling the spring panel stops it from pulling the list away from the position
				// just set.
				ChapterListSpringPanel.target = Vector3.zero;
				ChapterListSpringPanel.strength = 0.0f;
				ChapterListSpringPanel.onFinished = null;
				ChapterListSpringPanel.enabled = false;
			}
		}

		// Up needs a row above and down a row below; both also need scroll mode and more than one
		// row. With 4 rows and index 0, up is true and down is false.
		IsChapterScrollUpEnable = ((IsUseChapterListScroll) && (1 < ChapterListObjList.Count) && (SelectChapterIndex < (ChapterListObjList.Count - 1)));
		IsChapterScrollDownEnable = ((IsUseChapterListScroll) && (1 < ChapterListObjList.Count) && (0 < SelectChapterIndex));
		TamaArrowUpSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollUpEnable);
		TamaArrowDownSprite.spriteName = GetTamaArrowSpriteName(IsChapterSelectEnable, IsChapterScrollDownEnable);
		TamaArrowUpSprite.alpha = IsChapterScrollUpEnable ? TamaArrowAlpha : 1.0f;
		TamaArrowDownSprite.alpha = IsChapterScrollDownEnable ? TamaArrowAlpha : 1.0f;
	}

	//============================================ マップアイコンエフェクト

	private void UpdateMapIconEffectPos()
	{
		// Does nothing before the icons exist, for an out-of-range index, or when no blink effect
		// is active.
		if (null == MapIconList)
		{
			return;
		}
		if ((0 > SelectChapterIndex) || (SelectChapterIndex >= MapIconList.Count))
		{
			return;
		}
		if (null == MapIconEffect)
		{
			return;
		}
		Vector3 position = MapIconList[SelectChapterIndex].transform.position;
		MapIconEffect.transform.position = position;
	}

	//============================================ タマアイコン

	private string GetTamaArrowSpriteName(bool isChapterSelectEnable, bool isscrollenable)
	{
		// Sprite names for list mode with scrolling possible, list mode with scrolling blocked,
		// and map-drag mode.
		if (isChapterSelectEnable)
		{
			if (isscrollenable)
			{
				return "arrow_jog_01";
			}
			else
			{
				return "arrow_jog_02";
			}
		}
		return "arrow_jog_03";
	}

	/// <summary>
	/// The core sprite is "btn_jog_01_core" only when the list switch exists and the list is shown.
	/// </summary>
	private string GetTamaSpriteName(bool isChapterSelectEnable, bool isChapterListSwitchEnable)
	{
		if (isChapterListSwitchEnable)
		{
			if (isChapterSelectEnable)
			{
				return "btn_jog_01_core";
			}
			else
			{
				return "btn_jog_03_core";
			}
		}
		else
		{
			return "btn_jog_03_core";
		}
	}

	/// <summary>
	/// Blinks the scrollable arrows, ramping from 1 to 0 and back over 1 s each way.
	/// UpdatePingPongByDeltaTime reports hitting a bound, which flips the direction.
	/// </summary>
	private void UpdateTamaArrow()
	{
		if (false == IsChapterSelectEnable)
		{
			return;
		}

		if (UpdatePingPongByDeltaTime(ref TamaArrowAlpha, 0.0f, 1.0f, 1.0f, IsTamaArrowAlphaDown))
		{
			IsTamaArrowAlphaDown = !IsTamaArrowAlphaDown;
		}
		if (IsChapterScrollUpEnable)
		{
			TamaArrowUpSprite.alpha = TamaArrowAlpha;
		}
		if (IsChapterScrollDownEnable)
		{
			TamaArrowDownSprite.alpha = TamaArrowAlpha;
		}
	}

	/// <summary>
	/// Lays out the rows each frame. The selected row gets alpha 1, scale 1 and the front depth;
	/// the others get alpha 0.85, scale 0.75 and the back depth. Every row's x follows an arc
	/// around the list centre, and the Tama button then tilts while the list is dragged past either
	/// end.
	/// </summary>
	private void UpdateChapterList(bool isinterpscale = true)
	{
		NguiObjs nowNguiList = null;
		Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Vector3 scale = Vector3.one;
		Vector3 localPosition = Vector3.zero;
		int Depth = 0;
		int ClearDepth = 0;
		bool IsCenter = false;
		bool IsCleared = false;
		Vector3 ChapterListScrollViewPosition = Vector3.zero;
		for (int i = 0; i < ChapterListObjList.Count; ++i)
		{
			nowNguiList = ChapterListObjList[i];
			
			if (null == nowNguiList)
			{
				continue;
			}
			
			// Distance from the selection in rows; only zero versus non-zero is used below.
			int Distance = 0;
			if (i == SelectChapterIndex)
			{
				Distance = 0;
			}
			else if (i < SelectChapterIndex)
			{
				Distance = SelectChapterIndex - i;
			}
			else
			{
				Distance = i - SelectChapterIndex;
			}
			
			float alpha = 0.0f;
			float scalert = 0.0f;
			if (0 == Distance)
			{
				IsCenter = true;
				Depth = CHAPTERLIST_DEPTH_ACTIVE;
				ClearDepth = CHAPTERLISTCLEAR_DEPTH_ACTIVE;
				alpha = CHAPTERLIST_ALPHA_ACTIVE;
				scalert = CHAPTERLIST_SCALE_ACTIVE;
			}
			else
			{
				IsCenter = false;
				Depth = CHAPTERLIST_DEPTH_NOTACTIVE;
				ClearDepth = CHAPTERLISTCLEAR_DEPTH_NOTACTIVE;
				alpha = CHAPTERLIST_ALPHA_NOTACTIVE;
				scalert = CHAPTERLIST_SCALE_NOTACTIVE;
			}

			// The cleared mask appears only in tutorial mode, where IsUseChapterListClearedMask is
			// set.
			IsCleared = (IsUseChapterListClearedMask) && (ChapterDataList[i].IsClear);

			//==========================

			if (!ChapterDataList[i].IsUnderMaintenance)
			{
				// Rows under maintenance keep the grey colour set in SetupChapterList.
				color.a = alpha;
				nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].color = color;
				nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].color = color;
				nowNguiList.labels[CHAPTERLISTLABEL_CHAPTERNAME].color = color;
				nowNguiList.labels[CHAPTERLISTLABEL_CLEAR].color = color;
			}

			// Only the centred row shows its chapter frame; the others show the unselected
			// background.
			if (nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].gameObject.activeSelf != IsCenter)
			{
				nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].gameObject.SetActive(IsCenter);
			}
			
			if (nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].gameObject.activeSelf == IsCenter)
			{
				nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].gameObject.SetActive(false == IsCenter);
			}

			if (nowNguiList.sprites[CHAPTERLISTSPRITE_CLEAREDMASK].gameObject.activeSelf != IsCleared)
			{
				nowNguiList.sprites[CHAPTERLISTSPRITE_CLEAREDMASK].gameObject.SetActive(IsCleared);
			}

			// Easing moves the scale by 1 per second toward its target, so a row going from 0.75
			// to 1.0 takes 0.25 s; with isinterpscale false the scale snaps.
			if (isinterpscale)
			{
				scale = nowNguiList.transform.localScale;
				if (scale.x < scalert)
				{
					scale.x += Time.deltaTime;
					if (scale.x >= scalert)
					{
						scale.x = scalert;
					}
				}
				else if (scale.x > scalert)
				{
					scale.x -= Time.deltaTime;
					if (scale.x <= scalert)
					{
						scale.x = scalert;
					}
				}
				scale.y = scale.x;
				nowNguiList.transform.localScale = scale;
			}
			else
			{
				scale = nowNguiList.transform.localScale;
				scale.x = scalert;
				scale.y = scalert;
				nowNguiList.transform.localScale = scale;
			}
			
			localPosition = nowNguiList.transform.localPosition;
			
			// Vertical distance of the row from the list centre in the panel's space: row y plus
			// scroll y.
			float distance = Mathf.Abs(localPosition.y + ChapterListScrollView.transform.localPosition.y);
			
			if (distance < CHAPTERLIST_SCROLL_RADIUS)
			{
				// x = 190 + 2.5 * (200 - sqrt(200² - d²)). d = 0 gives 190, d = 80 gives about
				// 231.7, and d = 160 gives 190 + 2.5 * 80 = 390.
				float plus = CHAPTERLIST_SCROLL_RADIUS - Mathf.Sqrt(( CHAPTERLIST_SCROLL_RADIUS * CHAPTERLIST_SCROLL_RADIUS ) - ( distance * distance ));
				plus *= 2.5f;
				localPosition.x = CHAPTERLIST_X_IN_CIRCLE + plus;
			}
			else
			{
				localPosition.x = 730.0f;
			}

			nowNguiList.transform.localPosition = localPosition;
			
			nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].depth = Depth;
			nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].depth = Depth;
		}

		// The Tama tilt is skipped until the opening zoom has passed STATE_TOEND.
		if ((int)mapFirstAnimeMoveScene <= (int)MAPMOVE_STATE.STATE_TOEND)
		{
			return;
		}

		float currentY = ChapterListScrollView.transform.localPosition.y;
		
		if (ChapterListScrollYPrev != currentY)
		{
			ChapterListScrollYPrev = currentY;
			
			// Converts to distance scrolled from the top, on the same 450-based scale as onMove.
			currentY = 450.0f - (int)currentY;
			
			// While the pointer is held, the tilt is the overscroll divided by 7. With 5 rows the
			// upper limit is 5*80 - 50 = 350, so currentY 385 tilts by +5 degrees; past -50 the
			// tilt is currentY/7, so -85 gives about -12.1.
			if (Input.GetMouseButton(0))
			{
				iTween.Stop(TamaSprite.gameObject);

				float addrotate = 0.0f;
				if (currentY >= (((float)ChapterListObjList.Count * (float)CHAPTERLISTICON_OFFSET_Y) - (float)CHAPTERLISTICON_MARGIN))
				{
					addrotate = (((float)ChapterListObjList.Count * (float)CHAPTERLISTICON_OFFSET_Y) - (float)CHAPTERLISTICON_MARGIN) - currentY;
					addrotate = addrotate / TAMASPRITE_ROTATE_REVISION;
					addrotate *= -1.0f;
				}
				else if (currentY <= -CHAPTERLISTICON_MARGIN)
				{
					addrotate = currentY;
					addrotate = addrotate / TAMASPRITE_ROTATE_REVISION;
				}
				iTween.RotateUpdate(TamaSprite.gameObject, new Vector3(0.0f, 0.0f, addrotate), 0.2f);
			}
		}
		// On release, the button springs back to zero rotation with an elastic ease over 1.35 s.
		if (Input.GetMouseButtonUp(0))
		{
			iTween.Init(TamaSprite.gameObject);
			iTween.RotateTo(TamaSprite.gameObject, iTween.Hash(
				"z",		0,
				"time",		1.35f,
				"easetype",	iTween.EaseType.easeOutElastic
			));
		}
	}

	//============================================

	private void OnRequestFinished1(NetworkTask.ResultCode successcode)
	{
		// Records success only; Setup waits on this flag.
		this.IsConnectQuestMasterEnd = true;
	}

	/// <summary>
	/// Starts whichever sequence Setup staged, then clears NOW_CHAPTER_NUM so the unlock plays only
	/// once per return from a scenario.
	/// </summary>
	private void OnFadeInEnd()
	{
		if (true == CheckUnlockChapter())
		{
			StartUnlockChapter();
		}
		else
		{
			StartBGStartMove();
		}
		NOW_CHAPTER_NUM = CHAPTER_NUM_NULL;

		IsFadeInEnd = true;
	}

	/// <summary>
	/// Story chapter data comes entirely from ChapterInfoCreater; the preallocated list is
	/// replaced.
	/// </summary>
	private void SetupChapterDataList()
	{
		// チャプターリスト取得
		ChapterDataList = new List<ChapterData>(AreaSelectUI.CHAPTERLIST_CAPACITY_DEFAULT);
		int ClassCharaID = GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID;
		ChapterData newdata = null;
		ChapterInfoCreater chapterInfoCreater = new ChapterInfoCreater();
		ChapterDataList = chapterInfoCreater.GetChapterData();
	}
	
	/// <summary>
	/// Builds one chapter per tutorial master entry, identified by its tutorial step.
	/// </summary>
	private void SetupChapterDataListTutorial()
	{
		// チャプターリスト取得（チュートリアル版）
		ChapterDataList = new List<ChapterData>(AreaSelectUI.CHAPTERLIST_CAPACITY_DEFAULT);
		ChapterData newdata = null;
		
		TutorialAreaSelect tutorialAreaSelect = null;
		for (int i = 0; i < Wizard.Data.Master.TutorialAreaSelectList.Count; i++)
		{
			tutorialAreaSelect = Wizard.Data.Master.TutorialAreaSelectList[i];

			//データ作り
			newdata = new ChapterData();

			newdata.ChapterID = tutorialAreaSelect._tutorialStep;
			// Step 1 reads the title key "TT_chaptertitle_01"; a missing key gives an empty name.
			newdata.ChapterNames = GetCardMasterTextTutorial(string.Format("TT_chaptertitle_{0}", tutorialAreaSelect._tutorialStep.ToString("00")));
			newdata.LandmarkActive = LANDMARK_TYPE.TYPE_NULL;
			newdata.Battle3DFieldID = 1;
			// int.Parse throws if the file name is not numeric.
			newdata.ChapterBGID = int.Parse(tutorialAreaSelect._bg_file_name);    // このデータ上、数値は入っている
			newdata.MapIconPos.x = tutorialAreaSelect._x_coordinate;
			newdata.MapIconPos.y = tutorialAreaSelect._y_coordinate;
			newdata.Reward = null;
			newdata.IsUnderMaintenance = false;
			newdata.IsUseLandmarkOffset = false;

			// With the user at step 11, a step-1 chapter is open and cleared, the step-11 chapter
			// is open but not cleared, and a step-21 chapter is closed.
			newdata.IsOpen = (Wizard.Data.Load.data.user_tutorial.tutorial_step >= tutorialAreaSelect._tutorialStep);
			newdata.IsClear = (Wizard.Data.Load.data.user_tutorial.tutorial_step > tutorialAreaSelect._tutorialStep);

			ChapterDataList.Add(newdata);
		
		}
	}

	//============================================

	//==============================================
	// チャプターリスト管理
	private void SetupChapterList()
	{
		// 再利用しない場合はリストのクリアがでかいかと
		if (null != ChapterListObjList)
		{
			// Rows from an earlier setup are destroyed and rebuilt from ChapterDataList.
			for (int i = 0; i < ChapterListObjList.Count; i++)
			{
				Destroy(ChapterListObjList[i].gameObject);
			}
		}

		ChapterListObjList = new List<NguiObjs>(AreaSelectUI.CHAPTERLIST_CAPACITY_DEFAULT);
		nowAreaAllNum = 0;
		NguiObjs nowNguiList = null;
		for (int i = 0; i < ChapterDataList.Count; ++i)	
		{
			// Closed chapters get no row but still use up their index i, which sets the position,
			// name and callback parameter.
			if(ChapterDataList[i].IsOpen){
				nowNguiList = Instantiate(ChapterListObj) as NguiObjs;
				nowNguiList.gameObject.SetActive(true);
				nowNguiList.transform.parent = ChapterListScrollView.transform;
				// Row y = -400 + i * 80, so with scroll y = 400 - i * 80 from SelectChapter the
				// selected row lands at 0, the centre of the arc.
				nowNguiList.transform.localPosition = new Vector3(0.0f, BG_POS_ZOOMIN_OFFSET_Y + i * CHAPTERLISTICON_OFFSET_Y, 0.0f);
				nowNguiList.transform.localScale = Vector3.one;
				nowNguiList.name = "chapterlist_" + i.ToString("00");
				nowNguiList.labels[CHAPTERLISTLABEL_CLEAR].text = Wizard.Data.SystemText.Get("Common_0138");
				nowNguiList.labels[CHAPTERLISTLABEL_CLEAR].gameObject.SetActive(ChapterDataList[i].IsClear);

				nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].spriteName = "ch_bg_" + ChapterDataList[i].ChapterBGID.ToString("00");
				nowNguiList.sprites[CHAPTERLISTSPRITE_FRAME].gameObject.SetActive(true);
				nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].spriteName = "ch_bg_unselected";
				nowNguiList.sprites[CHAPTERLISTSPRITE_UNSELECT].gameObject.SetActive(false);

				// The whole row is greyed, but the chapter-name label gets its colour back and
				// shows the maintenance text.
				if (ChapterDataList[i].IsUnderMaintenance)
				{
					UILabel chaptername = nowNguiList.labels[CHAPTERLISTLABEL_CHAPTERNAME];
					Color oldColor = chaptername.color;
					UIManager.SetObjectToGrey(nowNguiList.gameObject, true);
					chaptername.color = oldColor;
					chaptername.text = Wizard.Data.SystemText.Get("System_0022");	// Maintenance!!
				}
				else
				{
					nowNguiList.labels[CHAPTERLISTLABEL_CHAPTERNAME].text = ChapterDataList[i].ChapterNames;
				}

				// The EventDelegate resolves the callback by name, and its first parameter is set
				// to this row's chapter index, which the handler receives as chapterindex.
				EventDelegate OnClick = new EventDelegate(this, CHAPTERLIST_TOUCH_CALLBACK[(int)AREASELECT_MODE]);
				EventDelegate.Parameter chapterindex = OnClick.parameters[0];
				chapterindex.value = i;

				UIButton NowButton = nowNguiList.buttons[CHAPTERLISTBUTTON_FRAME];
				NowButton.onClick.Clear();
				NowButton.onClick.Add(OnClick);		// タップ要素

				// Lets drags on the row scroll the shared list view.
				UIDragScrollView dragscrollview = nowNguiList.GetComponent<UIDragScrollView>();
				dragscrollview.scrollView = ChapterListScrollView;

				ChapterListObjList.Add(nowNguiList);
				nowAreaAllNum++;
			}
		}
		// The template row is hidden after cloning so it does not appear in the list.
		ChapterListObj.gameObject.SetActive(false);   // 原本は非表示に

		// スクロール制限
		LimitAreaScroll();
		ChapterListScrollView.ResetPosition();
	}

	/// <summary>
	/// Same rebuild pattern as SetupChapterList: one clone of MapIconOriginal per open chapter,
	/// placed at the chapter's map coordinates.
	/// </summary>
	private void SetupMapIcon()
	{
		// 再利用しない場合はリストのクリアがでかいかと
		if (null != MapIconList)
		{
			for (int i = 0; i < MapIconList.Count; i++)
			{
				Destroy(MapIconList[i].gameObject);
			}
		}
		MapIconList = new List<UISprite>(AreaSelectUI.CHAPTERLIST_CAPACITY_DEFAULT);

		UISprite nowSprite = null;
		for (int i = 0; i < ChapterDataList.Count; ++i)	// マップ解放チェック
		{
			if(!ChapterDataList[i].IsOpen){
				continue;
			}
			nowSprite = Instantiate(MapIconOriginal) as UISprite;
			nowSprite.transform.parent = MapIconRoot.transform;
			nowSprite.transform.localScale = MAPICON_SCALE;
			nowSprite.transform.localPosition = new Vector3(ChapterDataList[i].MapIconPos.x, ChapterDataList[i].MapIconPos.y);
			nowSprite.name = "mapicon_" + i;
			nowSprite.gameObject.SetActive(true);
			MapIconList.Add(nowSprite);
		}

		// マップアイコン原本は非表示に
		MapIconOriginal.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public List<ChapterData> GetChapterDataList()
	{
		return ChapterDataList;
	}

	#region ScenarioSummary

	/// <summary>
	/// Opens a close-style dialog with the past summary for the quest and chapter. Its buttons
	/// report back by method name to OnEndScenarioSummary or OnCancelScenarioSummary.
	/// </summary>
	private void StartScenarioSummary(int questID, int chapterID)
	{
		DialogBase openconfirm = UIManager.GetInstance().CreateDialogClose(false);

		// Dataの取得
		ScenarioSummary.Data data = m_ScenarioSummary.GetData(questID, chapterID);
		// 設定
		openconfirm.SetTitleLabel(Wizard.Data.SystemText.Get("Story_0028"));
		openconfirm.SetText(data.PastSummary, true);
		openconfirm.SetReturnMsg(this.gameObject, "OnEndScenarioSummary", "OnCancelScenarioSummary", "", "OnCancelScenarioSummary");
		openconfirm.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		openconfirm.SetButtonText(Data.SystemText.Get("Dia_ChapterSelect_001_Button"), null, null);
		openconfirm.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;
		// OnClose clears the open flag that the deferred tap-hint callback checks.
		openconfirm.OnClose += OnCloseScenarioSummary;

		_isScenarioSummaryOpen = true;
	}

	private void OnCloseScenarioSummary()
	{
		_isScenarioSummaryOpen = false;
	}

	#endregion ScenarioSummary


	/// <summary>
	/// In story mode this records the open-chapter count for the unlock check on return, applies
	/// the quest's skin override while saving the current skin, and leaves for the Prologue
	/// (chapter 1) or Scenario scene. In tutorial mode it hands over to ChangeSecenTutorialBattle.
	/// </summary>
	private void OnEndScenarioSummary()
	{
		if (AreaSelectMode.Story == AREASELECT_MODE)
		{
			QuestMaster questDetail = Wizard.Data.QuestInfo.data.quest_master.Find(
				delegate(QuestMaster q)
				{
					return ((q.quest_id == SELECT_QUEST_ID) && (q.chapter_id == SELECT_CHAPTER));
				}
			);

			NOW_CHAPTER_NUM = nowAreaAllNum;
			SKIN_ID_RESERVE = 0;
			SKIN_ID_OVERRIDE = questDetail.skin_id_override;
			CheckAndOverrideSkinID(true);
			
			UIManager.ChangeViewSceneParam viewParam = new UIManager.ChangeViewSceneParam();
			viewParam.IsDestroy_CurrentView = true;
			if (SELECT_CHAPTER == 1)
			{
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Prologue, viewParam);
			}
			else
			{
				UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario, viewParam);
			}
		}
		else
		{
			ChangeSecenTutorialBattle();
		}
	}

	/// <summary>
	/// Cancelling returns to the list, so the tutorial tap hint is shown again.
	/// </summary>
	private void OnCancelScenarioSummary()
	{
		if (IsUseChapterListTapEffect)
		{
			StartEffectTap();
		}
	}
	
	/// <summary>
	/// Starts the tutorial tap hint on the last row unless hints are off or one is already running.
	/// If the effect cannot start yet, the tutorial effect data is loaded first and the hint starts
	/// from the load callback.
	/// </summary>
	private void StartEffectTap()
	{
		if (false == IsUseChapterListTapEffect)
		{
			return ;
		}
		if (null != ChapterListTapEffect)
		{
			return ;
		}

		if (false == _StartEffectTap())
		{
			EffectMgr effectmgr = GameMgr.GetIns().GetEffectMgrIns();
			// The callback skips the hint if the summary dialog opened in the meantime, but always
			// marks the data as loaded so onClose disposes it.
			System.Action createCommonEffectEndCB = delegate() {
				if (false == this._isScenarioSummaryOpen)
				{
					this._StartEffectTap();
				}
				this._isTutorialEffectLoadded = true;
			};
			effectmgr.InitCommonEffect("Json/EffectTutorialData", false, false, false, createCommonEffectEndCB);
		}
	}

	private bool _StartEffectTap()
	{
		// Attaches the hint to the locator of the last row.
		ChapterListTapEffectLocator = ChapterListObjList[ChapterListObjList.Count-1].objs[CHAPTERLISTOBJ_TAPEFFECT_LOCATOR].gameObject;
		ChapterListTapEffect = GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, ChapterListTapEffectLocator);
		return (null != ChapterListTapEffect);
	}

	/// <summary>
	/// Does nothing when no hint was started; otherwise stops it and clears both references so
	/// StartEffectTap can run again.
	/// </summary>
	private void StopEffectTap()
	{
		if (null == ChapterListTapEffectLocator)
		{
			return ;
		}
		GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_TUTORIAL_TAP_1, ChapterListTapEffectLocator);
		ChapterListTapEffectLocator = null;
		ChapterListTapEffect = null;
	}

	/// <summary>
	/// Chapter 1 goes to Prologue and every other chapter to Scenario, closing this view.
	/// </summary>
	private void storyGo()
	{
		UIManager.ChangeViewSceneParam viewParam = new UIManager.ChangeViewSceneParam();
		viewParam.IsDestroy_CurrentView = true;
		if (SELECT_CHAPTER == 1)
		{
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Prologue, viewParam);
		}
		else
		{
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario, viewParam);
		}
	}

	/// <summary>
	/// Stages the opening zoom: selects the last open chapter with the list scrolled, moves the
	/// right-hand parts off screen to x=600, and shows the whole map at scale 0.28.
	/// </summary>
	private void SetupBGStartMove()
	{
		SelectChapter(nowAreaAllNum - 1, false, true, false);

		Vector3 localPos = RightPartsRoot.transform.localPosition;
		localPos.x = CHAPTERLISTROOT_X_OUT;
		RightPartsRoot.transform.localPosition = localPos;

		ClearPresentInfo.AreaSelectMoveOff(true);

		BGMapRoot.transform.localScale = BG_SCALE_ZOOMOUT;
		BGMapRoot.transform.localPosition = BG_POS_ZOOMOUT;
	    
		SetPlayerIconVisible(false);
	}

	/// <summary>
	/// Puts the opening zoom in STATE_IDLE and blocks touch until STATE_TOEND finishes.
	/// </summary>
	private void StartBGStartMove()
	{
		mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_IDLE;
		mapFirstAnimeTimer = 0.0f;
		UIManager.GetInstance().OpenNotTouch();
	}
	/// <summary>
	/// Opening-zoom phases in order; UpdateChapterList compares them numerically, so the order must
	/// stay as it is.
	/// </summary>
	private enum MAPMOVE_STATE
	{
		STATE_IDLE,
		STATE_ZOOM_IN,
		STATE_TOEND,
		STATE_END
	};
	private MAPMOVE_STATE mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_IDLE;
	private float mapFirstAnimeTimer = 0.0f;
	private const float MAPMOVE_TIMER_IDLE = 1.0f;
	private const float MAPMOVE_TIMER_ZOOMIN = 1.0f;
	private const float MAPMOVE_TIMER_TOEND = 1.0f;

	/// <summary>
	/// Unlock states in the order they play; each Update advances to the next through
	/// ChangeStateUnlockChapter.
	/// </summary>
	private enum CHAPTERUNLOCK_STATE
	{
		STATE_NULL = 0,
		STATE_ANIM_CLEARLABEL,
		STATE_FOCUS_NEWCHAPTER,
		STATE_DISP_MAPICON,
		STATE_MOVE_UNLOCKLABEL,
	};

	private enum SUBSTATE_ANIMCLEARLABEL
	{
		SUBSTATE_NULL = 0,
		SUBSTATE_SCALEDOWN_FRONT,
		SUBSTATE_SCALEUP_BACK,
	};
	private enum SUBSTATE_MOVEUNLOCKLABEL
	{
		SUBSTATE_NULL = 0,
		SUBSTATE_MOVEIN,
		SUBSTATE_WAIT,
		SUBSTATE_MOVEOUT,
	};

	/// <summary>
	/// Advances the opening zoom by one frame and returns true only once it has ended. Each of the
	/// three timed phases lasts 1 s.
	/// </summary>
	private bool UpdateBGStartMove()
	{
		switch (mapFirstAnimeMoveScene)
		{
		// After 1 s on the overview, scales the map to 0.6 and moves it so the selected icon sits
		// at the centre, 400 units lower.
		case MAPMOVE_STATE.STATE_IDLE:
			mapFirstAnimeTimer += Time.deltaTime;
			if (mapFirstAnimeTimer >= MAPMOVE_TIMER_IDLE)
			{
				mapFirstAnimeTimer = 0.0f;
				mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_ZOOM_IN;

				//先にマップの拡大を済ます
				iTween.ScaleTo(BGMapRoot, iTween.Hash(
					"scale",	BG_SCALE_ZOOMIN,
					"islocal",	true,
					"time",		MAPMOVE_TIMER_ZOOMIN,
					"easetype",	BG_ZOOMIN_EASETYPE
				));
				// BG移動
				Vector3 MapIconPos = MapIconList[SelectChapterIndex].transform.localPosition;
				// The target is the icon position scaled by 0.6 and negated, plus the y offset, so
				// an icon at (500, 200) gives (-300, -520).
				iTween.MoveTo(BGMapRoot, iTween.Hash(
					"islocal",	true,
					"x",		BG_SCALE_ZOOMIN.x * (MapIconPos.x*-1),
					"y",		BG_SCALE_ZOOMIN.y * (MapIconPos.y*-1) + BG_POS_ZOOMIN_OFFSET_Y,
					"time",		MAPMOVE_TIMER_ZOOMIN,
					"easetype",	BG_ZOOMIN_EASETYPE
				));
			}
			break;
		case MAPMOVE_STATE.STATE_ZOOM_IN:
			// Particles follow the map's scale while the zoom tween changes it.
			ScaleParticle(BGEffect.gameObject, BGMapRoot.transform.localScale.x);
			mapFirstAnimeTimer += Time.deltaTime;
			if (mapFirstAnimeTimer >= MAPMOVE_TIMER_ZOOMIN)
			{
				mapFirstAnimeTimer = 0.0f;
				mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_TOEND;
				SetPlayerIconVisible(true);
				// Selects again, this time with the blink effect, which SetupBGStartMove left off.
				SelectChapter(nowAreaAllNum - 1, false, true);
				
				// 拡大終わったら↓開始で
				UpdateMapIconEffectPos();
				StartCoroutine(assetSetting());
			}
			break;
		case MAPMOVE_STATE.STATE_TOEND:
			mapFirstAnimeTimer += Time.deltaTime;
			// MoveUpdate runs every frame of this phase, sliding the list root to x=-25 and the
			// character texture to x=5 over 1 s.
			iTween.MoveUpdate(RightPartsRoot, iTween.Hash(
				"islocal",	true,
				"x",		CHAPTERLISTROOT_X_IN,
				"time",		MAPMOVE_TIMER_TOEND
			));
			iTween.MoveUpdate(SelectCharaTexture.gameObject, iTween.Hash(
				"islocal",	true,
				"x",		CLASSTEXTURE_X_IN,
				"time",		MAPMOVE_TIMER_TOEND
			));
			// 移動アニメーションが必要
			mapMoveTarget ( 1.5f );

			ClearPresentInfo.AreaSelectMoveOn(false);

			// At the end of the phase the particles are fixed at the zoomed-in scale, touch is
			// released and the tutorial tap hint starts.
			if (mapFirstAnimeTimer >= MAPMOVE_TIMER_TOEND)
			{
				ScaleParticle(BGEffect.gameObject, BG_SCALE_ZOOMIN.x);

				UIManager.GetInstance().offNotTouch();
				StartEffectTap();

				mapFirstAnimeTimer = 0.0f;
				mapFirstAnimeMoveScene = MAPMOVE_STATE.STATE_END;
			}
			break;
		case MAPMOVE_STATE.STATE_END:
			return true;
		}
		// Every phase before STATE_END returns false, which makes onMove return early.
		return false;
	}

	/// <summary>
	/// Eases the map toward the selected icon over time seconds with iTween.MoveUpdate. It is
	/// called every frame, so the target follows selection changes. It also resets the icon's
	/// colour to white.
	/// </summary>
	private void mapMoveTarget(float time)
	{
		Vector3 MapIconPos = MapIconList[SelectChapterIndex].transform.localPosition;
		iTween.MoveUpdate(BGMapRoot, iTween.Hash(
				"islocal",	true,
				"x",		BG_SCALE_ZOOMIN.x * (MapIconPos.x*-1),
				"y",		BG_SCALE_ZOOMIN.y * (MapIconPos.y*-1) + BG_POS_ZOOMIN_OFFSET_Y,
				"time",		time,
				"easetype",	iTween.EaseType.easeOutExpo
		));
		MapIconList[SelectChapterIndex].color = new Color(1,1,1,1);
	}

	/// <summary>
	/// The player icon is an effect buff on PlayerIcon, so showing and hiding start and stop that
	/// buff.
	/// </summary>
	private void SetPlayerIconVisible(bool isvisible)
	{
		if (isvisible)
		{
			GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.CMN_MAP_PLAYERICON, PlayerIcon);
		}
		else
		{
			GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.CMN_MAP_PLAYERICON, PlayerIcon);
		}
	}

	/// <summary>
	/// Unselected icons use the unselect sprite; the selected one uses the clear or default sprite
	/// depending on its chapter data.
	/// </summary>
	private void RefleshMapIconSprite()
	{
		for (int MapIconListIndex = 0; MapIconListIndex < MapIconList.Count; ++MapIconListIndex)
		{
			if (SelectChapterIndex != MapIconListIndex)
			{
				MapIconList[MapIconListIndex].spriteName = "story_map_point_unselect";
			}
			else if(ChapterDataList[MapIconListIndex].IsClear)
			{
				MapIconList[MapIconListIndex].spriteName = "story_map_point_clear";
			}
			else
			{
				MapIconList[MapIconListIndex].spriteName = "story_map_point_default";
			}
		}
	}

	/// <summary>
	/// Sets each saved particle system's startSize and startSpeed to its default times scale, for
	/// example 0.28 for the overview. Systems without saved defaults are left alone.
	/// </summary>
	private void ScaleParticle(GameObject root, float scale) {
		if (null == root) {
			return;
		}

		ParticleSystem[] particleList = root.GetComponentsInChildren<ParticleSystem> (true);
		if (null == particleList) {
			return;
		}

		int eID = 0;
		float startSize = 0f;
		float startSpeed = 0f;
		for (int i = 0; i < particleList.Length; i++) {
			eID = particleList[i].GetInstanceID ();

			if (false == BGEffectDefaultStartSize.ContainsKey (eID)) {
				continue;
			}
			if (false == BGEffectDefaultStartSpeed.ContainsKey (eID)) {
				continue;
			}

			startSize = BGEffectDefaultStartSize [eID];
			startSpeed = BGEffectDefaultStartSpeed [eID];

			particleList [i].startSize = startSize * scale; 
			particleList [i].startSpeed = startSpeed * scale; 
		}
	}

	/// <summary>
	/// Records defaults for every particle system under BGEffect, inactive ones included. The
	/// dictionaries are cleared first so Add never meets an existing key.
	/// </summary>
	private void SaveBGEffectDefault(){
		if (null == BGEffect) {
			return;
		}

		ParticleSystem[] particleList = BGEffect.GetComponentsInChildren<ParticleSystem> (true);
		if (null == particleList) {
			return;
		}

		BGEffectDefaultStartSize.Clear ();
		BGEffectDefaultStartSpeed.Clear ();

		int eID = 0;

		for (int i = 0; i < particleList.Length; i++) {
			eID = particleList [i].GetInstanceID ();
			BGEffectDefaultStartSize.Add ( eID,	particleList[i].startSize);
			BGEffectDefaultStartSpeed.Add ( eID,	particleList[i].startSpeed);
		}
	}
	
	/// <summary>
	/// Returns the story word text for the key, or an empty string when the key is absent.
	/// </summary>
	public static string GetCardMasterTextStory(string strKey)
	{
		if (Data.Master.StoryWordDic.Keys.Contains(strKey))
		{
			return Data.Master.StoryWordDic[strKey];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Same lookup against the tutorial text table, also returning an empty string for a missing
	/// key.
	/// </summary>
	private static string GetCardMasterTextTutorial(string strKey)
	{
		if (Data.Master.TutorialDic.Keys.Contains(strKey))
		{
			return Data.Master.TutorialDic[strKey];
		}
		return string.Empty;
	}

	/// <summary>
	/// Moves val by speed * Time.deltaTime toward min or max and clamps it there. It returns true
	/// on the frame val hits the bound, so the caller can reverse direction.
	/// </summary>
	private static bool UpdatePingPongByDeltaTime(ref float val, float min, float max, float speed, bool isdown)
	{
		bool ispingpongend = false;
		if (isdown)
		{
			val -= speed * Time.deltaTime;
			if (val < min)
			{
				val = min;
				ispingpongend = true;
			}
		}
		else
		{
			val += speed * Time.deltaTime;
			if (val > max)
			{
				val = max;
				ispingpongend = true;
			}
		}
		return ispingpongend;
	}

	/// <summary>
	/// Uses the current tutorial step: step 1 plays the scenario with value 1, step 11 the scenario
	/// with value 2, and step 21 starts the tutorial battle with the card introduction. Other steps
	/// change nothing.
	/// </summary>
	private void ChangeSecenTutorialBattle()
	{
		UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
		param.IsShow_CardIntroduction = false;
		param.IsDestroy_AllDialog = false;

		switch (Wizard.Data.Load.data.user_tutorial.tutorial_step)
		{
		case 1:
			SELECT_QUEST_ID = 0;
			SELECT_CHAPTER = 0;
			SELECT_QUEST_BEFORE_AFTER_INT = 1;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario, param);
			break;
		case 11:
			SELECT_QUEST_ID = 0;
			SELECT_CHAPTER = 0;
			SELECT_QUEST_BEFORE_AFTER_INT = 2;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Scenario, param);
			break;
		case 21:
			param.IsShow_CardIntroduction = true;
			GameMgr.GetIns().SetBattleMgr(new Tutorial3BattleMgr(new Wizard.BattleMgr.WithMulliganTutorialBattleMgrContentsCreator()));
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Battle, param);
			break;
		}
	}

	/// <summary>
	/// Only a tap on the selected row whose ChapterID equals the current tutorial step does
	/// anything. It maps steps 1, 11 and 21 to scenario chapters 1, 2 and 3 with quest 0, opens the
	/// summary and stops the tap hint.
	/// </summary>
	private void OnTouchChapterListTutorial(int chapterindex)
	{
		if ((chapterindex == SelectChapterIndex) &&
		    ( (ChapterDataList[chapterindex].ChapterID == Wizard.Data.Load.data.user_tutorial.tutorial_step)) )
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			int ReadFileID = 0;
			int ReadChapterID = 0;
			switch (Wizard.Data.Load.data.user_tutorial.tutorial_step)
			{
			case 1:
				ReadChapterID = 1;
				break;
			case 11:
				ReadChapterID = 2;
				break;
			case 21:
				ReadChapterID = 3;
				break;
			}

			StartScenarioSummary(ReadFileID, ReadChapterID);

			StopEffectTap();
		}
	}

	/// <summary>
	/// Tapping another row selects it with sound and scroll; tapping the selected row starts quest
	/// selection.
	/// </summary>
	private void OnTouchChapterList(int chapterindex)
	{
		if (chapterindex == SelectChapterIndex)
		{
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			dataMgr.m_BattleType = DataMgr.BattleType.QUEST;

			// The first chapter skips the deck window and uses the default deck whose index equals
			// the selected class ID.
			if (chapterindex == 0)
			{
				int defDeck = dataMgr.SelectedClassCharID; // クラスIDとデフォルトデッキの配列は同じ
				DeckListUI.SelClass = dataMgr.SelectedClassCharID;
				returnDeckSelect(defDeck, true);
			}
			else
			{
				// Other chapters open the deck window filtered to the class's clan and continue in
				// returnDeckSelect when a deck is confirmed.
				int selClan = (int)dataMgr.GetAllClassPrm(dataMgr.SelectedClassCharID).GetClassCharaClanType();
				UIManager.GetInstance().creatDeckWindow(
					this.gameObject,
					false,
					selClan,
					true,
					null);

				deckSelectEnd.OnConfirmed = new System.Action<int, bool, bool>(this.returnDeckSelect);
			}
		}
		else
		{
			SelectChapter(chapterindex, true, true);
		}
	}



	/// <summary>
	/// Fills the quest statics and the player's deck, then sends the quest-start request;
	/// OnQuestBattleRequestFinished continues on success.
	/// </summary>
	private void returnDeckSelect(int selDeck, bool isDefault, bool isBattleEnd = false)
	{
		Wizard.ToolboxGame.UIManager.createInSceneLoading(true, false, true);

		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		// Chapter index 2 becomes chapter 3, which is also saved as the last story chapter.
		SELECT_CHAPTER = SelectChapterIndex + 1;
		Wizard.PlayerPrefsWrapper.SetValue(Wizard.PlayerPrefsWrapper.LAST_STORY_CHAPTER_ID,SelectChapterIndex + 1);
		SELECT_QUEST_ID = dataMgr.SelectedClassCharID;	// デッキ = クラスIDとし、どんなデッキでもクエストIDは変更なし。
		SELECT_QUEST_BEFORE_AFTER_INT = 1;

		// Enemy class and AI level come from the quest master entry for this quest and chapter,
		// and the enemy clan from that class's character record.
		QuestMaster questDetail = Wizard.Data.QuestInfo.data.quest_master.Find(
			delegate(QuestMaster q)
			{
				return ((q.quest_id == SELECT_QUEST_ID) && (q.chapter_id == SELECT_CHAPTER));
			}
		);
		SELECT_QUEST_ENEMY_CLASS_ID = questDetail.enemy_class_id;
		SELECT_QUEST_ENEMY_AI_LEVEL = questDetail.enemy_ai_level;
		ClassCharacter classDevelopment = Data.Master.ClassCharacterList.Find(
			delegate(ClassCharacter ClassData)
			{
				return (int.Parse(ClassData.class_chara_id) == questDetail.enemy_class_id);
			}
		);
		SELECT_QUEST_ENEMY_CLAN_ID = (int)CardBasePrm.ToStrClanType(classDevelopment.clan);

		dataMgr.SetSelectDefDeck(isDefault);
		// Default decks are looked up by index in the default deck tables, custom ones by deck ID;
		// both paths set class, cards and sleeve.
		if (isDefault)
		{
			//デフォルトデッキ
			dataMgr.SetClassId(dataMgr.m_DefaultDeckDataDict[selDeck].GetDeckClassID());
			dataMgr.SetCurrentDeckData(dataMgr.GetDefaultDeckList()[selDeck]);
			dataMgr.SetSleeveId(dataMgr.m_DefaultDeckDataDict[selDeck].GetDeckSleeveID());
		}
		else
		{
			//自作デッキ
			DeckData deckData = dataMgr.GetCustomDeck_UsingDeckId(selDeck);
			dataMgr.SetClassId(deckData.GetDeckClassID());
			dataMgr.SetCurrentDeckData(deckData.GetCardIdList());
			dataMgr.SetSleeveId(deckData.GetDeckSleeveID());
		}
		dataMgr.SetSkinId(dataMgr.GetClassCharaPrm()[dataMgr.GetClassId()].GetSkinId());

		SELECT_QUEST_DECK_ID 		= selDeck;
		SELECT_QUEST_CLASS_ID 		= dataMgr.SelectedClassCharID;

		dataMgr.Load();


		if (NetworkManager == null)
		{
			NetworkManager = Toolbox.NetworkManager;
		}
		QuestStartTask QuestStart = new QuestStartTask();
		// Default decks send the class ID plus 90 (class 2 sends 92); custom decks send the deck
		// ID.
		QuestStart.SetParameter(SELECT_QUEST_ID, SELECT_CHAPTER, isDefault ? SELECT_QUEST_CLASS_ID + 90 : SELECT_QUEST_DECK_ID);
		StartCoroutine(NetworkManager.Connect(QuestStart, new System.Action<Cute.NetworkTask.ResultCode>(OnQuestBattleRequestFinished), BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode));

	}

	/// <summary>
	/// If the quest has an override, applies it, first saving the current skin when isreserve is
	/// set. For example, skin 5 with override 12 saves 5 and sets 12.
	/// </summary>
	public static void CheckAndOverrideSkinID(bool isreserve) {
		if (SKIN_ID_OVERRIDE != 0) {
			if (isreserve) {
				SKIN_ID_RESERVE = GameMgr.GetIns().GetDataMgrIns ().GetSkinId();
			}
			GameMgr.GetIns().GetDataMgrIns ().SetSkinId (SKIN_ID_OVERRIDE);
		}
	}

	/// <summary>
	/// Restores the saved skin and clears both statics; does nothing when no skin was saved.
	/// </summary>
	public static void CheckAndReturnSkinID() {
		if (SKIN_ID_RESERVE != 0) {
			GameMgr.GetIns().GetDataMgrIns ().SetSkinId (SKIN_ID_RESERVE);
			SKIN_ID_RESERVE = 0;
			SKIN_ID_OVERRIDE = 0;
		}
	}

	/// <summary>
	/// Sets up the enemy side from the quest statics, picks the battle field, then shows the
	/// scenario summary and closes the loading screen.
	/// </summary>
	private void OnQuestBattleRequestFinished(NetworkTask.ResultCode successcode)
	{
		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		dataMgr.SetEnemyClassId (SELECT_QUEST_ENEMY_CLASS_ID);
		dataMgr.SetEnemySkinId (dataMgr.GetAllClassPrm(SELECT_QUEST_ENEMY_CLASS_ID).GetSkinId());
		dataMgr.SetCurrentEnemyDeckDataFromAIDeck(SELECT_QUEST_ENEMY_CLAN_ID, SELECT_QUEST_ENEMY_AI_LEVEL);
		dataMgr.SetEnemySleeveId (1);
		dataMgr.LoadEnemyClassData ();
		int Quest3DFieldTypeData = ChapterDataList[SelectChapterIndex].Battle3DFieldID;
		// Field IDs outside 1 to 8 are logged and replaced by 1.
		if (Quest3DFieldTypeData < 1 || Quest3DFieldTypeData > 8) {
			Cute.Toolbox.DebugManager.LogError("AreaSelectUI : fieldID error. fieldID="+Quest3DFieldTypeData);
			Quest3DFieldTypeData = 1;
		}
		dataMgr.SetQuest3DFieldID(Quest3DFieldTypeData);

		StartScenarioSummary(SELECT_QUEST_ID, SELECT_CHAPTER);
		Wizard.ToolboxGame.UIManager.closeInSceneLoading(true);
	}
}
