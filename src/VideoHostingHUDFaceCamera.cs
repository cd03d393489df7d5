/*
 * Places, moves and resizes a self-camera window overlay. Its position and size are stored in
 * VideoHostingManager through the private wrapper methods. Clicking the window enters adjust mode,
 * which blocks battle and global touch input and shows an OK/reset panel plus a corner thumb.
 * Dragging the window moves it, and dragging the thumb resizes it. Update stores the offset
 * between the cursor and each object on mouse-down, so a drag keeps the grab point instead of
 * snapping the object's pivot to the cursor. CheckAdjustBaseParam captures the window rectangle
 * and thumb position that resizing is measured from, and sets the thumb's allowed range. It runs
 * when adjust starts, after a window drag and after a reset.
 */
using System;
using UnityEngine;
using Wizard;
using Wizard.Battle.View;

/// <summary>
/// 動画配信HUDの自分撮りウィンドウ制御クラス
/// </summary>
public class VideoHostingHUDFaceCamera : MonoBehaviour {
  #region 定数

  // 自分撮りウィンドウの配置余白X軸(左)
  private const int FACECAMERAWINDOW_MARGIN_X_LEFT = 20;
  // 自分撮りウィンドウの配置余白X軸(右)
  private const int FACECAMERAWINDOW_MARGIN_X_RIGHT = 20;
  // 自分撮りウィンドウの配置余白Y軸(上)
  private const int FACECAMERAWINDOW_MARGIN_Y_TOP = 20;
  // 自分撮りウィンドウの配置余白Y軸(下)
  private const int FACECAMERAWINDOW_MARGIN_Y_BOTTOM = 90;
  // 自分撮りウィンドウのボーダ分サイズ増加X
  private const int FACECAMERAWINDOW_BG_MARGIN_X = 40;
  // 自分撮りウィンドウのボーダ分サイズ増加Y
  private const int FACECAMERAWINDOW_BG_MARGIN_Y = 40;

  #endregion

  #region Unity Inspector参照

  // 自分撮りウィンドウ
  [SerializeField]
  private Transform _faceCameraWindowTrans;
  [SerializeField]
  private BoxCollider _faceCameraWindowCollision;
  [SerializeField]
  private UISprite _faceCameraWindowSprite;

  // 自分撮りウィンドウ調整
  private bool _isAdjustFaceCameraWindow;
  [SerializeField]
  private GameObject _adjustFaceCameraRoot;
  [SerializeField]
  private Transform _adjustFaceCameraThumbTrans;
  [SerializeField]
  private UIButton _adjustFaceCameraWindowOKButton;
  [SerializeField]
  private UILabel _adjustFaceCameraWindowOKLabel;
  [SerializeField]
  private UIButton _adjustFaceCameraWindowResetButton;
  [SerializeField]
  private UILabel _adjustFaceCameraWindowResetLabel;

  #endregion
  /// <summary>
  /// These are invoked at the end of StartAdjustFaceCameraWindow and EndAdjustFaceCameraWindow.
  /// Each setter replaces the previous callback rather than adding to it.
  /// </summary>
  private Action _cbOnStartAdjust;
  private Action _cbOnEndAdjust;

  #region プライベートメンバ変数
  /// <summary>
  /// Snapshot taken by CheckAdjustBaseParam. Thumb drags compute the new size as the snapshot size
  /// plus the thumb's distance from the snapshot position, and clamp the thumb to the two limit
  /// corners.
  /// </summary>
  private Vector3 _adjustBaseParamThumbPosScr = Vector2.zero;
  private Rect _adjustBaseParamWindowRect = new Rect(0, 0, 0, 0);
  private Vector2 _adjustBaseParamThumbPosLimitTL = Vector2.zero;
  private Vector2 _adjustBaseParamThumbPosLimitBR = Vector2.zero;
  /// <summary>
  /// Screen-space offsets from the cursor to the thumb and to the window pivot, recorded by Update
  /// on mouse-down and added back to the cursor position during drags.
  /// </summary>
  private Vector2 _touchOffsetThumScr = Vector2.zero;
  private Vector2 _touchOffsetWindowScr = Vector2.zero;

  // その他
  private bool _initialized = false;

  #endregion

  #region Unity MonoBehaviourメソッド

