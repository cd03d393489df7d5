/*
 * Drives the heads-up display shown while gameplay is being recorded or published, and keeps it in
 * step with VideoHostingManager. Init sets the mode. The manager's start, pause, resume and finish
 * notifications then change the status through _SetStatus. Each change redraws two parts: the
 * blinking "now recording/publishing" popup and the pair of control buttons. The play button waits
 * for DELAY_PLAY_SEC behind a loading overlay before asking the manager to start.
 * SetReqInitFromSystem queues a resync with the manager's state, which runs in the next Update.
 * The self-camera window is handed to VideoHostingHUDFaceCamera, and GetInitialized reports ready
 * only once both components have run Start.
 */
using System;
using UnityEngine;
using Wizard;
using Wizard.Battle.View;
using Wizard.Dialog;
using Wizard.Dialog.Setting;

/// <summary>
/// 動画配信HUDの制御クラス
/// </summary>
public class VideoHostingHUD : MonoBehaviour {
    #region 定数

    /// <summary>
    /// Null hides the popup and both buttons. Recording and Publishing pick the popup text, and
    /// decide whether play calls StartRecording or StartPublishing.
    /// </summary>
    public enum HUDMode {
        Null,
        Recording,
        Publishing
    }

    /// <summary>
    /// Idle shows only the play button. Playing shows the settings button and the pulsing popup.
    /// Pause shows the settings button with the popup hidden.
    /// </summary>
    public enum HUDStatus {
        Idle,
        Playing,
        Pause
    }

    // ボタン押下してから録画・配信開始までのディレイ時間
    private const float DELAY_PLAY_SEC = 0.3f;

    // 録画中・配信中ステータスポップアップのアルファ値
    private const float STATUSPOPUP_ALPHA_MIN = 0.0f;   // 最小値
    private const float STATUSPOPUP_ALPHA_MAX = 1.0f;   // 最大値
    /// <summary>
    /// With the alpha range 0 to 1 and this speed, each fade in or fade out lasts about one second,
    /// so one full blink of the popup takes about two seconds.
    /// </summary>
    private const float STATUSPOPUP_ALPHA_SPEED = 1.0f; // 変化する速度(1秒で1.0)

    // その他
    public static int CONTROLBUTTON_LAYER_DEFAULT;
    /// <summary>
    /// These are static and are written by Awake from layer names, so every instance shares the
    /// values of the most recent Awake.
    /// </summary>
    public static int CONTROLBUTTON_LAYER_BATTLE;

    #endregion

    #region Unity Inspector参照

    // ステータスポップアップ
    [SerializeField]
    private UIPanel _statusPopupPanel;
    [SerializeField]
    private UISprite _statusPopupSprite;
    [SerializeField]
    private UILabel _statusPopupLabel;
    /// <summary>
    /// Current pulse value and direction of the popup fade. ChangeControlPopupStatus resets both on
    /// every mode or status change, so the blink restarts from fully transparent and fading in.
    /// </summary>
    private float _statusPopupAlpha;
    private bool _statusPopupAlphaDown;

    // コントロールボタン
    [SerializeField]
    private GameObject _controlButtonRoot;
    [SerializeField]
    private UIButton _playButton;
    [SerializeField]
    private UILabel _playButtonLabel;
    [SerializeField]
    private UIButton _settingButton;

    // 自分撮りウィンドウ
    [SerializeField]
    private VideoHostingHUDFaceCamera _faceCamera;
    #endregion

    #region プライベートメンバ変数

    // HUD自体のモードとステータス
    private HUDMode _mode;
    /// <summary>
    /// Starts as Idle, the enum's first value, so an Init before any manager notification shows the
    /// play button.
    /// </summary>
    private HUDStatus _status;

    // ボタンを押してから録画・配信開始までの遅延用のコルーチン
    private Coroutine _coroutine;

    // 設定メニューダイアログ
    private DialogBase _menuDialog;

    // 初期化したかどうか
    private bool _isInitialized = false;

