/*
 * Builds, shows and tears down a modal NGUI dialog window with a title, a text or custom body in a
 * scroll view, up to three buttons, a close button and a dimming back view. Awake applies
 * defaults, wires every button's click handler and creates the back view from a prefab under the
 * UIManager root. Callers then configure it through SetSize, SetText, SetButtonLayout or
 * AddButton, SetReturnMsg, SetButtonDelegate and SetPanelDepth. Update runs a state machine: the
 * first frame plays the open sound, runs queued onFirstUpdate work and starts the fade-in; Close
 * only marks the dialog, and a later frame runs OnClose, then the buttons' destroy actions, then
 * destroys the object. OnDestroy removes the back view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogBase : MonoBehaviour
{	
	/// <summary>
	/// Absolute left/right anchor offsets for button1 when one button is shown: -128 to 128 gives a
	/// 256-unit button centered on its anchor target.
	/// </summary>
	private const int ONE_BUTTON_1BUTTON_LEFT_ANCHOR = -128;
	private const int ONE_BUTTON_1BUTTON_RIGHT_ANCHOR = 128;

	/// <summary>
	/// Two-button layout: button1 spans 8..264 and button2 spans -264..-8, so each is 256 wide with
	/// a 16-unit gap between them.
	/// </summary>
	private const int TWO_BUTTON_1BUTTON_LEFT_ANCHOR = 8;
	private const int TWO_BUTTON_1BUTTON_RIGHT_ANCHOR = 264;

	private const int TWO_BUTTON_2BUTTON_LEFT_ANCHOR = -264;
	private const int TWO_BUTTON_2BUTTON_RIGHT_ANCHOR = -8; 
	
	
	//3 ボタン
	private const int THREE_BUTTON_1BUTTON_LEFT_ANCHOR = -128;
	private const int THREE_BUTTON_1BUTTON_RIGHT_ANCHOR = 128;
	
	private const int THREE_BUTTON_2BUTTON_LEFT_ANCHOR = -398;
	private const int THREE_BUTTON_2BUTTON_RIGHT_ANCHOR = -142;
	
	private const int THREE_BUTTON_3BUTTON_LEFT_ANCHOR = 142;
	private const int THREE_BUTTON_3BUTTON_RIGHT_ANCHOR = 398;
		
	// WebView用のアンカー
	private const int WEBVIEW_ANCHOR_LEFT	= 6;
	private const int WEBVIEW_ANCHOR_BOTTOM	= 10;
	private const int WEBVIEW_ANCHOR_RIGHT	= -6;
	private const int WEBVIEW_ANCHOR_TOP	= -20;

	private const float START_ALPHA = 0;
	/// <summary>
	/// Alpha Awake gives the back view's first sprite; the back view itself is then faded from 0 to
	/// 1 on open, so the visible dimming ends at this value.
	/// </summary>
	private const float BACKVIEW_ALPHA = 0.8f;
	/// <summary>
	/// Seconds used by the open slide and by both open alpha tweens in Update.
	/// </summary>
	private const float OPEN_TIME = 0.3f;

	private const int BATTLELOG_WINDOW_W = 600;
	private const int BATTLELOG_WINDOW_H = 600;
	
	private const int BATTLEMENU_WINDOW_W = 300;
	private const int BATTLEMENU_WINDOW_H = 360;

	/// <summary>
	/// The BATTLE_MENU layout stacks its buttons vertically with these bottom/top offsets: button2
	/// at 212..257, the separator line at 170..180, button1 at 105..150 and button3 at 34..79, each
	/// button 45 units tall.
	/// </summary>
	private const int BATTLEMENU_RETIREBTN_ANCHOR_LEFT = -128;
	private const int BATTLEMENU_RETIREBTN_ANCHOR_RIGHT = 128;
	private const int BATTLEMENU_RETIREBTN_ANCHOR_BOTTOM = 212;
	private const int BATTLEMENU_RETIREBTN_ANCHOR_TOP = 257;
	
	private const int BATTLEMENU_SETTINGBTN_ANCHOR_LEFT = -128;
	private const int BATTLEMENU_SETTINGBTN_ANCHOR_RIGHT = 128;
	private const int BATTLEMENU_SETTINGBTN_ANCHOR_BOTTOM = 105;
	private const int BATTLEMENU_SETTINGBTN_ANCHOR_TOP = 150;
	
	private const int BATTLEMENU_RETURNBTN_ANCHOR_LEFT = -128;
	private const int BATTLEMENU_RETURNBTN_ANCHOR_RIGHT = 128;
	private const int BATTLEMENU_RETURNBTN_ANCHOR_BOTTOM = 34;
	private const int BATTLEMENU_RETURNBTN_ANCHOR_TOP = 79;
	
	private const int BATTLEMENU_SEPERATOR_ANCHOR_LEFT = 16;
	private const int BATTLEMENU_SEPERATOR_ANCHOR_RIGHT = -16;
	private const int BATTLEMENU_SEPERATOR_ANCHOR_BOTTOM = 170;
	private const int BATTLEMENU_SEPERATOR_ANCHOR_TOP = 180;
	
	/// <summary>
	/// Panel depth given to the support dialog opened by the contact button, above every public
	/// depth constant below.
	/// </summary>
	private const int FAQ_DEAPTH = 6100;
	public const int FRIEND_DIALOG_DEPTH = 1000;   // フレンドダイアログのdepth値（ダイアログ生成時に共通利用）
	public const int ERROR_DIALOG_BATTLE = 5000;    // バトルシーン参加中に通信エラーが起こった場合に表示するダイアログのdepth値
	public const int ERROR_DIALOG_MATCHING_DEPTH = 5400;    // マルチマッチング中に通信エラーが起こった場合に表示するダイアログのdepth値
	public const int ERROR_DIALOG_DEPTH = 5500;   // 通信エラー発生時に表示されるダイアログのdepth値
	public const int ERROR_ASSETHANDLE_DIALOG_DEPTH = 6000;   // 通信エラー発生時に表示されるダイアログのdepth値

	//------------------------------
	
	/* タップで出るカードの詳細ダイアログのために必要な変数 */
	/* NULLだったら 詳細ダイアログが出る */
	/* nullじゃなかったら boxに存在するカードなので 詳細ダイアログは出さない*/
	public CardDetailUI cardDetailDialog{get; set;}

	//------------------------------
	// フレンドダイアログ用
	[HideInInspector]
	public NguiObjs InputAreaObjs;
	
	
	/// <summary>
	/// Window background; SetDimensionsFinal resizes it, SetAnchors anchors it, and SetWindowSprite
	/// swaps its atlas and sprite.
	/// </summary>
	[SerializeField]
	public UISprite WindowSprite;
	
	[SerializeField]
	private UISprite WindowFrameSpriteTop;
	
	[SerializeField]
	private UISprite WindowFrameSpriteBottom;
	
	[SerializeField]
	private UIButton CloseButton;
	
	[SerializeField]
	private GameObject TitleObjs;

	[SerializeField]
	private UILabel titleLabel;
	
	[SerializeField]
	private GameObject backViewOriginal;	// 暗転する表示
	/// <summary>
	/// Instance made from backViewOriginal in Awake; it is parented under the UIManager root rather
	/// than this dialog, so OnDestroy must destroy it explicitly.
	/// </summary>
	[HideInInspector]
	public GameObject backView;	// 暗転する表示
	
	/// <summary>
	/// Awake clears its sprite name, and it is deactivated 0.24 s after the first Update, before
	/// the 0.3 s open tween ends.
	/// </summary>
	[SerializeField]
	private GameObject m_firstCollider;
	
	/// <summary>
	/// Returns null and logs when button1 is not assigned.
	/// </summary>
	public UnityEngine.GameObject Btn1GameObject
	{
		get
		{
			if(null != button1)
			{
				return button1.gameObject;
			}				
			Cute.Toolbox.DebugManager.Log("Dialog Panel does not have an OK button.");
			return null;
		}
	}

	[SerializeField]
	private UILabel DetailMsg;
	[SerializeField]
	private GameObject ButtonBase;
	
	[SerializeField]
	public UIButton button1;
	[SerializeField]
	private UILabel button1_Label;
	[SerializeField]
	private UIButton button2;
	[SerializeField]
	private UILabel button2_Label;
	[SerializeField]
	private UIButton button3;
	[SerializeField]
	private UILabel button3_Label;
	
	[SerializeField]
	private UIButton contactButton;
	[SerializeField]
	private UILabel contactButton_Label;
	
	[SerializeField]
	private UISprite buttonLine;
	
	[SerializeField]
	public UISprite titleLine;
	
    [SerializeField]
	private UIRect scrollRect;
	
    [SerializeField]
	private UIRect scrollBarRect;
	
    [SerializeField]
	private UISlider vScrollBar;
	
    [SerializeField]
	private UIScrollView scrollView;

	/// <summary>
	/// When true, Awake sets the dialog and back view alpha to 0 and the OPEN step fades them in
	/// and slides the window.
	/// </summary>
	private bool isOpenAnim = true;

	/// <summary>
	/// Starts at OPEN, the enum's first value, so the first Update after creation runs the open
	/// step.
	/// </summary>
	private DialogScene dialogNowScene;

	private ButtonLayout dialogLayout;

    /// <summary>
    /// GameObject that receives SendMessage calls from the buttons; set with the message names by
    /// SetReturnMsg.
    /// </summary>
    private GameObject returnObj;

	private string returnMsg_Btn1;
	private string returnMsg_Btn2;
	private string returnMsg_Btn3;

    /// <summary>
    /// Invoked at once inside Close, while the dialog is still fully alive.
    /// </summary>
    public Action OnCloseStart;
    /// DialogがDestroyされる前に呼び出されます.
	public Action OnClose;
	/// <summary>
	/// Built by SetButtonDestroyDelegate from the shown buttons' OnDestroy actions and run right
	/// after OnClose, before the object is destroyed.
	/// </summary>
	private Action OnClose_ForSystem;

	/// <summary>
	/// Button callbacks run after SendMessage; button1's runs before the dialog closes, buttons 2
	/// and 3 run theirs after Close has marked it.
	/// </summary>
	public Action onPushButton1;
	public Action onPushButton2;
	public Action onPushButton3;
	public Action onCloseWithoutSelect;
	/// <summary>
	/// Work queued by SetText and run once in the OPEN step; each SetText call adds more closures
	/// instead of replacing them.
	/// </summary>
	private Action onFirstUpdate;

	private string closeMsg;

	/// <summary>
	/// Countdown in the END step; CLOSE sets it to 0.01 s so destruction waits at least one more
	/// frame.
	/// </summary>
	private float timer = 0f;
	private bool backBlackNotCreate = false;
	
	/// <summary>
	/// Only button1 checks this; button2, button3 and the close button always close the dialog.
	/// </summary>
	public bool isNotCloseWindow = false;

	public GameObject InsideObject { get; private set; }
	
	//---Android端末の戻るキー入力判定で、対象のダイアログをCloseできるかどうかを判定するフラグ-----
	public bool IsPossibleToCloseByAndroidBackKey { get; set; }
	
	/// <summary>
	/// Each value indexes Sizes, so the order here and the array order must stay matched.
	/// </summary>
	public enum Size
					{
						// 624 * 360
						S,
						// 850 * 564
						M,
						// 1080 * 504
						L,
						// 1125 * 605
						XL,
						// 600 * 600 バトル戦闘履歴用
						BATTLE_LOG,
						BATTLE_MENU,
					};
	
	private static UnityEngine.Vector2[] Sizes = new UnityEngine.Vector2[]
	{
		new UnityEngine.Vector2( 624, 360 ),
		new UnityEngine.Vector2( 850, 564 ),
		new UnityEngine.Vector2(1080, 504 ),
		new UnityEngine.Vector2(1125, 605 ),
		new UnityEngine.Vector2( 600, 600 ),
		new UnityEngine.Vector2( 300, 360 ),
	};
	
	// ウインドウ名ごとに決まっているパラメータ
	public static readonly Vector3 BATTLELOG_TITLELABEL_POS = new Vector3(0, 16, 0);
	/// <summary>
	/// Fixed values for battle log and battle menu windows; BATTLEMENU_CLOSE_BUTTON_POS is in the
	/// x, y, z, w order that SetCloseButtonAnchors reads as left, right, bottom, top.
	/// </summary>
	public static readonly Vector3 BATTLELOG_WINDOWSPRITE_POS = new Vector3(-250, 0, 0);
	
	public static readonly Vector3 BATTLEMENU_TITLELABEL_POS = new Vector3(0, 30, 0);
	public static readonly Vector4 BATTLEMENU_CLOSE_BUTTON_POS = new Vector4(-53, -7, -52, -7);
	public static readonly Vector3 BATTLEMENU_WINDOWSPRITE_POS = new Vector3(0, 100, 0);
	public static readonly int BATTLEMENU_TITLELABEL_FONT_SIZE = 25;
	
	public UIScrollView ScrollView{get{return scrollView;}}
	
	//-------------------ボタンの効果音

	public Se.TYPE OpenSe { get; set; }
	public Se.TYPE CloseSe { get; set; }
	public Se.TYPE ClickSe_Btn1 { get; set; }
	public Se.TYPE ClickSe_Btn2 { get; set; }
	public Se.TYPE ClickSe_Btn3 { get; set; }

	/// <summary>
	/// Buttons collected by AddButton; SetButtonLayout clears it and _buttonNum together, and
	/// AddButton increments both, so the count matches the list size.
	/// </summary>
	private List<Button> _buttonList = new List<Button>();

	private int _buttonNum = 0;

	/// <summary>
	/// Records whether the scroll panel's bottom anchor currently includes the contact button's
	/// height, so repeated calls with the same visibility don't shift it twice.
	/// </summary>
	private bool _contactButtonShifted = false;

	/// <summary>
	/// Sets default sounds and back-key closability before Awake runs, so later setters override
	/// them.
	/// </summary>
	public DialogBase()
	{
        cardDetailDialog = null;
        OpenSe = Se.TYPE.SYS_DIALOG_OPEN;
        CloseSe = Se.TYPE.SYS_BTN_CANCEL;
		IsPossibleToCloseByAndroidBackKey = true;
	}

	void OnDestroy()
	{
		Destroy(backView);
	}
	/// <summary>
	/// Runs on instantiation, before the creator can configure anything, so it sets a blue
	/// single-button look, size S, a visible close button and a default title.
	/// </summary>
	void Awake()
	{
		this.SetButtonSprite(DialogBase.ButtonSprite.BLUE); 
		this.SetSize(DialogBase.Size.S);
		this.CloseOnOff(true);
		this.SetTitleLabel(Wizard.Data.SystemText.Get("Common_0021"));

		// Clearing first leaves the built-in handler as the first entry; delegates added later by
		// SetButtonDelegate run after it.
		button1.onClick.Clear();
		button1.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(this.ClickSe_Btn1);
			
			// Button1 sends its message whenever returnObj is set, without the empty check buttons
			// 2 and 3 use.
			if (this.returnObj != null) {
				this.returnObj.SendMessage(this.returnMsg_Btn1);
			}

			if (this.onPushButton1 != null) {
				this.onPushButton1();
			}

			if (this.isNotCloseWindow == false) {
			    this.Close();
			}

		}));
		
		button2.onClick.Clear();
		button2.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(this.ClickSe_Btn2);
			
			// Close only changes state, so the message and callback below still run on a live
			// dialog; destruction happens in a later Update.
			this.Close();

			if (this.returnObj != null && !string.IsNullOrEmpty(this.returnMsg_Btn2)) {
				this.returnObj.SendMessage(this.returnMsg_Btn2);
			}
			
			if (this.onPushButton2 != null) {
				this.onPushButton2();
			}
		}));
		
		button3.onClick.Clear();
		button3.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(this.ClickSe_Btn3);
			
			this.Close();

			if (this.returnObj != null && !string.IsNullOrEmpty(this.returnMsg_Btn3)) {
				this.returnObj.SendMessage(this.returnMsg_Btn3);
			}
			
			if (this.onPushButton3 != null) {
				this.onPushButton3();
			}
		}));
		
		this.CloseButton.onClick.Clear();
		this.CloseButton.onClick.Add(new EventDelegate(() => {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(this.CloseSe);
			
			this.Close();

			if (this.returnObj != null && !string.IsNullOrEmpty(this.closeMsg)) {
				this.returnObj.SendMessage(this.closeMsg);
			}
			
			if (this.onCloseWithoutSelect != null) {
				this.onCloseWithoutSelect();
			}
		}));

		// Back view is placed at the UIManager root origin at unit scale and on the dialog's
		// layer.
		if (!this.backBlackNotCreate) {
			this.backView = Instantiate(backViewOriginal) as GameObject;
			this.backView.transform.parent = UIManager.GetInstance().transform;
			this.backView.transform.localPosition = new Vector3(0,0, 0);
			this.backView.transform.localScale = new Vector3(1,1,1);
			this.backView.layer = gameObject.layer;
			this.backView.GetComponent<NguiObjs>().sprites[0].alpha = BACKVIEW_ALPHA;
			// Alpha starts at 0 here so the OPEN step can fade it in.
			if(isOpenAnim)
			{
				TweenAlpha.Begin(this.backView.gameObject, 0.0f, 0.0f);
			}	
		}
		
		// Lets a tap on the dimmed background act as the close button; the close button's onClick
		// list itself is assigned, so delegates later added for closing fire on a background tap
		// too.
		if(null != this.backView && this.CloseButton.gameObject.activeSelf)
		{
			UIButton BackViewButton = NGUITools.AddMissingComponent<UIButton>(this.backView.GetComponentInChildren<UISprite>().gameObject);
			BackViewButton.dragHighlight = false;
			// Hover and pressed colors equal the default so the background never tints when
			// tapped.
			BackViewButton.hover = BackViewButton.defaultColor;
			BackViewButton.pressed = BackViewButton.defaultColor;
			BackViewButton.onClick = this.CloseButton.onClick;
		}
		
		if(isOpenAnim)
		{
			TweenAlpha.Begin(gameObject.gameObject, 0.0f, 0f);
		}
		
		// With no sprite name the collider object shows no art while it stays active.
		UISprite firstCollider = m_firstCollider.GetComponent<UISprite>();
		firstCollider.spriteName = null;

		// Body text defaults to left alignment.
		this.SetTextLabelAlignment(NGUIText.Alignment.Left);
	}
	
	void Update()
	{
        // While the game manager is absent the state machine pauses, so open and close steps wait.
        if (Wizard.ToolboxGame.GameManager == null)
        {
            return;
        }

		switch(dialogNowScene)
		{
			case DialogScene.OPEN:
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(this.OpenSe);
				
				// State moves to WAIT before onFirstUpdate runs, so the open work happens only
				// once.
				dialogNowScene = DialogScene.WAIT;
				if (this.onFirstUpdate != null) {
					this.onFirstUpdate();
				}

				if(isOpenAnim)
				{
					// MoveFrom starts the window 5 units lower and eases it up to its current
					// local position over OPEN_TIME.
					iTween.MoveFrom(gameObject.gameObject, iTween.Hash("y", transform.localPosition.y - 5,
				                                                      "time", OPEN_TIME,
				                                                      "movetopath", false,
				                                                      "islocal", true,
				                                                      "easetype", iTween.EaseType.easeOutCubic));	
	 				TweenAlpha.Begin(gameObject.gameObject, OPEN_TIME, 1.0f);
					
					if(null != this.backView)
					{
						TweenAlpha.Begin(this.backView.gameObject, OPEN_TIME, 1.0f);
					}
				}
				
					StartCoroutine(Timer.DelayMethod(0.24f, () => { m_firstCollider.SetActive(false); }));	
			break;
			
			case DialogScene.WAIT:
			break;
			
			case DialogScene.CLOSE:
			timer = 0.01f;
			// END follows so close callbacks run on a later frame than the one that called Close.
			dialogNowScene = DialogScene.END;
			break;
			
			case DialogScene.END:
			timer -= Time.deltaTime;
			if(timer <= 0)
			{
				if (OnClose != null) {
					OnClose ();
				}

				if (OnClose_ForSystem != null) {
					OnClose_ForSystem ();
				}

				// Destroy is deferred to the end of the frame, so the ERASE state below keeps this
				// branch from running again.
				Destroy(gameObject);
				
				dialogNowScene = DialogScene.ERASE;
			}
			break;
		}
	}
	
	//ダイアログのシーン外部からの取得用
	public DialogScene GetNowScene()
	{
		return(dialogNowScene);
	}
	
	//ダイアログの大きさ指定
	//enumに準拠した大きさにセットする
	public void SetSize(Size s)
	{
		// Casts the enum to an index; for example Size.M reads Sizes[1] and applies 850 by 564.
		var size = DialogBase.Sizes[(int)s];
		SetDimensionsFinal((int)size.x, (int)size.y);
	}

	/// <summary>
	/// Resets scale, sets the window size, then refreshes the anchors of both lines and the scroll
	/// panel so they follow the new size.
	/// </summary>
	private void SetDimensionsFinal(int w, int h)
	{
		this.transform.localScale = new Vector3(1, 1, 1);
		WindowSprite.SetDimensions(w, h);
		buttonLine.ResetAndUpdateAnchors();
		titleLine.ResetAndUpdateAnchors();

		UIPanel panel = scrollView.GetComponent<UIPanel>();
		panel.ResetAndUpdateAnchors();
	}

	// WebView用アンカー設定
	public void SetAnchors()
	{
		WindowSprite.SetAnchor(gameObject, WEBVIEW_ANCHOR_LEFT, WEBVIEW_ANCHOR_BOTTOM, WEBVIEW_ANCHOR_RIGHT, WEBVIEW_ANCHOR_TOP);
	}

	//タイトルラベル設定
	public void SetTitleLabel(string str){
		titleLabel.text = str;
	}

	//タイトルラベルの座標指定
	public void SetTitleLabelPosition(Vector3 localpos)
	{
		titleLabel.transform.localPosition = localpos;
	}
	
	//タイトルラベルフォントサイズ指定
	public void SetTitleLabelFontSize(int inLabelSize)
	{
		titleLabel.fontSize = inLabelSize;
	}
	
	/// <summary>
	/// Vector4 maps to absolute anchor offsets as x left, y right, z bottom, w top.
	/// </summary>
	public void SetCloseButtonAnchors(Vector4 inAnchor)
	{
		UISprite closeBtnUiSprite = CloseButton.GetComponent<UISprite>();
		closeBtnUiSprite.leftAnchor.absolute = (int)inAnchor.x;
		closeBtnUiSprite.rightAnchor.absolute = (int)inAnchor.y;
		closeBtnUiSprite.bottomAnchor.absolute = (int)inAnchor.z;
		closeBtnUiSprite.topAnchor.absolute = (int)inAnchor.w;
	}
	
	//ダイアログ内に生成したオブジェクト指定
	public void SetObj(GameObject obj)
	{
		SetObj (obj, new Vector3(0,0,0));
	}
	
	/// <summary>
	/// Parents the object under the dialog at unit scale on the dialog's layer; InsideObject keeps
	/// only the most recent object passed.
	/// </summary>
	public void SetObj(GameObject obj, Vector3 localPos){
		obj.transform.parent = this.transform;
		obj.transform.localPosition = localPos;	
		obj.transform.localScale = new Vector3(1,1,1);
		obj.layer = gameObject.layer;
		InsideObject = obj;
	}
		
	//ダイアログにテキストを入れてくれる関数
	//引数:使用したいテキスト
	public void SetText(string text, bool isWrapText = false)
	{
		DetailMsg.transform.localPosition = Vector3.zero;
		DetailMsg.gameObject.SetActive(true);
		
		if (!isWrapText) {
			DetailMsg.text = text;
		} else {
			onFirstUpdate += () => {
				DetailMsg.text = Global.GetConvertWrapText (DetailMsg, text);
			};
		}
		
		onFirstUpdate += () => {
			if (scrollView.enabled) {
				scrollView.ResetPosition ();
				scrollView.UpdateScrollbars(true);
			}
		};
	}
	
	private void SetTextLabelAlignment(NGUIText.Alignment align)
	{
		DetailMsg.alignment = align;
	}

	//ボタンの枚数によって表示するボタンを切り替える
	public void SetButtonLayout(ButtonLayout btLayout)
	{
		this.dialogLayout = btLayout;

		_buttonNum = 0;
		_buttonList.Clear();

		Wizard.SystemText st = Wizard.Data.SystemText;

		switch (this.dialogLayout)
		{
			// NONE hides the button area; any Display call later turns it back on.
			case ButtonLayout.NONE:
				this.ButtonBase.SetActive(false);
			break;
			
			case ButtonLayout.OkBtn:
			AddButton(ButtonType.OK);
			break;
			case ButtonLayout.DecisionBtn:
			AddButton(ButtonType.Decision);
			break;
			case ButtonLayout.CloseBtn:
			AddButton(ButtonType.Close);
			break;
			case ButtonLayout.GrayBtn:
			AddButton(ButtonType.Gray);
			break;
			
			case ButtonLayout.RedBtn:
			AddButton(ButtonType.Red);
			break;
			
			case ButtonLayout.YellowBtn:
			AddButton(ButtonType.Yellow);
			break;
			
			case ButtonLayout.BlueBtn_CancelBtn:
			AddButton(ButtonType.Blue, false);
			AddButton(ButtonType.Cancel);
			break;
			
			case ButtonLayout.RedBtn_CancelBtn:
			AddButton(ButtonType.Red, false);
			AddButton(ButtonType.Cancel);
			break;
			
			case ButtonLayout.BlueBtn_GrayBtn:
			AddButton(ButtonType.Blue, false);
			AddButton(ButtonType.Gray);
			break;
			
			case ButtonLayout.BlueBtn_RedBtn:
			AddButton(ButtonType.Blue, false);
			AddButton(ButtonType.Red);
			break;
			case ButtonLayout.BlueBtn_RedBtn_GrayBtn:
			AddButton(ButtonType.Blue, false);
			AddButton(ButtonType.Red, false);
			AddButton(ButtonType.Gray);
			break;
			
			// Battle menu bypasses _buttonList: it lays out three buttons with the current
			// onPushButton callbacks, then replaces the side-by-side anchors with the vertical
			// stack constants.
			case ButtonLayout.BATTLE_MENU:
			this.CloseOnOff (true);
			
			// ボタン
			this.Display_3_Buttons(DialogBase.ButtonSprite.GRAY, st.Get("Common_0209"), Se.TYPE.SYS_BTN_DECIDE, onPushButton1, null,
			                       DialogBase.ButtonSprite.RED, st.Get("Common_0051"), Se.TYPE.SYS_BTN_DECIDE, onPushButton2, null,
			                       DialogBase.ButtonSprite.GRAY, st.Get("Battle_0406"), Se.TYPE.SYS_BTN_CANCEL, onPushButton3, null);
			
			UISprite button2Sprite = this.button2.GetComponent<UISprite>();
			button2Sprite.leftAnchor.absolute = BATTLEMENU_RETIREBTN_ANCHOR_LEFT;
			button2Sprite.rightAnchor.absolute = BATTLEMENU_RETIREBTN_ANCHOR_RIGHT;
			button2Sprite.bottomAnchor.absolute = BATTLEMENU_RETIREBTN_ANCHOR_BOTTOM;
			button2Sprite.topAnchor.absolute = BATTLEMENU_RETIREBTN_ANCHOR_TOP;

			UISprite button1Sprite = this.button1.GetComponent<UISprite>();
			button1Sprite.leftAnchor.absolute = BATTLEMENU_SETTINGBTN_ANCHOR_LEFT;
			button1Sprite.rightAnchor.absolute = BATTLEMENU_SETTINGBTN_ANCHOR_RIGHT;
			button1Sprite.bottomAnchor.absolute = BATTLEMENU_SETTINGBTN_ANCHOR_BOTTOM;
			button1Sprite.topAnchor.absolute = BATTLEMENU_SETTINGBTN_ANCHOR_TOP;

			UISprite button3Sprite = this.button3.GetComponent<UISprite>();
			button3Sprite.leftAnchor.absolute = BATTLEMENU_RETURNBTN_ANCHOR_LEFT;
			button3Sprite.rightAnchor.absolute = BATTLEMENU_RETURNBTN_ANCHOR_RIGHT;
			button3Sprite.bottomAnchor.absolute = BATTLEMENU_RETURNBTN_ANCHOR_BOTTOM;
			button3Sprite.topAnchor.absolute = BATTLEMENU_RETURNBTN_ANCHOR_TOP;

			buttonLine.leftAnchor.absolute = BATTLEMENU_SEPERATOR_ANCHOR_LEFT;
			buttonLine.rightAnchor.absolute = BATTLEMENU_SEPERATOR_ANCHOR_RIGHT;
			buttonLine.bottomAnchor.absolute = BATTLEMENU_SEPERATOR_ANCHOR_BOTTOM;
			buttonLine.topAnchor.absolute = BATTLEMENU_SEPERATOR_ANCHOR_TOP;
			
			break;
		default:
			break;
		}
		
		// Anchor points are edited in place, then ResetAnchors and UpdateAnchors apply them.
		UIRect.AnchorPoint scroll_bottomAnchor = scrollRect.bottomAnchor;
		UIRect.AnchorPoint scrollbar_bottomAnchor = scrollBarRect.bottomAnchor;
		
		// Without buttons the scroll area and its bar reach the window's bottom edge; otherwise
		// they end 8 units above the top of the button line.
		if(btLayout == ButtonLayout.NONE)
		{
			scroll_bottomAnchor.target = scrollbar_bottomAnchor.target = WindowSprite.transform;
			scroll_bottomAnchor.relative = scrollbar_bottomAnchor.relative = 0.0f;
			scroll_bottomAnchor.absolute = 0;
		}
		else
		{
			scroll_bottomAnchor.target = scrollbar_bottomAnchor.target = buttonLine.transform;
			scroll_bottomAnchor.relative = scrollbar_bottomAnchor.relative = 1.0f;
			scroll_bottomAnchor.absolute = -8;
		}
		
		scrollRect.ResetAnchors ();
		scrollRect.UpdateAnchors ();
		scrollBarRect.ResetAnchors ();
		scrollBarRect.UpdateAnchors ();	
	}

	//ボタンのラベルを指定する
	public void SetButtonText(string text_btn1, string text_btn2 = null, string text_btn3 = null){
		if (text_btn1 != null) {
			button1_Label.text = text_btn1;
		}
		if (text_btn2 != null) {
			button2_Label.text = text_btn2;
		}
		if (text_btn3 != null) {
			button3_Label.text = text_btn3;
		}
	}

	//ボタンが押された時に送るメッセージを渡す
	public void SetReturnMsg(GameObject obj, string msg_btn1, string msg_btn2 = "", string msg_btn3 = "", string msg_close = ""){
		this.returnObj = obj;
		this.returnMsg_Btn1 = msg_btn1;
		this.returnMsg_Btn2 = msg_btn2;
		this.returnMsg_Btn3 = msg_btn3;
		this.closeMsg = msg_close;
	}
	
	/// <summary>
	/// Appends to the onClick lists after the built-in handlers from Awake; a close delegate also
	/// fires on a background tap because that list is shared.
	/// </summary>
	public void SetButtonDelegate(EventDelegate method_btn1, EventDelegate method_btn2 = null, EventDelegate method_btn3 = null, EventDelegate methodClose = null)
	{
		EventDelegate.Add (button1.onClick, method_btn1);

		if (method_btn2 != null) {
			EventDelegate.Add (button2.onClick, method_btn2);
		}
			
		if (method_btn3 != null) {
			EventDelegate.Add (button3.onClick, method_btn3);
		}
		
		if (methodClose != null) {
			EventDelegate.Add (CloseButton.onClick, methodClose);
		}
	}
	
	/// <summary>
	/// Null arguments keep the existing callbacks; method_close replaces OnClose, which runs when
	/// the dialog is destroyed, not onCloseWithoutSelect.
	/// </summary>
	public void SetButtonDelegate(Action method_btn1, Action method_btn2 = null, Action method_btn3 = null, Action method_close = null)
	{
		if (method_btn1 != null) {
			onPushButton1 = method_btn1;
		}

		if (method_btn2 != null) {
			onPushButton2 = method_btn2;
		}
		
		if (method_btn3 != null) {
			onPushButton3 = method_btn3;
		}
		
		if (method_close != null) {
			this.OnClose = method_close;
		}
	}

	/// <summary>
	/// Replaces any earlier destroy actions; null entries add nothing because combining a delegate
	/// with null yields the other delegate.
	/// </summary>
	private void SetButtonDestroyDelegate(params Action[] methods)
	{
		OnClose_ForSystem = null;

		foreach (var v in methods) {
			OnClose_ForSystem += v;
		}
	}

	//メニューのボタンを条件によって押せなくする
	public void SetButtonDisable(bool isEnableOK, bool isEnableCancel = false, bool isEnableEtc = false, bool isEnableClose = false)
	{
		UIManager.SetObjectToGrey(this.button1.gameObject, isEnableOK);
		UIManager.SetObjectToGrey(this.button2.gameObject, isEnableCancel);
		UIManager.SetObjectToGrey(this.button3.gameObject, isEnableEtc);
		UIManager.SetObjectToGrey(this.CloseButton.gameObject, isEnableClose);
	}
	
	//ボタンの見た目変更
	//引数の種類に準じたボタンにする
	private void SetButtonSprite(ButtonSprite btn1 = ButtonSprite.BLUE, ButtonSprite btn2 = ButtonSprite.GRAY, ButtonSprite btn3 = ButtonSprite.GRAY)
	{
		button1.normalSprite = button1.hoverSprite = GetButtonString(btn1);
		button1.pressedSprite = GetButtonStringPush(btn1);
		button2.normalSprite = button2.hoverSprite = GetButtonString(btn2);
		button2.pressedSprite = GetButtonStringPush(btn2);
		button3.normalSprite = button3.hoverSprite = GetButtonString(btn3);
		button3.pressedSprite = GetButtonStringPush(btn3);
	}
	
	//ボタンのスプライト選択補助
	private const string spriteButtonBlue = "btn_common_02_m_off";
	private const string spriteButtonBluePush = "btn_common_02_m_on";
	private const string spriteButtonGray = "btn_common_01_m_off";
	private const string spriteButtonGrayPush = "btn_common_01_m_on";
	private const string spriteButtonRed = "btn_common_04_m_off";
	private const string spriteButtonRedPush = "btn_common_04_m_on";
	private const string spriteButtonYellow = "btn_common_03_m_off";
	private const string spriteButtonYellowPush = "btn_common_03_m_on";
	
	//ボタンのスプライト選択補助
	private const string spriteButtonRed_S = "btn_common_04_s_off";
	private const string spriteButtonRedPush_S = "btn_common_04_s_on";
	private const string spriteButtonBlue_S = "btn_common_02_s_off";
	private const string spriteButtonBluePush_S = "btn_common_02_s_on";

	//受け取った列挙型から対応した文字列にして返す
	private string GetButtonString(ButtonSprite style)
	{
		switch (style)
		{
			case ButtonSprite.BLUE: return spriteButtonBlue;
			case ButtonSprite.GRAY: return spriteButtonGray;
			case ButtonSprite.RED: return spriteButtonRed;
			case ButtonSprite.YELLOW: return spriteButtonYellow;
			case ButtonSprite.BLUE_S: return spriteButtonBlue_S;
			case ButtonSprite.RED_S: return spriteButtonRed_S;
			default: return null;
		}
	}
	//受け取った列挙型から対応した文字列にして返す
	private string GetButtonStringPush(ButtonSprite style)
	{
		switch (style)
		{
			case ButtonSprite.BLUE: return spriteButtonBluePush;
			case ButtonSprite.GRAY: return spriteButtonGrayPush;
			case ButtonSprite.RED: return spriteButtonRedPush;
			case ButtonSprite.YELLOW: return spriteButtonYellowPush;
			case ButtonSprite.BLUE_S: return spriteButtonBluePush_S;
			case ButtonSprite.RED_S: return spriteButtonRedPush_S;
			default: return null;
		}
	}
	//ボタン枚数別
	private void Display_1_Button(ButtonSprite sprite_btn1, string text_btn1, Se.TYPE se_btn1, Action onClick_btn1, Action onDestroy_btn1)
	{
		this.ButtonBase.SetActive(true);
		this.button1.gameObject.SetActive(true);
		this.button2.gameObject.SetActive(false);
		this.button3.gameObject.SetActive(false);

		UISprite sprite = this.button1.GetComponent<UISprite>();
		sprite.leftAnchor.absolute = ONE_BUTTON_1BUTTON_LEFT_ANCHOR;
		sprite.rightAnchor.absolute = ONE_BUTTON_1BUTTON_RIGHT_ANCHOR;
		
		SetButtonSprite(sprite_btn1);
		SetButtonText(text_btn1);
		SetButtonSe(se_btn1);
		SetButtonDelegate(onClick_btn1);
		SetButtonDestroyDelegate(onDestroy_btn1);
	}

	/// <summary>
	/// Unpacks a Button entry into the full overload.
	/// </summary>
	private void Display_1_Button(Button btn1)
	{
		Display_1_Button(btn1.Sprite, btn1.Text, btn1.SE, btn1.OnClick, btn1.OnDestroy);
	}
	

	/// <summary>
	/// Shows buttons 1 and 2 side by side and hides button3; button3's sound falls back to the
	/// default decide sound.
	/// </summary>
	private void Display_2_Buttons(ButtonSprite sprite_btn1, string text_btn1, Se.TYPE se_btn1, Action onClick_btn1, Action onDestroy_btn1,
                                   ButtonSprite sprite_btn2, string text_btn2, Se.TYPE se_btn2, Action onClick_btn2, Action onDestroy_btn2)
	{
		this.ButtonBase.SetActive(true);
		this.button1.gameObject.SetActive(true);
		this.button2.gameObject.SetActive(true);
		this.button3.gameObject.SetActive(false);

		UISprite sprite1 = this.button1.GetComponent<UISprite>();
		sprite1.leftAnchor.absolute = TWO_BUTTON_1BUTTON_LEFT_ANCHOR;
		sprite1.rightAnchor.absolute = TWO_BUTTON_1BUTTON_RIGHT_ANCHOR;

		UISprite sprite2 = this.button2.GetComponent<UISprite>();
		sprite2.leftAnchor.absolute = TWO_BUTTON_2BUTTON_LEFT_ANCHOR;
		sprite2.rightAnchor.absolute = TWO_BUTTON_2BUTTON_RIGHT_ANCHOR;

		SetButtonSprite(sprite_btn1, sprite_btn2);
		SetButtonText(text_btn1, text_btn2);
		SetButtonSe(se_btn1, se_btn2);
		SetButtonDelegate(onClick_btn1, onClick_btn2);
		SetButtonDestroyDelegate(onDestroy_btn1, onDestroy_btn2);
	}
	
	private void Display_2_Buttons(Button btn1, Button btn2)
	{
		Display_2_Buttons(btn1.Sprite, btn1.Text, btn1.SE, btn1.OnClick, btn1.OnDestroy,
		                  btn2.Sprite, btn2.Text, btn2.SE, btn2.OnClick, btn2.OnDestroy);
	}

	/// <summary>
	/// Shows all three buttons with button1 in the middle, button2 on one side and button3 on the
	/// other.
	/// </summary>
	private void Display_3_Buttons(ButtonSprite sprite_btn1, string text_btn1, Se.TYPE se_btn1, Action onClick_btn1, Action onDestroy_btn1,
                                   ButtonSprite sprite_btn2, string text_btn2, Se.TYPE se_btn2, Action onClick_btn2, Action onDestroy_btn2,
                                   ButtonSprite sprite_btn3, string text_btn3, Se.TYPE se_btn3, Action onClick_btn3, Action onDestroy_btn3)
	{
		this.ButtonBase.SetActive(true);
		this.button1.gameObject.SetActive(true);
		this.button2.gameObject.SetActive(true);
		this.button3.gameObject.SetActive(true);
		
		UISprite sprite1 = this.button1.GetComponent<UISprite>();
		sprite1.leftAnchor.absolute = THREE_BUTTON_1BUTTON_LEFT_ANCHOR;
		sprite1.rightAnchor.absolute = THREE_BUTTON_1BUTTON_RIGHT_ANCHOR;

		UISprite sprite2 = this.button2.GetComponent<UISprite>();
		sprite2.leftAnchor.absolute = THREE_BUTTON_2BUTTON_LEFT_ANCHOR;
		sprite2.rightAnchor.absolute = THREE_BUTTON_2BUTTON_RIGHT_ANCHOR;

		UISprite sprite3 = this.button3.GetComponent<UISprite>();
		sprite3.leftAnchor.absolute = THREE_BUTTON_3BUTTON_LEFT_ANCHOR;
		sprite3.rightAnchor.absolute = THREE_BUTTON_3BUTTON_RIGHT_ANCHOR;

		SetButtonSprite(sprite_btn1, sprite_btn2, sprite_btn3);
		SetButtonText(text_btn1, text_btn2, text_btn3);
		SetButtonSe(se_btn1, se_btn2, se_btn3);
		SetButtonDelegate(onClick_btn1, onClick_btn2, onClick_btn3);
		SetButtonDestroyDelegate(onDestroy_btn1, onDestroy_btn2, onDestroy_btn3);
	}
	
	private void Display_3_Buttons(Button btn1, Button btn2, Button btn3)
	{
		Display_3_Buttons(btn1.Sprite, btn1.Text, btn1.SE, btn1.OnClick, btn1.OnDestroy,
		                  btn2.Sprite, btn2.Text, btn2.SE, btn2.OnClick, btn2.OnDestroy,
		                  btn3.Sprite, btn3.Text, btn3.SE, btn3.OnClick, btn3.OnDestroy);
	}

	//----新しいボタンセットを試す

	public void AddButton(ButtonType type, bool isReflect = true, string text = null) {
		this._buttonNum++;
		this._buttonList.Add(new Button(type, text));

		if (!isReflect) {
			return;
		}

		if (this._buttonNum == 1) {
			Display_1_Button(_buttonList[0]);
		} else if (this._buttonNum == 2) {
			Display_2_Buttons(_buttonList[0], _buttonList[1]);
		} else {
			Display_3_Buttons(_buttonList[0], _buttonList[1], _buttonList[2]);
		}
	}
	
	/// <summary>
	/// Buttons whose sound is not passed get the decide sound.
	/// </summary>
	private void SetButtonSe(Se.TYPE btn1 = Se.TYPE.SYS_BTN_DECIDE, Se.TYPE btn2 = Se.TYPE.SYS_BTN_DECIDE, Se.TYPE btn3 = Se.TYPE.SYS_BTN_DECIDE)
	{
		this.ClickSe_Btn1 = btn1;
		this.ClickSe_Btn2 = btn2;
		this.ClickSe_Btn3 = btn3;
	}

	//通信エラー用
	public void SetVisibleContactButton(bool isVisible, string errorCode)
	{
		contactButton.gameObject.SetActive(isVisible);
		
		contactButton.onClick.Clear();
		contactButton.onClick.Add(new EventDelegate(() =>
		{
			DialogBase webview = UIManager.GetInstance().CreateSupportDialog(errorCode);
			webview.SetPanelDepth(FAQ_DEAPTH);
			webview.SetPanelSortingOrder(2);
		}));

		contactButton_Label.text = Wizard.Data.SystemText.Get("OtherTop_0007");
		
		UIRect.AnchorPoint scroll_bottomAnchor = scrollView.GetComponent<UIPanel>().bottomAnchor;
		// Shifts the scroll panel's bottom by the contact button collider's height, truncated to
		// int, only when visibility changes: with a height of 60, showing adds 60, showing again
		// adds nothing, hiding subtracts 60.
		if (isVisible != _contactButtonShifted) {
			int shift = (int)contactButton.GetComponent<BoxCollider>().size.y;
			scroll_bottomAnchor.absolute += isVisible ? shift : -shift;
			_contactButtonShifted = isVisible;
		}
	}
	
	/// <summary>
	/// Hands this dialog's vertical scroll bar to another scroll view.
	/// </summary>
	public void AddVScrollBar(UIScrollView view)
	{
		// まず縦スクロールバーを設定する
		view.verticalScrollBar = this.vScrollBar;
		// 次にダイアログ内のマウスホイールイベントを受け取らない様に割り当て解除
		this.scrollView.verticalScrollBar = null;
	}

	/// <summary>
	/// Closes like the close button but plays no sound and sends no closeMsg.
	/// </summary>
	public void CloseWithoutSelect() 
	{
		this.Close();
		
		if (this.onCloseWithoutSelect != null) {
			onCloseWithoutSelect();
		}
	}

	//ダイアログの閉じる処理
	public void Close () 
	{
		dialogNowScene = DialogScene.CLOSE;
		
		UIManager.GetInstance().closeInSceneLoadingMatching ();
		
		if(OnCloseStart != null){
			OnCloseStart();
		}
	}

	//ダイアログのタイトル部分を表示するかどうか
	//enabledがfalseの場合はtitle項目が非表示
	private void TitleOnOff (bool flag) {
		this.TitleObjs.gameObject.SetActive (flag);
	}
	
	//ダイアログの×ボタンの表示切替
	public void CloseOnOff(bool flag)
	{
		this.CloseButton.gameObject.SetActive(flag);
	}

	// ダイアログ横線の非表示
	public void SetButtonLineVisible(bool b)
	{
		buttonLine.gameObject.SetActive(b);
	}

	private void SetTextActive(bool b)
	{
		DetailMsg.gameObject.SetActive(b);
	}

	/// <summary>
	/// Toggles the sprite component, not its GameObject, and skips the write when already in the
	/// wanted state.
	/// </summary>
	public void SetTitleLineVisible(bool visible)
	{
		if (null != titleLine)
		{
			if(titleLine.enabled != visible)
			{
				titleLine.enabled = visible;
			}
		}
	}

	/// <summary>
	/// Each frame sprite is activated or deactivated only when it exists and its state differs.
	/// </summary>
	public void SetWindowFrameVisible(bool visibletop, bool visiblebottom)
	{
		if (null != WindowFrameSpriteTop)
		{
			if(WindowFrameSpriteTop.gameObject.activeSelf != visibletop)
			{
				WindowFrameSpriteTop.gameObject.SetActive(visibletop);
			}
		}
		
		if (null != WindowFrameSpriteBottom)
		{
			if(WindowFrameSpriteBottom.gameObject.activeSelf != visiblebottom)
			{
				WindowFrameSpriteBottom.gameObject.SetActive(visiblebottom);
			}
		}
	}

	/// <summary>
	/// Applies the first atlas whose name matches; with no list or no match the window sprite is
	/// unchanged.
	/// </summary>
	public void SetWindowSprite(string atlasname,string spritename)
	{
		var atlaslist = UIManager.GetInstance().GetAtlasList();
		if(atlaslist == null)
			return;
		
		for(var listcount=0;listcount<atlaslist.Count;++listcount)
		{
			if(atlaslist[listcount].name == atlasname)
			{
				WindowSprite.atlas = atlaslist[listcount];
				WindowSprite.spriteName = spritename;
				break;
			}
		}
	}

	//ウィンドウ画像の座標指定
	public void SetWindowSpritePosition(Vector3 pos)
	{
		WindowSprite.gameObject.transform.localPosition = pos;
	}

	//スクロールビューをアクティブにするかどうか
	//ダイアログ初期生成の時点ではアクティブになっているので非アクティブにしたいときに使用する
	public void SetScrollViewActive(bool b)
	{
		if (scrollView.verticalScrollBar != null) {
			scrollView.verticalScrollBar.gameObject.SetActive(b);
		}
		scrollView.enabled = b;
		
		if (b)
		{
			scrollView.ResetPosition();
			scrollView.UpdateScrollbars(true);
		}
	}

	/// <summary>
	/// Places the transform at the scroll view's origin at unit scale.
	/// </summary>
	public void AttachToScrollView(Transform t)
	{
		t.parent = scrollView.transform;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
	}

	//backblackをなくすためのフラグ
	private void NotCreateBackBlack()
	{
		this.backBlackNotCreate = true;
	}

	//暗転部分を非アクティブにする
	public void InactiveBackView()
	{
		this.backView.SetActive(false);
	}

	//FadeのON/OFF
	//暗転含む
	public void SetFadeButtonEnabled(bool flag)
	{
		if(flag == false)
		{
			this.CloseOnOff(false);
		}
		
		if(null == this.backView)
		{
			return;
		}
		var backViewButton = this.backView.GetComponentInChildren<UIButton>();
		
		if(null == backViewButton)
		{
			return;
		}
		
		backViewButton.enabled = flag;
	}

	/// <summary>
	/// Keeps the back view one depth below the dialog panel so it dims what lies under the dialog
	/// only; called by name through Invoke, so renaming it breaks SetPanelDepth without a compile
	/// error.
	/// </summary>
	void backViewDepth()
	{
		var panel = GetComponent<UIPanel>();
		backView.GetComponent<UIPanel>().depth = panel.depth - 1;
	}
	
	/// <summary>
	/// Example: depth 5500 puts the scroll panel at 5501 and, after 0.1 s, the back view at 5499.
	/// </summary>
	public void SetPanelDepth(int depth)
	{
		var panel = GetComponent<UIPanel>();
		panel.depth = depth;
		
		// ScrollView用のUIPanel
		UIPanel scrollviewpanel = scrollView.GetComponent<UIPanel>();
		scrollviewpanel.depth = depth + 1;
		
		base.Invoke("backViewDepth", 0.1f);
	}
	
	/// <summary>
	/// Gives the dialog, scroll and back view panels the same sorting order; the back view must
	/// exist.
	/// </summary>
	public void SetPanelSortingOrder(int order)
	{
		// ナビゲーションバー対応
		// ナビゲーションとメールボタンの位置に表示するダイアログがレンダーキューの優先度で下回る為、レンダーキュ－の順序の値を調整する
		UIPanel panel = GetComponent<UIPanel>();
		panel.sortingOrder = order;

		// ScrollView用のUIPanel
		UIPanel scrollRectPanel = scrollRect.GetComponent<UIPanel>();
		scrollRectPanel.sortingOrder = order;

		// 背景用のUIPanel
		UIPanel backviewPanel = backView.GetComponent<UIPanel>();
		backviewPanel.sortingOrder = order;
	}
	
	// Depth and sorting order in one call
	public void SetDepthAndSortingOrder(int depth, int order)
	{
		SetPanelDepth(depth);
		SetPanelSortingOrder(order);
	}
	
	// Shows or hides the dialog (a stacked dialog waits hidden until its turn)
	public void SetDisp(bool isDisp)
	{
		gameObject.SetActive(isDisp);
	}
	
	public void SetBackViewLayer(int layer)
	{
		backView.layer = layer;
	}
	
	public void SetBackViewPosition(Vector3 position)
	{
		backView.transform.localPosition = position;
	}

	// ボタン種別ごとの見た目・文言・効果音・処理
	private class Button
	{
		private ButtonType Type { get; set; }
		public ButtonSprite Sprite { get; private set; }
		public string Text { get; private set; }
		public Se.TYPE SE { get; private set; }
		public Action OnClick { get; private set; }
		public Action OnDestroy { get; private set; }

		/// <summary>
		/// Colour-only types set no text, so without a text argument the label keeps whatever it
		/// showed before.
		/// </summary>
		public Button(ButtonType type, string text)
		{
			Type = type;

			Wizard.SystemText st = Wizard.Data.SystemText;

			switch (type)
			{
				case ButtonType.Blue:
				Sprite = ButtonSprite.BLUE;
				SE = Se.TYPE.SYS_BTN_DECIDE;
				break;

				case ButtonType.Red:
				Sprite = ButtonSprite.RED;
				SE = Se.TYPE.SYS_BTN_DECIDE;
				break;

				case ButtonType.Gray:
				Sprite = ButtonSprite.GRAY;
				SE = Se.TYPE.SYS_BTN_CANCEL;
				break;

				case ButtonType.Yellow:
				Sprite = ButtonSprite.YELLOW;
				SE = Se.TYPE.SYS_BTN_DECIDE;
				break;

				case ButtonType.OK:
				Sprite = ButtonSprite.BLUE;
				Text = st.Get("Common_0004");
				SE = Se.TYPE.SYS_BTN_DECIDE;
				break;

				case ButtonType.Decision:
				Sprite = ButtonSprite.BLUE;
				Text = st.Get("Common_0003");
				SE = Se.TYPE.SYS_BTN_DECIDE;
				break;

				case ButtonType.Close:
				Sprite = ButtonSprite.GRAY;
				Text = st.Get("Common_0008");
				SE = Se.TYPE.SYS_BTN_CANCEL;
				break;

				case ButtonType.Cancel:
				Sprite = ButtonSprite.GRAY;
				Text = st.Get("Common_0005");
				SE = Se.TYPE.SYS_BTN_CANCEL;
				break;

				case ButtonType.Retry:
				Sprite = ButtonSprite.BLUE;
				Text = st.Get("Common_0133");
				SE = Se.TYPE.SYS_BTN_DECIDE;
				OnClick = () => {
					UIManager.GetInstance().StartCoroutine(Cute.Toolbox.NetworkManager.Retry());
				};
				// Turned on when the button is created and off again through OnDestroy when the
				// dialog is destroyed.
				Wizard.NetworkUI.GetInstance().SetKeepLastRequest(true);
				OnDestroy = () => {
					Wizard.NetworkUI.GetInstance().SetKeepLastRequest(false);
				};
				break;

				case ButtonType.BackToTitle:
				Sprite = ButtonSprite.GRAY;
				Text = st.Get("Common_0131");
				SE = Se.TYPE.SYS_BTN_CANCEL_TRANS;
				OnClick = () => {
					Wizard.SoftwareReset.exec(null);
				};
				break;

				case ButtonType.BackToHome:
				Sprite = ButtonSprite.GRAY;
				Text = st.Get("Common_0132");
				SE = Se.TYPE.SYS_BTN_CANCEL_TRANS;
				OnClick = () => {
					UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, null);
				};
				break;

				case ButtonType.QuitApplication:
				Sprite = ButtonSprite.GRAY;
				Text = st.Get("Common_0135");
				SE = Se.TYPE.SYS_BTN_CANCEL;
				OnClick = () => {
					Application.Quit();
				};
				break;

				case ButtonType.VersionUp:
				Sprite = ButtonSprite.BLUE;
				Text = st.Get("Common_0136");
				SE = Se.TYPE.SYS_BTN_DECIDE;
				OnClick = () => {
					Cute.Toolbox.NetworkManager.GoToStore();
				};
				// Turned on at creation with no matching OnDestroy reset.
				Wizard.NetworkUI.GetInstance().SetKeepLastRequest(true);
				break;

				case ButtonType.RecommendedList:
				Sprite = ButtonSprite.BLUE;
				Text = st.Get("Common_0134");
				SE = Se.TYPE.SYS_BTN_DECIDE;
				OnClick = () => {
					UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.RECOMMENDED_DEVICE);
				};
				break;

				default:
				break;
			}

			// A caller-supplied label overrides the preset text.
			if (text != null) {
				Text = text;
			}
		}
	}

	public enum ButtonLayout
	{
		NONE,
		OkBtn,
		DecisionBtn,
		CloseBtn,
		GrayBtn,
		RedBtn,
		YellowBtn,
		BlueBtn_CancelBtn,
		RedBtn_CancelBtn,
		BlueBtn_GrayBtn,
		BlueBtn_RedBtn,
		BlueBtn_RedBtn_GrayBtn,
		BATTLE_MENU,
	}

	private enum ButtonSprite
	{
		BLUE,
		GRAY,
		RED,
		YELLOW,
		BLUE_S,
		RED_S,
	}

	public enum ButtonType
	{
		Blue,
		Red,
		Gray,
		Yellow,
		OK,
		Decision,
		Close,
		Cancel,
		Retry,
		BackToTitle,
		BackToHome,
		QuitApplication,
		VersionUp,
		RecommendedList,
	}

	/// <summary>
	/// States run in this order: OPEN for one frame, WAIT until Close, CLOSE for one frame, END
	/// until the timer runs out, ERASE after destruction.
	/// </summary>
	public enum DialogScene
	{
		OPEN,
		WAIT,
		CLOSE,
		END,
		ERASE,
	}
}