  /// <summary>
  /// Click and drag handlers are wired in Awake, so they exist before the HUD's Start registers its
  /// adjust callbacks.
  /// </summary>
  void Awake() {
    // 自分撮り調整
    _adjustFaceCameraWindowOKButton.onClick.Clear();
    _adjustFaceCameraWindowOKButton.onClick.Add(new EventDelegate(OnClickButtonFaceOK));
    _adjustFaceCameraWindowResetButton.onClick.Clear();
    _adjustFaceCameraWindowResetButton.onClick.Add(new EventDelegate(OnClickButtonFaceReset));
    SystemText systemText = Data.SystemText;
    _adjustFaceCameraWindowOKLabel.text = systemText.Get("Common_0003");
    _adjustFaceCameraWindowResetLabel.text = systemText.Get("VideoHosting_0070");

    // 自分撮りウィンドウイベントリスナ登録
    UIEventListener listener = _faceCameraWindowTrans.GetComponent<UIEventListener>();
    listener.onClick = OnClickButtonFace;
    listener.onDrag = OnDragButtonFace;

    // 自分撮りウィンドウ調整
    listener = _adjustFaceCameraThumbTrans.GetComponent<UIEventListener>();
    listener.onDrag = OnDragFaceCameraThumb;
  }

  void Start() {
    // 画面解像度とカメラサイズに応じて背景のスケールを設定
    UIRoot parent = NGUITools.FindInParents<UIRoot>(gameObject);
    // Worked example: with activeHeight 720 on a 1440-pixel-high screen and an orthographicSize of
    // 1, sy is 0.5 and the background sprite is scaled by half.
    float sy = (float)parent.activeHeight / Screen.height;
    sy *= UIManager.GetInstance().getCamera().orthographicSize;
    _faceCameraWindowSprite.transform.localScale = new Vector3(sy, sy, 1);

    // ウィンドウ設定をリセット
    ResetFaceCameraWindow();
    // Reset writes the default position and size into the manager, and Init then reads them back.
    // Every Start therefore starts from the defaults and leaves adjust mode off.
    Init();

    _initialized = true;
  }

  void OnDestroy() {
  }

  void Update() {
    // Only the moment the button goes down is used, so the offsets stay fixed for the whole drag
    // that follows.
    if (Input.GetMouseButtonDown(0)) {
      // マウスオフセットを保存
      _touchOffsetThumScr = (Vector2)(UIManager.GetInstance().getCamera().WorldToScreenPoint(_adjustFaceCameraThumbTrans.position) - Input.mousePosition);
      _touchOffsetWindowScr = (Vector2)(UIManager.GetInstance().getCamera().WorldToScreenPoint(_faceCameraWindowTrans.position) - Input.mousePosition);
    }
  }
  #endregion


  #region パブリックメソッド

  /// <summary>
  /// VideoHostingHUDFaceCameraを初期化する
  /// </summary>
  public void Init() {
    // Ending adjustment here also re-enables touch input and fires the end callback, even when no
    // adjustment was active.
    EndAdjustFaceCameraWindow();

    // ウィンドウ設定を取得
    int x = GetFaceCameraWindowX();
    int y = GetFaceCameraWindowY();
    int w = GetFaceCameraWindowW();
    int h = GetFaceCameraWindowH();

    // ウィンドウ座標
    Vector3 scrpos = new Vector3(x - FACECAMERAWINDOW_MARGIN_X_LEFT, y + FACECAMERAWINDOW_MARGIN_Y_TOP, 0);
    // The stored X and Y sit 20 pixels right of and 20 pixels below the pivot. Example: stored
    // (100, 600) places the pivot at screen (80, 620), with y increasing upward.
    _faceCameraWindowTrans.position = UIManager.GetInstance().getCamera().ScreenToWorldPoint(scrpos);
    _faceCameraWindowCollision.size = new Vector3(w, h, 0);
    // The collider is centred at half the size to the right and below, so it extends right and
    // down from the top-left pivot.
    _faceCameraWindowCollision.center = new Vector3(w * 0.5f, -h * 0.5f, 0);
    // The background sprite is 40 pixels wider and taller than the stored size, leaving room for
    // its border around the camera image.
    _faceCameraWindowSprite.width = w + FACECAMERAWINDOW_BG_MARGIN_X;
    _faceCameraWindowSprite.height = h + FACECAMERAWINDOW_BG_MARGIN_Y;

    // サムの位置更新
    UpdateFaceCameraThumbPosToWindow();
  }

