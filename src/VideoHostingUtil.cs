/*
 * Static helpers for recording and live publishing of gameplay video. A singleton MonoBehaviour
 * holds the per-session state: the record and publish mode flags, the open notification dialog and
 * its agreement toggle. Capture control itself goes through VideoHostingManager. Persistent
 * options are single bits of one integer in PlayerPrefsWrapper, read and written only through
 * GetOptionFlagFromPlayerPrefs and SetOptionFlagFromPlayerPrefs. The HUD comes from UIManager and
 * may be absent, so event handlers check it for null before forwarding. AutoPauseVideoHosting and
 * AutoResumeVideoHosting are paired through option bits, so a resume only undoes a pause this code
 * made.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Wizard;


///ビデオシェア
public class VideoHostingUtil : SingletonMonoBehaviour<VideoHostingUtil>
{
    //==================================================
    // VideoHostingで利用
    //==================================================

    //  顔カメラウインドウサイズ
    public const int FACECAMERAWINDOW_WIDTH_DEFAULT = 72;
    public const int FACECAMERAWINDOW_HEIGHT_DEFAULT = 72;

    /// <summary>
    /// Width and height each range from 72 to 400, so the 72-pixel defaults above sit at the lower
    /// bound.
    /// </summary>
    public const float FACECAMERAWINDOW_WIDTH_MIN = 72.0f;
    public const float FACECAMERAWINDOW_WIDTH_MAX = 400.0f;
    public const float FACECAMERAWINDOW_HEIGHT_MIN = 72.0f;
    public const float FACECAMERAWINDOW_HEIGHT_MAX = 400.0f;

    /// <summary>
    /// These initial capacities match how many entries _CacheTagList adds to each list: two, two
    /// and three.
    /// </summary>
    private const int TAGRECORDING_EDITABLE_CAPACITY = 2;
    private const int TAGRECORDING_UNEDITABLE_CAPACITY = 2;
    private const int TAGPUBLISHING_UNEDITABLE_CAPACITY = 3;

    public const int VIDEOHOSTING_DIALOG_OVERLAY_DEPTH = 5000;  //動画配信関連ダイアログ表示の優先度

    public const int VIDEOHOSTING_OPTION_DEFAULT = 1;
    private const int ERROR_DIALOG_DEPTH_OFFSET = 5;
    private const int ERROR_DIALOG_MAX = 100;

    /// <summary>
    /// Session mode flags kept on the singleton instance and reached through the static getters and
    /// setters. Both can be true at once; CheckAndCreateHUD and SetHUDScene then treat the session
    /// as recording, because recording is tested first.
    /// </summary>
    private bool _isRecordModeEnable = false;
    private bool _isPublishModeEnable = false;

    /// <summary>
    /// Inspector-assigned prefab. CreateNicoNicoNotification instantiates a copy and expects an
    /// NguiObjs component with at least three buttons, four labels and one toggle.
    /// </summary>
    [SerializeField]
    private GameObject _niconicoNotifcation;

    /// <summary>
    /// Mirrors the agreement toggle. It decides whether the OK button is enabled and whether
    /// OnClickNicoNicoNotificationOK does anything.
    /// </summary>
    private bool _isNicoNicoAgree = false;

    /// <summary>
    /// Set when the notification dialog opens and cleared by its cancel button. The toggle handler
    /// dereferences it, so the toggle only works while the dialog is held here.
    /// </summary>
    private DialogBase _notificationDialog;

    private int _errorDialogDepthIndex;

    /// <summary>
    /// One shared one-second wait object, reused by every run of CreateVideoHostingSettingDelayed
    /// instead of allocating a new one each time.
    /// </summary>
    private WaitForSeconds _waitObj = new WaitForSeconds(1.0f);

    /// <summary>
    /// Default has the value 1, the same as Home, so SetHUDScene handles Default exactly like Home.
    /// </summary>
    public enum HUDScene
    {
        Title           = 0,
        Home            = 1,
        Battle          = 2,
        BattleResult    = 3,
        RoomMatchRobby  = 4,

        Default         = 1,
    }

    /// <summary>
    /// Each member is a bit position in the integer stored under
    /// PlayerPrefsWrapper.VIDEOHOSTING_FLAGS, from EnemyNameDisplay at bit 0 to IsPublishing at bit
    /// 9. Max, which is 10, is the bound checked before any bit is read or written.
    /// </summary>
    public enum Option
    {
        EnemyNameDisplay = 0,
        RecordPauseInMenu,
        UseRecordingFaceCamera,
        UseRecordingMicrophone,
        UsePublishingFaceCamera,
        UsePublishingMicrophone,
        NicoNicoNotificationAgreement,
        AutoPauseRecording,
        AutoPausePublishing,
        IsPublishing,

        Max
    }

// TagId
#region TagID
    private static List<string> _tagRecordingEditable = new List<string>(TAGRECORDING_EDITABLE_CAPACITY);
    /// <summary>
    /// These static lists are filled once by _CacheTagList. The getters return these same list
    /// objects, so a caller that modifies a returned list changes the cached tags for every later
    /// caller.
    /// </summary>
    private static List<string> _tagRecordingUnEditable = new List<string>(TAGRECORDING_UNEDITABLE_CAPACITY);
    private static List<string> _tagPublishingUnEditable = new List<string>(TAGPUBLISHING_UNEDITABLE_CAPACITY);

    /// <summary>
    /// Set only after a successful fill. Calls made before Data.SystemText exists leave the lists
    /// empty and try again on the next getter call.
    /// </summary>
    private static bool _isTagCached = false;
#endregion

    ///★ 顔カメラウインドウ位置
    public static int GetFaceCameraWindowXDefault()
    {
        // Fixed left offset for the face-camera window; it does not depend on screen size.
        return (40);
    }

    public static int GetFaceCameraWindowYDefault()
    {
        // Measured from the current screen height. For example, a 1080-pixel-high screen gives a
        // default Y of 960.
        return (Screen.height - 120);
    }

    ///■ TagList設定
    private static void _CacheTagList()
    {
		// Fill-once guard. Without it, every call would append the same tags again.
		if ( _isTagCached ){
            return;
        }

        // Text data is not loaded yet, so return without marking the cache. The lists stay empty
        // for this call.
        if (Data.SystemText == null) {
            return;
        }

        SystemText textData = Data.SystemText;

        _tagRecordingUnEditable.Add(textData.Get("VideoHosting_0041"));
		_tagRecordingUnEditable.Add(textData.Get("VideoHosting_0042"));
		_tagRecordingEditable.Add(textData.Get("VideoHosting_0043"));
		_tagRecordingEditable.Add(textData.Get("VideoHosting_0044"));

		// The publishing list reuses the two uneditable recording keys, plus key 0044, which is
		// editable for recording but uneditable here.
		_tagPublishingUnEditable.Add(textData.Get("VideoHosting_0041"));
		_tagPublishingUnEditable.Add(textData.Get("VideoHosting_0042"));
		_tagPublishingUnEditable.Add(textData.Get("VideoHosting_0044"));

        _isTagCached = true;
    }
    ///■ モード設定
    ////RECORDモードON/OFF設定
    public static bool GetRecordModeEnable()
    {
		// The mode flags live on the singleton instance, so the VideoHostingUtil object must exist
		// before any mode getter or setter is called.
		return SingletonMonoBehaviour<VideoHostingUtil>.instance._isRecordModeEnable;
	}
	public static void SetRecordModeEnable ( bool isEnable ) 
	{
		SingletonMonoBehaviour<VideoHostingUtil>.instance._isRecordModeEnable = isEnable;
	}
	////PUBLISHモードON/OFF設定
	public static bool GetPublishModeEnable()
	{
		return SingletonMonoBehaviour<VideoHostingUtil>.instance._isPublishModeEnable;
	}
	public static void SetPublishModeEnable ( bool isEnable ) 
	{
		SingletonMonoBehaviour<VideoHostingUtil>.instance._isPublishModeEnable = isEnable;
	}

    ///☆ PlayerPrefs操作
    ////フラグ取得
    public static bool GetOptionFlagFromPlayerPrefs(Option option)
    {
        // An out-of-range option reads as false without touching the stored flags.
        if(((int)option < 0) || ((int)option >= (int)Option.Max)) { return (false); }
        int oldFlags = PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.VIDEOHOSTING_FLAGS);
        // Tests one bit. For UseRecordingMicrophone (3) the mask is 1 << 3 = 8, so stored flags 12
        // (binary 1100) give true and flags 4 give false.
        if(0 == (oldFlags & (1 << (int)option))) {
            return (false);
        } else {
            return (true);
        }
    }

    ////フラグ書き込み
    public static void SetOptionFlagFromPlayerPrefs(Option option, bool enable)
    {
        if(((int)option < 0) || ((int)option >= (int)Option.Max)) { return; }
        // Read-modify-write of the whole flag word, which keeps the other options' bits. The &
        // 0x1f keeps the shift count within 0 to 31.
        int nowFlags = PlayerPrefsWrapper.GetValue(PlayerPrefsWrapper.VIDEOHOSTING_FLAGS);
        if(enable) {
            nowFlags = nowFlags | (1 << ((int)option & 0x1f));
        } else {
            // Clears only this option's bit. For AutoPausePublishing (8), ~(1 << 8) masks out 256,
            // turning stored flags 300 into 44.
            nowFlags = nowFlags & (~(1 << ((int)option & 0x1f)));
        }
        PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.VIDEOHOSTING_FLAGS, nowFlags);
    }

    ///■ 設定画面オープン
	public static void CreateVideoHostingSetting ()
	{
        // Opens the setting screen on its record-type page, then replaces its title with the text
        // from GetVideoHostingSettingTitle.
        DialogBase dialog = UIManager.GetInstance().createSetting(Wizard.Dialog.Setting.SettingBase.Type.VIDEOHOSTING_SETTING_RECORD);
        dialog.SetTitleLabel(GetVideoHostingSettingTitle());
	}

    ///■ ニコニコ通知画面オープン
	public static void CreateNicoNicoNotification ()
	{
        SystemText textData = Data.SystemText;
        // The dialog is stored on the singleton so the toggle handler can re-enable its first
        // button later and the cancel handler can clear the reference.
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog = UIManager.GetInstance().CreateDialogClose( false );
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetSize(DialogBase.Size.M);
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetTitleLabel(textData.Get("VideoHosting_0037"));
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetButtonText(textData.Get("Common_0004"), textData.Get("Common_0005"));
        // The first button starts disabled. OnClickNicoNicoNotificationAgree enables it once the
        // agreement toggle is checked.
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetButtonDisable(true, false, false, false);
        // The first (blue) button is the confirm path, which acts only when agreement is set. The
        // second button only drops the stored dialog reference.
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.onPushButton1 += OnClickNicoNicoNotificationOK;
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.onPushButton2 += OnNotificationClose;

        // A fresh copy of the prefab is made each time the dialog opens, and SetObj places it in
        // the dialog.
        GameObject instance = Instantiate( SingletonMonoBehaviour<VideoHostingUtil>.instance._niconicoNotifcation ) as GameObject;
        SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetObj( instance );
		NguiObjs nguiObjs = instance.GetComponent<NguiObjs>();
		// Indexes must match the prefab: toggle 0 is the agreement, buttons 0 and 1 open the two
		// URL windows, button 2 is the agree button, and labels 0 to 3 receive the four texts
		// below.
		nguiObjs.toggles[ 0 ].onChange.Add( new EventDelegate( OnClickNicoNicoNotificationAgree ) );
        nguiObjs.buttons[0].onClick.Add(new EventDelegate(OnClickNicoNico));
        nguiObjs.buttons[1].onClick.Add(new EventDelegate(OnClickNicoNama));
        nguiObjs.buttons[2].onClick.Add(new EventDelegate(OnClickNicoNicoNotificationAgreeButton));
        nguiObjs.labels[0].text = textData.Get("VideoHosting_0034");
        nguiObjs.labels[1].text = textData.Get("VideoHosting_0035");
        nguiObjs.labels[2].text = textData.Get("Title_0015");
        nguiObjs.labels[3].text = textData.Get("VideoHosting_0036");

        return;
    }
    /// <summary>
    /// Names for the prefab indexes that CreateNicoNicoNotification uses as literals, in the same
    /// order.
    /// </summary>
    private const int NICONICODIALOG_BUTTON_NICONICO = 0;
    private const int NICONICODIALOG_BUTTON_NICONAMA = 1;
    private const int NICONICODIALOG_BUTTON_AGREE = 2;
    private const int NICONICODIALOG_LABEL_NICONICO = 0;
    private const int NICONICODIALOG_LABEL_NICONAMA = 1;
    private const int NICONICODIALOG_LABEL_AGREE = 2;
    private const int NICONICODIALOG_LABEL_DIALOGBODY = 3;
    private const int NICONICODIALOG_TOGGLE_AGREE = 0;

	/// <summary>
	/// Both link buttons play the decide sound and open a URL window through UIManager; they differ
	/// only in the UrlType passed.
	/// </summary>
	private static void OnClickNicoNico ( ) {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );
		UIManager.GetInstance().CreateOpenURLWindow( UIManager.UrlType.NICONICO );
	}
	private static void OnClickNicoNama ( ) {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );
        UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.NICONICO_PUBLISH);
	}
	private static void OnClickNicoNicoNotificationAgree ( ) {
		// UIToggle.current is the toggle that raised onChange, so this reads its new state. The OK
		// button is then enabled exactly when the toggle is checked.
		SingletonMonoBehaviour<VideoHostingUtil>.instance._isNicoNicoAgree = UIToggle.current.value;
		SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog.SetButtonDisable( ! SingletonMonoBehaviour<VideoHostingUtil>.instance._isNicoNicoAgree, false, false, false );
    }
	private static void OnClickNicoNicoNotificationAgreeButton ( ) {
		// Plays the decide or cancel sound depending on the current agreement state; it changes no
		// state.
		Se.TYPE se = SingletonMonoBehaviour<VideoHostingUtil>.instance._isNicoNicoAgree ? Se.TYPE.SYS_BTN_DECIDE : Se.TYPE.SYS_BTN_CANCEL;
		GameMgr.GetIns().GetSoundMgrIns().PlaySe( se );
	}
    private static void OnClickNicoNicoNotificationOK()
    {
        // Without agreement, the OK click does nothing here. With agreement, the bit is stored,
        // the first-use tips are checked and the setting screen opens one second later.
        if (SingletonMonoBehaviour<VideoHostingUtil>.instance._isNicoNicoAgree){
			SetOptionFlagFromPlayerPrefs(Option.NicoNicoNotificationAgreement, true);
            UIManager.GetInstance().CheckFirstTips(Wizard.FirstTips.TipsType.VideoSharing);
            SingletonMonoBehaviour<VideoHostingUtil>.instance.StartCoroutine(CreateVideoHostingSettingDelayed());
    	}
    }

    static IEnumerator CreateVideoHostingSettingDelayed()
    {
        // Runs as a coroutine on the singleton, so the one-second delay lets the notification
        // dialog finish before the setting screen opens.
        yield return SingletonMonoBehaviour<VideoHostingUtil>.instance._waitObj;
        CreateVideoHostingSetting();
    }

	private static void OnNotificationClose ( ) {
		SingletonMonoBehaviour<VideoHostingUtil>.instance._notificationDialog = null;
    }

    ///■ 各画面のタイトル・説明
    public static string GetVideoHostingSettingTitle()
    {
        SystemText textData = Data.SystemText;
        string title = textData.Get("VideoHosting_0002");
        return title;
    }

    ////録画
    public static string GetRecordingTitle()
    {
        SystemText textData = Data.SystemText;
        // The text template is formatted with the player's name as argument 0 and the current
        // local time as argument 1, written as month/day and 24-hour hour:minute.
        string title = string.Format(textData.Get("VideoHosting_0045"), PlayerStaticData.UserName, System.DateTime.Now.ToString("MM/dd HH:mm"));

        return title;
    }
    public static string GetRecordingDesc()
    {
        SystemText textData = Data.SystemText;
        string desc = textData.Get("VideoHosting_0058");

        return desc;
    }
    public static List<string> GetRecordingTagEditable()
    {
        // Each tag getter fills the cache on first use and returns the shared list. If text data
        // is still missing, it returns the list still empty.
        if (!_isTagCached){
    		_CacheTagList();
        }

        return (_tagRecordingEditable);
    }
    public static List<string> GetRecordingTagUnEditable()
    {
        if (!_isTagCached){
    		_CacheTagList();
    	}

        return (_tagRecordingUnEditable);
    }

    ////配信
    public static string GetPublishingTitle()
    {
        SystemText textData = Data.SystemText;
        // Unlike the recording title, only the player's name is formatted in; no time is added.
        string title = string.Format(textData.Get("VideoHosting_0060"), PlayerStaticData.UserName);
        
        return title;
    }
    public static string GetPublishingDesc()
    {
        SystemText textData = Data.SystemText;
        string desc = textData.Get("VideoHosting_0059");
        
        return desc;
    }

    public static List<string> GetPublishingTagUnEditable()
    {
        if (!_isTagCached){
    		_CacheTagList();
        }

        return (_tagPublishingUnEditable);
    }

    ///■ HUD操作
    public static void CheckAndCreateHUD(HUDScene scene)
    {
        // Recording is checked before publishing, so with both modes on the HUD is built in
        // recording mode. With neither on, any existing HUD is destroyed.
        if (GetRecordModeEnable())
        {
            UIManager.GetInstance().CreateVideoHostingHUD(VideoHostingHUD.HUDMode.Recording);
		    SetHUDScene(scene);
        }
        else if (GetPublishModeEnable())
        {
            UIManager.GetInstance().CreateVideoHostingHUD(VideoHostingHUD.HUDMode.Publishing);
            SetHUDScene(scene);
        }
        else
        {
            UIManager.GetInstance().DestroyVideoHostingHUD();
        }
    }

    public static void SetHUDScene(HUDScene scene)
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();

		// Without a HUD there is nothing to configure.
		if(null == vhHUD){   return;    }

        // These defaults are what every scene gets when neither mode is on: both buttons disabled
        // and the default control-button layer.
        bool enableOfPushPlay = false;
        bool enableOfPushSetting = false;
        int buttonLayer = VideoHostingHUD.CONTROLBUTTON_LAYER_DEFAULT;

        // Home enables both buttons in either mode. Battle, BattleResult and RoomMatchRobby enable
        // both when recording but only the setting button when publishing. Title disables both.
        switch ( scene ){
        case HUDScene.Home :
            if (GetRecordModeEnable())
            {
                enableOfPushPlay = true;
                enableOfPushSetting = true;
            }
            else if (GetPublishModeEnable())
            {
                enableOfPushPlay = true;
                enableOfPushSetting = true;
            }
        break;

        case HUDScene.Battle :
            if (GetRecordModeEnable())
            {
                enableOfPushPlay = true;
                enableOfPushSetting = true;
            }
            else if (GetPublishModeEnable())
            {
                enableOfPushPlay = false;
                enableOfPushSetting = true;
            }
            // Battle is the only scene that moves the control buttons to a different layer, and it
            // does so in any mode.
            buttonLayer = VideoHostingHUD.CONTROLBUTTON_LAYER_BATTLE;
        break;

        case HUDScene.BattleResult :
            if (GetRecordModeEnable())
            {
                enableOfPushPlay = true;
                enableOfPushSetting = true;
            }
            else if (GetPublishModeEnable())
            {
                enableOfPushPlay = false;
                enableOfPushSetting = true;
            }
        break;

        case HUDScene.RoomMatchRobby:
            if (GetRecordModeEnable())
            {
                enableOfPushPlay = true;
                enableOfPushSetting = true;
            }
            else if (GetPublishModeEnable())
            {
                enableOfPushPlay = false;
                enableOfPushSetting = true;
            }
            break;

        case HUDScene.Title :
            if (GetRecordModeEnable())
            {
                enableOfPushPlay = false;
                enableOfPushSetting = false;
            }
            else if (GetPublishModeEnable())
            {
                enableOfPushPlay = false;
                enableOfPushSetting = false;
            }
        break;
        }

        vhHUD.SetPushEnablePlay(enableOfPushPlay);
        vhHUD.SetPushEnableSetting(enableOfPushSetting);
        vhHUD.SetControlButtonLayer(buttonLayer);
    }

    public static void CheckPublishingAndExecAction(Action cbClose)
    {
        // Runs cbClose right away, or, while a publish is live and not paused, only after a
        // warning dialog closes. On the immediate path cbClose is invoked directly, so it must not
        // be null there.
        if(    SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising()
            && (! SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublishingPause() ) )
        {
			SystemText textData = Data.SystemText;
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
			dialog.SetSize( DialogBase.Size.S );
			dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
			dialog.SetTitleLabel( textData.Get( "Common_0021" ) );
			dialog.SetButtonText( textData.Get( "Common_0004" ) );
			dialog.SetText( textData.Get( "VideoHosting_0069" ) , false);
			dialog.SetPanelDepth( VIDEOHOSTING_DIALOG_OVERLAY_DEPTH );
			// Subscribing to OnClose defers the caller's action until the warning is dismissed.
			dialog.OnClose += cbClose;
        }else{
            cbClose();
        }
    }

    ///■ Webview起動
    public static void CheckPublishingAndExecWebView(UIManager.WebViewType webviewtype, System.Action cbWebViewClose)
    {    
        // The web view opens inside the deferred action, so during a live publish it appears only
        // after the warning closes. The optional close callback is attached to the web view's own
        // dialog.
        CheckPublishingAndExecAction(
            ()=>{
                DialogBase dialog = UIManager.GetInstance().OpenWebView(webviewtype);
                if(cbWebViewClose != null) {
                    dialog.OnClose += cbWebViewClose;
                }
                return;
            }
        );
    }

    ///■ 各画面のダイアログ
    public static void CreateDialogInvalidOperationOnPublishing ( ) {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
        dialog.SetSize( DialogBase.Size.S );
        dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
        dialog.SetText( textData.Get( "VideoHosting_0067" ) , false);
        dialog.SetTitleLabel( textData.Get( "Common_0021" ) );
        // Drawn at the overlay depth, like the publishing warning, so it appears above other
        // dialogs.
        dialog.SetPanelDepth(VIDEOHOSTING_DIALOG_OVERLAY_DEPTH);
    }

    public static void CreateDialogPrivacyAccount ( ) {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
        dialog.SetSize( DialogBase.Size.S );
        dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
        dialog.SetTitleLabel( textData.Get( "Common_0021" ) );
        dialog.SetButtonText( textData.Get( "Common_0004" ) );
        // Publishing is checked first. When neither publishing nor recording is active, the dialog
        // opens with no body text set.
        if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising())
        {
            dialog.SetText(textData.Get("VideoHosting_0057"), false);
        }
        else if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording())
        {
            dialog.SetText(textData.Get("VideoHosting_0056"), false);
        }

    }

    public static void CreateDialogAchievementEnter()
    {
        // Shown by CheckVideoHostingAndShowAchievement in place of the achievements screen; it has
        // no callback.
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.S);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetTitleLabel(textData.Get("Common_0021"));
        dialog.SetButtonText(textData.Get("Common_0004"));
        dialog.SetText(textData.Get("VideoHosting_0072"), false);
    }

    // Shows the achievements unless a live broadcast runs (the privacy tab would stop it): then the dialog telling so.
    public static void CheckVideoHostingAndShowAchievement(Action showAchievement)
    {
        if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising() && !SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublishingPause())
        {
            CreateDialogAchievementEnter();
        }
        else
        {
            showAchievement();
        }
    }

    public static void CreateDialogNotSupported()
    {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.S);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetTitleLabel(textData.Get("Common_0021"));
        dialog.SetButtonText(textData.Get("Common_0004"));
        dialog.SetText(textData.Get("VideoHosting_0068"), false);
    }

    public static void CreateDialogPrivacyBuyCrystalEnter(Action cbPushOK)
    {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.S);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetTitleLabel(textData.Get("Common_0021"));
        dialog.SetButtonText(textData.Get("Common_0004"));
        // Body text is chosen by the active session, publishing first; with neither active, no
        // body text is set.
        if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising())
        {
            dialog.SetText(textData.Get("VideoHosting_0054"), false);
        }
        else if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording())
        {
            dialog.SetText(textData.Get("VideoHosting_0052"), false);
        }

        // Delegates run in subscription order, so the session is paused before cbPushOK runs.
        dialog.onPushButton1 += AutoPauseVideoHosting;
        if(cbPushOK != null) {
            dialog.onPushButton1 += cbPushOK;
        }
    }

    public static void CreateDialogPrivacyBuyCrystalExit()
    {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetSize(DialogBase.Size.S);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetTitleLabel(textData.Get("Common_0021"));
        dialog.SetButtonText(textData.Get("Common_0004"));
        if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising())
        {
            dialog.SetText(textData.Get("VideoHosting_0055"), false);
        }
        else if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording())
        {
            dialog.SetText(textData.Get("VideoHosting_0053"), false);
        }

        // Counterpart of CreateDialogPrivacyBuyCrystalEnter: closing this dialog resumes only what
        // AutoPauseVideoHosting marked as auto-paused.
        dialog.OnClose += AutoResumeVideoHosting;
    }

    public static void CreateDialogPrivacyAutoPauseRecordingTitle ( Action cbPushOK ) {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
        dialog.SetSize( DialogBase.Size.S );
        dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
        dialog.SetTitleLabel( textData.Get( "Common_0021" ) );
        dialog.SetButtonText( textData.Get( "Common_0004" ) );
        dialog.SetText( textData.Get( "VideoHosting_0066" ), false );
        // cbPushOK waits until the dialog closes. The recording and publishing versions differ
        // only in their body text key.
        dialog.OnClose += cbPushOK;
    }

    public static void CreateDialogPrivacyAutoPausePublishingTitle ( Action cbPushOK ) {
        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
        dialog.SetSize( DialogBase.Size.S );
        dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
        dialog.SetTitleLabel( textData.Get( "Common_0021" ) );
        dialog.SetButtonText( textData.Get( "Common_0004" ) );
        dialog.SetText( textData.Get( "VideoHosting_0065" ), false );
        dialog.OnClose += cbPushOK;
    }

    ///■ 自動一時停止状態の取得
    public static bool IsAutoPauseRecording()
    {
        // Each reads the bit AutoPauseVideoHosting sets, which marks a pause made by this code
        // rather than by the user.
        return(GetOptionFlagFromPlayerPrefs(Option.AutoPauseRecording));
    }
    public static bool IsAutoPausePublishing()
    {
        return(GetOptionFlagFromPlayerPrefs(Option.AutoPausePublishing));
    }

    ///■ 配信の一時停止、再開
    public static void AutoPauseVideoHosting()
    {
        // Pauses only a running, unpaused session and marks the pause as automatic. Publishing
        // takes priority: if both are running, only the publish is paused and the recording is
        // left alone.
        if(    SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising()
            && (! SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublishingPause())) {
            SingletonMonoBehaviour<VideoHostingManager>.instance.PausePublishing();
            VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.AutoPausePublishing, true);
            return;
        }else if(   SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording()
                 && (! SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecordingPause())) {
            SingletonMonoBehaviour<VideoHostingManager>.instance.PauseRecording();
            VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.AutoPauseRecording, true);
            return;
        }
    }
    public static void AutoResumeVideoHosting()
    {
        // Resumes only a session marked as auto-paused, publishing first. It clears the mark even
        // if the session is no longer paused, so a second call does nothing.
        if(IsAutoPausePublishing()) {
            if(SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublishingPause())
            {
                SingletonMonoBehaviour<VideoHostingManager>.instance.ResumePublishing();
            }
            VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.AutoPausePublishing, false);
        }else if(IsAutoPauseRecording()) {
            if(SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecordingPause())
            {
                SingletonMonoBehaviour<VideoHostingManager>.instance.ResumeRecording();
            }
            VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.AutoPauseRecording, false);
        }
    }

    ///■ 配信の隠し機能
    public static string GetUserNameHidden( string userName ) {
        // Names are masked only while a recording or publish mode is on, and then only if the
        // EnemyNameDisplay bit is off.
        if (GetRecordModeEnable() || GetPublishModeEnable())
        {
			if ( ! GetOptionFlagFromPlayerPrefs( Option.EnemyNameDisplay ) )
	        {
		   	   userName = Data.SystemText.Get("VideoHosting_0046");
	        }
        }

        return userName;
    }

    public static string GetUserIDHidden(string userID)
    {
        // IDs have no display option: in either mode they are always replaced with the masking
        // text.
        if (GetRecordModeEnable() || GetPublishModeEnable()){
			userID = Data.SystemText.Get("VideoHosting_0046");
        }

        return userID;
    }

    ///■ 動画配信のイベント
    ////録画
    public static void OnStartRecording()
    {
        // These session event handlers forward to the HUD when one exists and otherwise do
        // nothing.
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
		if ( null != vhHUD ){	vhHUD.OnStartRecording();	}

        return;
    }
    public static void OnFinishRecording()
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if ( null != vhHUD ){	vhHUD.OnFinishRecording();	}
        // Clears the auto-pause mark so a finished recording cannot be resumed by
        // AutoResumeVideoHosting.
        SetOptionFlagFromPlayerPrefs(Option.AutoPauseRecording, false);

        return;
    }
    public static void OnPauseRecording()
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if ( null != vhHUD ){	vhHUD.OnPauseRecording();	}

        return;
    }
    public static void OnResumeRecording()
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if ( null != vhHUD ){	vhHUD.OnResumeRecording();	}

        return;
    }
	/// <summary>
	/// Upload events have empty bodies, and their video id and URL arguments go unused.
	/// </summary>
	public static void OnStartUploadRecording ( ) {}
	public static void OnFinishUploadRecording ( string strVideoId, string strUrl ) {}

    ////配信
    public static void OnStartPublishing()
    {
        // Stores the publishing face camera and microphone choices in their option bits before
        // switching publish mode on.
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingFaceCamera, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingFaceCameraEnable());
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingMicrophone, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingMicrophoneEnable());

        SetPublishModeEnable(true);

        // The HUD is created directly in publishing mode. The coroutine then waits for it to
        // finish initializing before notifying it.
        UIManager.GetInstance().CreateVideoHostingHUD(VideoHostingHUD.HUDMode.Publishing);

        SingletonMonoBehaviour<VideoHostingUtil>.instance.StartCoroutine(_InitHUDForPublishing());

        // The IsPublishing bit is set here and cleared at the end of OnFinishPublishing.
        VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.IsPublishing, true);

        return;
    }
    public static void OnFinishPublishing(bool isTimeOut)
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if ( null != vhHUD ){	vhHUD.OnFinishPublishing();	}

        {
            // Clears the auto-pause mark so AutoResumeVideoHosting cannot act on a finished
            // publish.
            SetOptionFlagFromPlayerPrefs(Option.AutoPausePublishing, false);
        }

        SystemText textData = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetTitleLabel(textData.Get("Common_0021"));
        // The timeout flag only selects which body text the end-of-publish dialog shows.
        if (isTimeOut){
		dialog.SetText(textData.Get("VideoHosting_0039"), false);
        }else{
		dialog.SetText(textData.Get("VideoHosting_0040"), false);
	}
	dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetPanelDepth(VIDEOHOSTING_DIALOG_OVERLAY_DEPTH);

        VideoHostingUtil.SetOptionFlagFromPlayerPrefs(Option.IsPublishing, false);

        return;
    }
    public static void OnPausePublishing()
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if (null != vhHUD ){	vhHUD.OnPausePublishing();	}

        return;
    }

    ////共通
    public static void OnOpenedView()
	{

		return;
    }
    public static void OnClosedView()
	{
        // On view close, the current publishing face camera and microphone states are saved to the
        // option bits and the adjust switch is refreshed. The child-view variant also plays the
        // cancel sound.
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingFaceCamera, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingFaceCameraEnable());
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingMicrophone, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingMicrophoneEnable());

        FaceCameraAdjustSwitch();

		return;
    }
    public static void OnOpenedChildView()
	{

		return;
    }
    public static void OnClosedChildView()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_CANCEL );
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingFaceCamera, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingFaceCameraEnable());
        SetOptionFlagFromPlayerPrefs(Option.UsePublishingMicrophone, SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingMicrophoneEnable());

        FaceCameraAdjustSwitch();

        return;
    }

    ////ワイプ歪み補正
    public static void OnCameraStartedSession()
	{
        // A new camera session re-evaluates whether the adjust switch should show.
        FaceCameraAdjustSwitch();
    }
    public static void OnCameraStoppedSession()
	{
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();
        if ( null != vhHUD ){
            // When a camera session ends, any adjustment in progress is ended and the switch is
            // hidden, whatever the mode.
            vhHUD.EndFaceCameraAdjust();
            vhHUD.SetFaceCameraAdjustSwitchEnable(false);
        }
    }

    ////ソフトリセット時の処理
    public static void OnSoftwareReset()
	{
        // Pauses the active session first, marking it auto-paused, then turns off the face camera
        // and microphone for both recording and publishing.
        AutoPauseVideoHosting();

        VideoHostingManager vhManager = SingletonMonoBehaviour<VideoHostingManager>.instance;
        vhManager.SetRecordingFaceCameraMicrophoneStatus(false, false);
        vhManager.SetPublishingFaceCameraMicrophoneStatus(false, false);
    }

    ////顔カメラ調整スイッチ表示/非表示切り替え
    public static void FaceCameraAdjustSwitch()
    {
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();		
		if(null == vhHUD){	return;	}

        // The switch shows only when an active mode also has its own face camera on. For example,
        // with publish mode on and only the recording face camera enabled, both values are false
        // and the switch stays hidden.
        bool recordEnabled = ((GetRecordModeEnable())  && (SingletonMonoBehaviour<VideoHostingManager>.instance.GetRecordingFaceCameraEnable()));
        bool publishEnabled = ((GetPublishModeEnable()) && (SingletonMonoBehaviour<VideoHostingManager>.instance.GetPublishingFaceCameraEnable()));

        if(!publishEnabled && !recordEnabled) {
            vhHUD.SetFaceCameraAdjustSwitchEnable(false);
            return;
        }else{
            // Adjustment state is reinitialized every time the switch is shown.
            vhHUD.InitFaceCameraAdjust();
            vhHUD.SetFaceCameraAdjustSwitchEnable(true);
        }

        return;
    }

    ////配信時のHUD処理
    private static IEnumerator _InitHUDForPublishing()
    {
        // The HUD is fetched once before the loop, so it must already exist. The loop then checks
        // once per frame until the HUD reports itself initialized.
        VideoHostingHUD vhHUD = UIManager.GetInstance().GetVideoHostingHUD();

        while(!vhHUD.GetInitialized()){
            yield return null;  // ここで待つ
        }

        // HUD配置が完了するので処理開始
        VideoHostingHUD uiHUD = UIManager.GetInstance().GetVideoHostingHUD();
        // The HUD is fetched again after the wait, then given the publishing start notice before
        // the adjust switch is refreshed.
        uiHUD.OnStartPublishing();
        FaceCameraAdjustSwitch();
    }
}