    // システム側からの要求で初期化するとき
    private bool _isReqInitFromSystem = false;


    #endregion

    #region Unity MonoBehaviourメソッド

    /// <summary>
    /// The layers are looked up and the buttons moved to the default layer in Awake rather than
    /// Start, so the buttons are already on a known layer if recording begins before Start or Init
    /// run.
    /// </summary>
    void Awake() {
        // 動画配信モードは即座に録画に切り替わる可能性があるため、
        // Initを実行する前にレイヤーを退避させる
        CONTROLBUTTON_LAYER_DEFAULT = LayerMask.NameToLayer("Loading");
        CONTROLBUTTON_LAYER_BATTLE = LayerMask.NameToLayer("FrontUI");
        SetControlButtonLayer(CONTROLBUTTON_LAYER_DEFAULT);
    }

    /// <summary>
    /// Each onClick list is cleared before its handler is added, so the button fires exactly one
    /// delegate. The face camera adjust switch starts disabled. _isInitialized is set last, once
    /// the wiring is done.
    /// </summary>
    void Start() {
        // 再生ボタン
        _playButton.onClick.Clear();
        _playButton.onClick.Add(new EventDelegate(OnClickButtonPlay));
        _playButtonLabel.text = Data.SystemText.Get("VideoHosting_0071");

        // メニューボタン
        _settingButton.onClick.Clear();
        _settingButton.onClick.Add(new EventDelegate(OnClickButtonSetting));

        // 自分撮りウィンドウ
        _faceCamera.SetCallBackOnAdjustStart(OnStartAdjustFaceCameraWindow);
        _faceCamera.SetCallBackOnAdjustEnd(OnEndAdjustFaceCameraWindow);
        SetFaceCameraAdjustSwitchEnable(false);

        // 初期化完了
        _isInitialized = true;
    }

    void OnDestroy() {

    }

    /// <summary>
    /// The popup alpha animates whenever a mode is set, even while the panel is inactive.
    /// </summary>
    void Update() {
        // モードに基づいて配信中レコ中ポップアップを更新
        if (_mode != HUDMode.Null) {
            UpdatePopup();
        }

        // システム側から初期化の要求があったとき
        if (_isReqInitFromSystem) {
            // The resync requested through SetReqInitFromSystem runs here, inside the frame loop,
            // and the flag is cleared afterwards so it runs once per request.
            _InitStatusFromSystem();
            _isReqInitFromSystem = false;
        }
    }

    #endregion


    #region パブリックメソッド

    /// <summary>
    /// 初期化したかどうか
    /// </summary>
    /// <returns>初期化済みかどうか</returns>
    public bool GetInitialized() {
        // Both this object and the face camera must have finished Start before the HUD counts as
        // ready.
        return _isInitialized && _faceCamera.GetInitialized();
    }

    /// <summary>
    /// 初期化リクエストフラグをセット
    /// </summary>
    /// <param name="isReq">初期化リクエストフラグ</param>
    public void SetReqInitFromSystem(bool isReq) {
        _isReqInitFromSystem = isReq;
    }