 /// <summary>
 /// 自拍窗口的调整开关是否可操作
 /// </summary>
 /// <param name="isEnable">控制开关是否可操作</param>
  public void SetAdjustSwitchEnable(bool isEnable) {
    // The switch is the active state of the collider's GameObject, and the early return avoids a
    // redundant SetActive.
    if (_faceCameraWindowCollision.gameObject.activeSelf == isEnable) {
      return;
    }
    _faceCameraWindowCollision.gameObject.SetActive(isEnable);
  }

  /// <summary>
  /// 自拍窗口的调整开关是否启用
  /// </summary>
  /// <returns>控制开关是否可操作</returns>
  public bool GetAdjustSwitchEnable() {
    // This reads activeSelf, so it can report true while a parent object is inactive.
    return _faceCameraWindowCollision.gameObject.activeSelf;
  }

  /// <summary>
  /// 是否在调整自拍窗口
  /// </summary>
  /// <returns>是否在调整自拍窗口</returns>
  public bool GetAdjustFaceCamera() {
    return _isAdjustFaceCameraWindow;
  }

  #endregion

  #region プライベートメソッド

  /// <summary>
  /// Each link of the battle chain is null-checked, so outside a battle only the global input
  /// manager is switched.
  /// </summary>
  private void _SetTouchEnable(bool isEnable) {
    // バトルが読み込まれていたら、キャラ移動の入力を切り替える
    BattleMgrBase battleMgr = BattleMgrBase.GetIns();
    if (battleMgr != null) {
      BattlePlayer player = battleMgr.BattlePlayer;
      if (player != null) {
        BattlePlayerView battlePlayerView = player.PlayerBattleView;
        if (battlePlayerView != null) {
          battlePlayerView.SetTouchable(isEnable);
        }
      }
    }
    // タッチ入力を切り替える
    GameMgr.GetIns().GetInputMgrIns().SetInputEnable(isEnable);
  }

  /// <summary>
  /// 自分配信ウィンドウ調整を開始する
  /// </summary>
  public void StartAdjustFaceCameraWindow() {
    // バトル動作中なら、キャラ移動の入力を禁止する
    _SetTouchEnable(false);

    // サムの位置を重ねる
    UpdateFaceCameraThumbPosToWindow();

    // 位置と大きさを変更できるように変数を用意して、
    // 表示座標の調整ボタンを表示
    CheckAdjustBaseParam();
    // Both drag handlers ignore input until this flag is true. The thumb has already been moved
    // onto the window corner and the base parameters captured, in that order, so the limits start
    // from the current corner.
    _isAdjustFaceCameraWindow = true;
    _adjustFaceCameraRoot.SetActive(true);
    _faceCameraWindowSprite.gameObject.SetActive(true);

    // Callバック 実行
    if (_cbOnStartAdjust != null) {
      _cbOnStartAdjust();
    }
  }

  /// <summary>
  /// 自分配信ウィンドウに調整サムを追従させる
  /// </summary>
  private void UpdateFaceCameraThumbPosToWindow() {
    // The thumb sits at the background's bottom-right corner. With a width and height of 72, it is
    // offset by (112, -112) screen pixels from the window pivot.
    Vector3 scrpos = UIManager.GetInstance().getCamera().WorldToScreenPoint(_faceCameraWindowTrans.position);
    scrpos.x += GetFaceCameraWindowW() + FACECAMERAWINDOW_BG_MARGIN_X;
    scrpos.y -= GetFaceCameraWindowH() + FACECAMERAWINDOW_BG_MARGIN_Y;
    Vector3 worldpos = UIManager.GetInstance().getCamera().ScreenToWorldPoint(scrpos);
    _adjustFaceCameraThumbTrans.position = worldpos;
  }

  /// <summary>
  /// 自分配信ウィンドウ調整を終了する
  /// </summary>
  public void EndAdjustFaceCameraWindow() {
    // バトル動作中なら、キャラ移動の入力を許可する
    _SetTouchEnable(true);

    // 編集完了
    _isAdjustFaceCameraWindow = false;
    // Hiding the adjust root and the background sprite leaves only the collider, which a click
    // uses to re-enter adjust mode.
    _adjustFaceCameraRoot.SetActive(false);
    _faceCameraWindowSprite.gameObject.SetActive(false);

    // Callバック 実行
    if (_cbOnEndAdjust != null) {
      _cbOnEndAdjust();
    }
  }

  /// <summary>
  /// 自分配信ウィンドウをデフォルト値にリセットする
  /// </summary>
  public void ResetFaceCameraWindow() {
    // デフォルト値
    int x = VideoHostingUtil.GetFaceCameraWindowXDefault();
    int y = VideoHostingUtil.GetFaceCameraWindowYDefault();
    // The 72 by 72 default size is also the smallest size the thumb limits in CheckAdjustBaseParam
    // allow.
    int w = 72;
    int h = 72;
    SetFaceCameraWindowX(x);
    SetFaceCameraWindowY(y);
    SetFaceCameraWindowW(w);
    SetFaceCameraWindowH(h);

    // ウィンドウ座標
    Vector3 scrpos = new Vector3(x - FACECAMERAWINDOW_MARGIN_X_LEFT, y + FACECAMERAWINDOW_MARGIN_Y_TOP, 0);
    _faceCameraWindowTrans.position = UIManager.GetInstance().getCamera().ScreenToWorldPoint(scrpos);
    _faceCameraWindowCollision.size = new Vector3(w, h, 0);
    _faceCameraWindowCollision.center = new Vector3(w * 0.5f, -h * 0.5f, 0);
    _faceCameraWindowSprite.width = w + FACECAMERAWINDOW_BG_MARGIN_X;
    // The same layout as Init is applied, except that adjust mode is not ended, so a reset during
    // adjustment keeps the panel open.
    _faceCameraWindowSprite.height = h + FACECAMERAWINDOW_BG_MARGIN_Y;

    // サムの位置更新
    UpdateFaceCameraThumbPosToWindow();

    // パラメータに反映
    CheckAdjustBaseParam();
  }

  /// <summary>
  /// 初期化されているか
  /// </summary>
  /// <returns>初期化されているか</returns>
  public bool GetInitialized() {
    return _initialized;
  }

  #endregion

  #region メソッド - コールバック処理関連

  /// <summary>
  /// 調整開始時のコールバック設定する
  /// </summary>
  /// <param name="cb">コールバック</param>
  public void SetCallBackOnAdjustStart(Action cb) {
    _cbOnStartAdjust = cb;
  }

  /// <summary>
  /// 調整終了時のコールバック設定する
  /// </summary>
  /// <param name="cb">コールバック</param>
  public void SetCallBackOnAdjustEnd(Action cb) {
    _cbOnEndAdjust = cb;
  }

  #endregion

  #region プロパティラッパー

  // 自分配信ウィンドウ座標
  private int GetFaceCameraWindowX() {
    // The window values live in VideoHostingManager rather than on this component, so every read
    // goes back to the manager.
    return SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowX();
  }
  private void SetFaceCameraWindowX(int val) {
    SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowX(val);
  }
  private int GetFaceCameraWindowY() {
    return SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowY();
  }
  private void SetFaceCameraWindowY(int val) {
    SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowY(val);
  }

  // 自分配信ウィンドウサイズ
  private int GetFaceCameraWindowW() {
    return SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowWidth();
  }
  private void SetFaceCameraWindowW(int val) {
    SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowWidth(val);
  }
  private int GetFaceCameraWindowH() {
    return SingletonMonoBehaviour<VideoHostingManager>.instance.GetFaceCameraWindowHeight();
  }
  private void SetFaceCameraWindowH(int val) {
    SingletonMonoBehaviour<VideoHostingManager>.instance.SetFaceCameraWindowHeight(val);
  }

  #endregion
  
  #region ボタンイベント

  /// <summary>
  /// 自分配信ウィンドウをクリックした時のリスナ
  /// </summary>
  private void OnClickButtonFace(GameObject obj) {
    // 調整中の場合は処理をスキップ
    if (GetAdjustFaceCamera()) {
      // While adjusting, clicks on the window are ignored, so a drag release does not re-trigger
      // the start sequence.
      return;
    }
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    StartAdjustFaceCameraWindow();
  }