    /// <summary>
    /// VideoHostingManagerの状態に基づいてHUD状態を初期化する
    /// </summary>
    private void _InitStatusFromSystem() {
        // 録画中・配信中の状態を取得、ステータス
        HUDStatus status = HUDStatus.Idle;
        // Publishing is checked before recording, so if the manager reports both, the HUD shows
        // the publishing pause state. If neither is active, the status stays Idle.
        if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising()) {
            // 配信中
            status = (SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublishingPause()) ? HUDStatus.Pause : HUDStatus.Playing;
        } else if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording()) {
            // 録画中
            status = (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecordingPause()) ? HUDStatus.Pause : HUDStatus.Playing;
        }

        _SetStatus(status);
        VideoHostingUtil.FaceCameraAdjustSwitch();
    }

    /// <summary>
    /// VideoHostingHUDを初期化する
    /// </summary>
    /// <param name="mode">VideoHostingHUDモード</param>
    public void Init(HUDMode mode) {
        // The mode is stored first, because both redraws read it alongside the current status. The
        // face camera Init that follows also ends any adjustment in progress.
        _mode = mode;
        ChangeControlPopupStatus(_mode, _status);
        ChangeControlButtonStatus(_mode, _status);

        // 自分撮りウィンドウ
        _faceCamera.Init();
    }
    
    #endregion

    /// <summary>
    /// HUDの状態を変更する
    /// </summary>
    /// <param name="status">HUDステータス</param>
    private void _SetStatus(HUDStatus status) {
        // This is the single path for status changes, so the popup and the buttons are redrawn
        // together.
        _status = status;
        ChangeControlPopupStatus(_mode, _status);
        ChangeControlButtonStatus(_mode, _status);
    }

    /// <summary>
    /// 設定メニューダイアログを閉じる
    /// </summary>
    public void CloseSettingMenuDialog() {
        // This expects a dialog opened by OnClickButtonSetting in recording mode that is still
        // open, since OnCloseButtonSetting sets the field back to null.
        _menuDialog.Close();
    }

    /// <summary>
    /// 録画・配信中パネルの状態を変更する
    /// </summary>
    /// <param name="mode">HUD表示モード</param>
    /// <param name="status">HUDステータス</param>
    private void ChangeControlPopupStatus(HUDMode mode, HUDStatus status) {
        // 録画中・配信中表示パネルの可否
        bool isEnablePopup = status == HUDStatus.Playing;

        // モードごとに見え方を変更
        switch (mode) {
        // Null only hides the panel and leaves the sprite, label and alpha as they were.
        case HUDMode.Null:
            _statusPopupPanel.gameObject.SetActive(false);
            break;
        case HUDMode.Recording:
            {
                // 録画モードの場合
                _statusPopupSprite.spriteName = "panel_11";
                _statusPopupLabel.text = Data.SystemText.Get("VideoHosting_0028");
                // The panel alpha and the pulse value are both set to the minimum, so the panel
                // does not flash at the old alpha before the next UpdatePopup.
                _statusPopupPanel.alpha = STATUSPOPUP_ALPHA_MIN;
                _statusPopupAlpha = STATUSPOPUP_ALPHA_MIN;
                _statusPopupAlphaDown = false;
                // The panel is only shown while Playing. While paused it stays hidden, though its
                // text is already set.
                _statusPopupPanel.gameObject.SetActive(isEnablePopup);
            }
            break;
        case HUDMode.Publishing:
            {
                // 配信モードの場合
                _statusPopupSprite.spriteName = "panel_11";
                _statusPopupLabel.text = Data.SystemText.Get("VideoHosting_0029");
                _statusPopupPanel.alpha = STATUSPOPUP_ALPHA_MIN;
                _statusPopupAlpha = STATUSPOPUP_ALPHA_MIN;
                _statusPopupAlphaDown = false;
                _statusPopupPanel.gameObject.SetActive(isEnablePopup);
            }
            break;
        }

    }

    /// <summary>
    /// コントロールボタンの状態を変更する
    /// </summary>
    /// <param name="mode">HUD表示モード</param>
    /// <param name="status">HUDステータス</param>
    private void ChangeControlButtonStatus(HUDMode mode, HUDStatus status) {
        // それぞれ状態を判定
        bool isEnablePlayButton = mode != HUDMode.Null && status == HUDStatus.Idle;
        // Worked cases: Recording with Idle shows play and hides settings. Recording with Pause
        // hides play and shows settings. Null hides both.
        bool isEnableSettingButton = mode != HUDMode.Null && !isEnablePlayButton;

        // 更新！
        _playButton.gameObject.SetActive(isEnablePlayButton);
        // Visibility comes from mode and status, while greying comes from each button's enabled
        // flag set through SetPushEnablePlay and SetPushEnableSetting. A hidden button can
        // therefore still carry the grey state.
        UIManager.SetObjectToGrey(_playButton.gameObject, !_playButton.enabled);
        _settingButton.gameObject.SetActive(isEnableSettingButton);
        UIManager.SetObjectToGrey(_settingButton.gameObject, !_settingButton.enabled);
    }

    /// <summary>
    /// コントロールボタンのレイヤーを変更する
    /// </summary>
    /// <param name="layer">レイヤー番号</param>
    public void SetControlButtonLayer(int layer) {
        MotionUtils.SetLayerAll(_controlButtonRoot, layer);
    }

    /// <summary>
    /// 再生ボタンの押下可否を変更する
    /// </summary>
    /// <param name="isEnable">押下可否</param>
    public void SetPushEnablePlay(bool isEnable) {
        // An unchanged value returns early, which skips a redundant redraw of both buttons.
        if (_playButton.enabled == isEnable) {
            return;
        }
        _playButton.enabled = isEnable;
        ChangeControlButtonStatus(_mode, _status);
    }

    /// <summary>
    /// メニューボタンの押下可否を変更する
    /// </summary>
    /// <param name="isEnable">押下可否</param>
    public void SetPushEnableSetting(bool isEnable) {
        if (_settingButton.enabled == isEnable) {
            return;
        }
        _settingButton.enabled = isEnable;
        ChangeControlButtonStatus(_mode, _status);
    }

    /// <summary>
    /// 録画・配信中ポップアップを更新する
    /// </summary>
    private void UpdatePopup() {
        // アルファ値を更新
        if (UpdatePingPongByDeltaTime(ref _statusPopupAlpha, 
            STATUSPOPUP_ALPHA_MIN, STATUSPOPUP_ALPHA_MAX, 
            STATUSPOPUP_ALPHA_SPEED, _statusPopupAlphaDown)) {
            // 変化の向きを反転
            _statusPopupAlphaDown = !_statusPopupAlphaDown;
        }
        // The panel follows the pulse value every frame. Direction flips only on the frame the
        // value hits a limit.
        _statusPopupPanel.alpha = _statusPopupAlpha;
    }

    /// <summary>
    /// 指定した変数をPingPongさせる
    /// 変化した時の値がしきい値に達していたらtrue
    /// </summary>
    private static bool UpdatePingPongByDeltaTime(ref float val, float min, float max, float speed, bool isdown) {
        // Worked example with val 0.9, speed 1 and deltaTime 0.2 rising: val becomes 1.1, is
        // clamped to 1.0, and the method returns true, so UpdatePopup starts fading down on the
        // next frame.
        bool retValue = false;
        if (isdown) {
            val -= speed * Time.deltaTime;
            if (val < min) {
                val = min;
                retValue = true;
            }
        } else {
            val += speed * Time.deltaTime;
            if (val > max) {
                val = max;
                retValue = true;
            }
        }
        return retValue;
    }

    #region 自分撮りカメラ

    /// <summary>
    /// 自分撮りウィンドウを初期化
    /// </summary>
    public void InitFaceCameraAdjust() {
        // This re-applies the stored window position and size and ends any adjustment in progress,
        // the same as the face camera part of Init.
        _faceCamera.Init();
    }

    /// <summary>
    /// 自分撮りウィンドウの調整を終了する
    /// </summary>
    public void EndFaceCameraAdjust() {
        _faceCamera.EndAdjustFaceCameraWindow();
    }

    /// <summary>
    /// 自分撮りウィンドウへの切り替えスイッチの押下可否を変更する
    /// </summary>
    /// <param name="isEnable">押下可否</param>
    public void SetFaceCameraAdjustSwitchEnable(bool isEnable) {
        _faceCamera.SetAdjustSwitchEnable(isEnable);
    }

    /// <summary>
    /// 自分撮りウィンドウへの切り替えスイッチの押下可否を取得する
    /// </summary>
    public bool GetFaceCameraAdjustSwitchEnable() {
        return _faceCamera.GetAdjustSwitchEnable();
    }

    #endregion

    #region ボタンイベント

    /// <summary>
    /// 再生ボタンを押した時のリスナ
    /// </summary>
    private void OnClickButtonPlay() {
        // A pending delayed start is stopped first, so several taps within DELAY_PLAY_SEC restart
        // the wait and lead to a single start call.
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        if (_coroutine != null) {
            // 実行中のコルーチンをキャンセル
            StopCoroutine(_coroutine);
            _coroutine = null;
        }

        // ローディングを表示してから録画・配信開始
        UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
        // The loading overlay covers the wait, and _DelayPlay closes it again.
        _coroutine = StartCoroutine(Timer.DelayMethod(DELAY_PLAY_SEC, _DelayPlay));
    }
    /// <summary>
    /// Any mode other than Recording, Null included, goes to StartPublishing. The HUD status is not
    /// changed here; it waits for the manager's OnStart notification.
    /// </summary>
    private void _DelayPlay() {
        // ローディングを非表示にして録画開始
        UIManager.GetInstance().closeInSceneCenterLoading(true);

        // 録画・配信の開始
        if (_mode == HUDMode.Recording) {
            // 録画モードの実行開始
            SingletonMonoBehaviour<VideoHostingManager>.instance.StartRecording();
        } else {
            // 配信モードの実行開始
            SingletonMonoBehaviour<VideoHostingManager>.instance.StartPublishing();
        }
    }

    /// <summary>
    /// 設定ボタンを押した時のリスナ
    /// </summary>
    private void OnClickButtonSetting() {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        // Recording opens a local settings dialog and keeps a reference so it can be closed later.
        // Publishing leaves the menu to VideoHostingManager.
        if (_mode == HUDMode.Recording) {
            // 録画モードのメニューダイアログを表示する
            _menuDialog = UIManager.GetInstance().createSetting(SettingBase.Type.VIDEOHOSTING_MENU_RECORD);
            _menuDialog.SetTitleLabel(Data.SystemText.Get("VideoHosting_0047"));
            // The close hook clears _menuDialog, which CloseSettingMenuDialog relies on.
            _menuDialog.OnClose += OnCloseButtonSetting;
        } else {
            // 配信モードのメニューダイアログを表示する
            SingletonMonoBehaviour<VideoHostingManager>.instance.ShowPublishingMenu();
        }
    }
    private void OnCloseButtonSetting() {
        _menuDialog = null;
    }

    private void OnStartAdjustFaceCameraWindow() {
    }

    private void OnEndAdjustFaceCameraWindow() {
    }

    #endregion

    #region 動画配信機能からのコールバック

    /// <summary>
    /// 録画を開始した時の通知を受け取る
    /// </summary>
    public void OnStartRecording() {
        // Each manager notification below only maps its event onto a HUDStatus. _SetStatus then
        // redraws the popup and the buttons.
        _SetStatus(HUDStatus.Playing);
    }

    /// <summary>
    /// 録画を終了した時の通知を受け取る
    /// </summary>
    public void OnFinishRecording() {
        _SetStatus(HUDStatus.Idle);
    }

    /// <summary>
    /// 録画を一時停止した時の通知を受け取る
    /// </summary>
    public void OnPauseRecording() {
        _SetStatus(HUDStatus.Pause);
    }

    /// <summary>
    /// 録画を再開した時の通知を受け取る
    /// </summary>
    public void OnResumeRecording() {
        _SetStatus(HUDStatus.Playing);
    }

    /// <summary>
    /// 配信を開始した時の通知を受け取る
    /// </summary>
    public void OnStartPublishing() {
        _SetStatus(HUDStatus.Playing);
    }

    /// <summary>
    /// 配信を終了した時の通知を受け取る
    /// </summary>
    public void OnFinishPublishing() {
        _SetStatus(HUDStatus.Idle);
        // On finishing publishing, the adjust switch is also turned off, so the self-camera window
        // can no longer be clicked into adjust mode.
        SetFaceCameraAdjustSwitchEnable(false);
    }

    /// <summary>
    /// 配信を一時停止した時の通知を受け取る
    /// </summary>
    public void OnPausePublishing() {
        _SetStatus(HUDStatus.Pause);
    }

    #endregion
}