  /// <summary>
  /// 自分配信ウィンドウの調整を終了するボタンを押した時のリスナ
  /// </summary>
  private void OnClickButtonFaceOK() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    EndAdjustFaceCameraWindow();
  }

  /// <summary>
  /// 自分配信ウィンドウの調整リセットボタンを押した時のリスナ
  /// </summary>
  private void OnClickButtonFaceReset() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    ResetFaceCameraWindow();
  }

  /// <summary>
  /// 自分配信ウィンドウのサムをドラッグした時のリスナ
  /// </summary>
  private void OnDragFaceCameraThumb(GameObject obj, Vector2 delta) {
    // 調整中でない場合は処理をスキップ
    if (!_isAdjustFaceCameraWindow) {
      return;
    }

    // カーソルが押されていない場合は処理をスキップ
    if (!Input.GetMouseButton(0)) {
      // A drag event with the primary button not held is ignored, because the offsets from Update
      // assume that button.
      return;
    }

    // 調整時の座標を加えて座標を制限
    Vector3 touchpos = Input.mousePosition;
    // Adding the stored grab offset turns the cursor position into the thumb's own screen
    // position.
    touchpos.x += _touchOffsetThumScr.x;
    touchpos.y += _touchOffsetThumScr.y;
    float draglengthX = touchpos.x - _adjustBaseParamThumbPosScr.x;
    float draglengthY = touchpos.y - _adjustBaseParamThumbPosScr.y;

    // ドラッグ移動量の大きいほうに合わせる
    if (Mathf.Abs(draglengthX) > Mathf.Abs(draglengthY)) {
      // Drags follow the dominant axis and mirror it onto the other, keeping the window's aspect
      // change equal on both axes. Example: a drag of dx 30 and dy -10 sets y to base minus 30, so
      // the thumb moves 30 right and 30 down. When |dx| equals |dy|, neither axis is adjusted.
      touchpos.y = _adjustBaseParamThumbPosScr.y + -draglengthX;
    } else if (Mathf.Abs(draglengthX) < Mathf.Abs(draglengthY)) {
      touchpos.x = _adjustBaseParamThumbPosScr.x + -draglengthY;
    }
    // The limit corners hold x between TL.x and BR.x, and y between BR.y and TL.y, since screen y
    // grows upward.
    touchpos.x = Mathf.Clamp(touchpos.x, _adjustBaseParamThumbPosLimitTL.x, _adjustBaseParamThumbPosLimitBR.x);
    touchpos.y = Mathf.Clamp(touchpos.y, _adjustBaseParamThumbPosLimitBR.y, _adjustBaseParamThumbPosLimitTL.y);
    _adjustFaceCameraThumbTrans.position = UIManager.GetInstance().getCamera().ScreenToWorldPoint(touchpos);

    // ウィンドウサイズを反映
    draglengthX = touchpos.x - _adjustBaseParamThumbPosScr.x;
    draglengthY = -(touchpos.y - _adjustBaseParamThumbPosScr.y);
    // The size is measured from the snapshot, not accumulated per event. A thumb 30 right and 30
    // below the base position turns a 72 by 72 window into 102 by 102.
    int setsizeX = (int)(_adjustBaseParamWindowRect.width + draglengthX);
    int setsizeY = (int)(_adjustBaseParamWindowRect.height + draglengthY);
    SetFaceCameraWindowW(setsizeX);
    SetFaceCameraWindowH(setsizeY);
    _faceCameraWindowSprite.width = setsizeX + FACECAMERAWINDOW_BG_MARGIN_X;
    _faceCameraWindowSprite.height = setsizeY + FACECAMERAWINDOW_BG_MARGIN_Y;
    _faceCameraWindowCollision.size = new Vector3(setsizeX, setsizeY, 0);
    _faceCameraWindowCollision.center = new Vector3(setsizeX * 0.5f, -setsizeY * 0.5f, 0);
  }

  /// <summary>
  /// 自分配信ウィンドウをドラッグした時のリスナ
  /// </summary>
  private void OnDragButtonFace(GameObject obj, Vector2 delta) {
    // 調整中でない場合は処理をスキップ
    if (!_isAdjustFaceCameraWindow) {
      // Moving the window is only possible in adjust mode.
      return;
    }
    // カーソルが押されていない場合は処理をスキップ
    if (!Input.GetMouseButton(0)) {
      return;
    }

    // ウィンドウ座標に制限をかける
    Vector3 touchpos = Input.mousePosition;
    touchpos.x += _touchOffsetWindowScr.x;
    touchpos.y += _touchOffsetWindowScr.y;
    int min_x = 0;
    // The pivot is kept so the window plus side margins fits the screen width. With width 72 on a
    // 1280-wide screen, max_x is 1280 minus 112, which is 1168. The lowest pivot height is 90 plus
    // the height plus 20, and the top margin terms cancel in max_y, so it equals Screen.height.
    int max_x = Screen.width - (GetFaceCameraWindowW() + FACECAMERAWINDOW_MARGIN_X_LEFT + FACECAMERAWINDOW_MARGIN_X_RIGHT);
    int min_y = FACECAMERAWINDOW_MARGIN_Y_BOTTOM + (GetFaceCameraWindowH() + FACECAMERAWINDOW_MARGIN_Y_TOP);
    int max_y = Screen.height - FACECAMERAWINDOW_MARGIN_Y_TOP + FACECAMERAWINDOW_MARGIN_Y_TOP;
    touchpos.x = Mathf.Clamp(touchpos.x, min_x, max_x);
    touchpos.y = Mathf.Clamp(touchpos.y, min_y, max_y);
    _faceCameraWindowTrans.position = UIManager.GetInstance().getCamera().ScreenToWorldPoint(touchpos);

    // ウィンドウ座標を反映
    SetFaceCameraWindowX((int)touchpos.x + FACECAMERAWINDOW_MARGIN_X_LEFT);
    SetFaceCameraWindowY((int)touchpos.y - FACECAMERAWINDOW_MARGIN_Y_TOP);

    // サムの位置更新
    UpdateFaceCameraThumbPosToWindow();

    // パラメータに反映
    CheckAdjustBaseParam();
  }

  /// <summary>
  /// 自分配信ウィンドウ調整用のパラメータを設定する
  /// </summary>
  private void CheckAdjustBaseParam() {
    // 自分配信ウィンドウのパラメータ
    _adjustBaseParamWindowRect.x = GetFaceCameraWindowX();
    // This records the rectangle that resizing starts from. The thumb's screen position must
    // already be on the window corner, because it is read next.
    _adjustBaseParamWindowRect.y = GetFaceCameraWindowY();
    _adjustBaseParamWindowRect.width = GetFaceCameraWindowW();
    _adjustBaseParamWindowRect.height = GetFaceCameraWindowH();

    // スクリーン座標でのサム位置
    _adjustBaseParamThumbPosScr = UIManager.GetInstance().getCamera().WorldToScreenPoint(_adjustFaceCameraThumbTrans.position);

    // サムが取りうる値の大きさを算出
    int d_larger = (int)(400f - _adjustBaseParamWindowRect.width);
    int d_smaller = (int)(400f - _adjustBaseParamWindowRect.height);
    // The 400 terms cap each side at 400. The edge terms hold the window inside the right margin
    // and above the 90-pixel bottom margin.
    int d_rightedge = (int)(Screen.width - FACECAMERAWINDOW_MARGIN_X_RIGHT - (_adjustBaseParamWindowRect.x + _adjustBaseParamWindowRect.width));
    int d_bottomedge = (int)(_adjustBaseParamWindowRect.y - _adjustBaseParamWindowRect.height - FACECAMERAWINDOW_MARGIN_Y_BOTTOM);
    d_larger = Mathf.Min(d_larger, d_rightedge);
    d_smaller = Mathf.Min(d_smaller, d_bottomedge);
    // Worked example: a 72 by 72 window stored at (100, 600) on a 1280-wide screen gives d_larger
    // = min(328, 1088) and d_smaller = min(328, 438), so d_min is 328 and the window can grow to
    // 400 by 400.
    int d_min = Mathf.Min(d_larger, d_smaller);

    // サムのスクリーン制限
    _adjustBaseParamThumbPosLimitTL.x = _adjustBaseParamThumbPosScr.x - (_adjustBaseParamWindowRect.width - 72f);
    // The top-left limit lets the thumb move back until the size is 72. The bottom-right limit
    // allows d_min of growth equally on both axes.
    _adjustBaseParamThumbPosLimitTL.y = _adjustBaseParamThumbPosScr.y + (_adjustBaseParamWindowRect.height - 72f);
    _adjustBaseParamThumbPosLimitBR.x = _adjustBaseParamThumbPosScr.x + d_min;
    _adjustBaseParamThumbPosLimitBR.y = _adjustBaseParamThumbPosScr.y - d_min;
  }

  #endregion
}
