/*
 * Presents a story scenario on screen and routes the player onward when it ends. Each time the
 * view opens, a coroutine waits for global loading, resets state and display, builds a
 * ScenarioSummary and a Scenario from the selected quest, chapter and before/after value, then
 * starts the scenario once the view manager reports the scene ready. Update ticks the Scenario,
 * which is handed this instance at construction. The public methods below set messages,
 * backgrounds, fades, prefabs, swings, endings and UI mode. Setting, log and skip dialogs pause
 * the scenario and resume it on close. Leaving through OnClickNextSceneBtn ends the scenario,
 * stops sound, picks the next view and disposes everything in the BGM-stop callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wizard.Battle.Tutorial;

namespace Wizard
{
    /// <summary>
    /// ScenarioUI.
    /// </summary>
    public class ScenarioUI : UIBase
    {
        // ----------------------------------------
        // 定数定義

        private enum LABELS__LOG_ITEM {
            /// <summary>
            /// Indexes into NguiObjs.labels on a log item, so NAME is 0 and MESSAGE is 1; the order
            /// must match the label array on the log item prefab.
            /// </summary>
            NAME,
            MESSAGE ,
        };

        /// <summary>
        /// Indexes into NguiObjs.objs on a log item: LINE (0) is the separator that AddToMessageLog
        /// toggles, PLAY_VOICE_BTN (1) is the voice button returned to SetMessage's caller and
        /// copied between grids by OnClickLogBtn.
        /// </summary>
        private enum OBJS__LOG_ITEM {
            LINE ,
            PLAY_VOICE_BTN ,
        };

        /// <summary>
        /// Selects which extra object list ChangeDispUiType hides; NORMAL hides neither the ending
        /// list nor the movie list.
        /// </summary>
        public enum DISP_UI_TYPE {
            NORMAL ,
            ENDING ,
            PLAY_MOVIE ,
        };


        // ----------------------------------------
        // インスペクタ設定

        /// <summary>
        /// 各オブジェクトの親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objRoot = null;

        /// <summary>
        /// 背景UI用カメラ.
        /// </summary>
        [SerializeField]
        private Camera m_cameraBackUi = null;

        /// <summary>
        /// 背景揺らし用Tween.
        /// </summary>
        [SerializeField]
        private TweenPosition m_tweenPosBg = null;

        /// <summary>
        /// 背景画像イベント用コライダオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objColliderBg = null;

        /// <summary>
        /// バック背景画像オブジェクト.
        /// </summary>
        [SerializeField]
        private SpriteRenderer m_spriteBackBg = null;

        /// <summary>
        /// フロント背景画像オブジェクト.
        /// </summary>
        [SerializeField]
        private SpriteRenderer m_spriteFrontBg = null;

        /// <summary>
        /// 背景フィルタ画像オブジェクト.
        /// </summary>
        [SerializeField]
        private SpriteRenderer m_spriteFilter = null;

        /// <summary>
        /// キャラクター表示用親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objCharaRoot = null;

        /// <summary>
        /// 背景エフェクト表示用親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objBgEffectRoot = null;

        /// <summary>
        /// キャラクターエフェクト表示用親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objCharaEffectRoot = null;

        /// <summary>
        /// エンディング用親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objEndingRoot = null;

        /// <summary>
        /// 表示領域マージン　左下.
        /// </summary>
        [SerializeField]
        private Transform m_transAnchorBL = null;

        /// <summary>
        /// 表示領域マージン　右上.
        /// </summary>
        [SerializeField]
        private Transform m_transAnchorTR = null;

        /// <summary>
        /// 黒フェード用オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objFadeBlack = null;

        /// <summary>
        /// 白フェード用オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objFadeWhite = null;

        /// <summary>
        /// UI非表示用オブジェクトリスト.
        /// </summary>
        [SerializeField]
        private GameObject[] m_objHideUiList = null;

        /// <summary>
        /// UI非表示用オブジェクトリスト(エンディング).
        /// </summary>
        [SerializeField]
        private GameObject[] m_objHideUiListOnEnding = null;

        /// <summary>
        /// UI非表示用オブジェクトリスト(ムービー再生).
        /// </summary>
        [SerializeField]
        private GameObject[] m_objHideUiListOnPlayMovie = null;

        /// <summary>
        /// 名前タグ用オブジェクトリスト.
        /// </summary>
        [SerializeField]
        private GameObject[] m_objNameTagList = null;

        /// <summary>
        /// 名前文言用オブジェクトリスト.
        /// </summary>
        [SerializeField]
        private UILabel[] m_labelNameTagList = null;

        /// <summary>
        /// メッセージ文言.
        /// </summary>
        [SerializeField]
        private UILabel m_labelMessage = null;

        /// <summary>
        /// タイプライターエフェクト.
        /// </summary>
        [SerializeField]
        private TypewriterEffect m_typewriterMessage = null;

        /// <summary>
        /// メッセージ終了アイコンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objMessageEndIcon = null;

        /// <summary>
        /// シナリオ終了アイコンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objScenarioEndIcon = null;

        /// <summary>
        /// ログ用スクロールビュー(親オブジェクト).
        /// </summary>
        [SerializeField]
        private GameObject m_partsLogScrollView = null;

        /// <summary>
        /// ログ用コライダオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_partsLogCollider = null;

        /// <summary>
        /// ログ項目オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_partsLogItem = null;

        /// <summary>
        /// 設定ボタンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objSettingBtn = null;

        /// <summary>
        /// ログボタンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objLogBtn = null;

        /// <summary>
        /// スキップボタンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objSkipBtn = null;

        /// <summary>
        /// ムービースキップボタンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objSkipMovieBtn = null;

        /// <summary>
        /// UI非表示ボタンオブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_objHideUiBtn = null;

        /// <summary>
        /// 設定ボタンラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_labelSettingBtn = null;

        /// <summary>
        /// ログボタンラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_labelLogBtn = null;

        /// <summary>
        /// スキップボタンラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_labelSkipBtn = null;

        /// <summary>
        /// 自動送りのラベル.
        /// </summary>
        [SerializeField]
        private UILabel m_labelAutoMessageState = null;

        /// <summary>
        /// エンディング用親オブジェクト.
        /// </summary>
        [SerializeField]
        private GameObject m_partsEnding = null;

        /// <summary>
        /// オートモードのメッセージ待機時間.
        /// </summary>
        [SerializeField]
        private float m_autoModeWaitTime = 1.0f;

        /// <summary>
        /// 終了時アイコン表示までの待機時間.
        /// </summary>
        [SerializeField]
        private float m_endIconWaitTime = 0.4f;

        /// <summary>
        /// キャラ口パク開始しきい値のピークレベル.
        /// </summary>
        [SerializeField]
        public float m_thresholdPeakLevelOpenMouth = 0.03f;

        /// <summary>
        /// キャラ口パク開始しきい値のすべての音声ボリューム.
        /// </summary>
        [SerializeField]
        public float m_thresholdVoiceVolOpenMouth = 0.3f;


        // ----------------------------------------
        // プロパティ定義

        /// <summary>
        /// シナリオデータ概要.
        /// </summary>
        private ScenarioSummary m_scenarioSummary = null;

        /// <summary>
        /// シナリオ本体.
        /// </summary>
        private Scenario m_scenario = null;

        /// <summary>
        /// UI非表示モードフラグ.
        /// </summary>
        private bool m_isHideUiMode = false;

        /// <summary>
        /// 次に遷移しても良いかフラグ.
        /// </summary>
        private bool m_isPossibleTransitNextScene = false;

        /// <summary>
        /// メッセージが設定済みかフラグ.
        /// </summary>
        private bool m_isSetMessage = false;

        /// <summary>
        /// メッセージ終了アイコンを出すかフラグ.
        /// </summary>
        private bool m_isDispMessageEndIcon = false;

        /// <summary>
        /// 前回設定したメッセージオブジェクト.
        /// </summary>
        private NguiObjs m_preMessageObj = null;

        /// <summary>
        /// メッセージカウント.
        /// </summary>
        private int m_messageCount = 0;

        /// <summary>
        /// エンディング用オブジェクト.
        /// </summary>
        private EndingTitleUI m_endingObject = null;

        /// <summary>
        /// エンディングを定義したかフラグ.
        /// </summary>
        private bool m_isDefinedEnding = false;

        /// <summary>
        /// 表示UIのタイプ.
        /// </summary>
        private DISP_UI_TYPE m_dispUiType = DISP_UI_TYPE.NORMAL;

        /// <summary>
        /// 終了処理コルーチン.
        /// </summary>
        private Coroutine m_allEndCoroutine = null;



        // ----------------------------------------
        // 標準処理

        public override void onFirstStart()
        {
            // The base setup runs first; after it, every button and the typewriter finish callback
            // are wired, and the background collider doubles as the advance and next-scene input
            // through OnClickBg.
            base.onFirstStart();

            // ボタンイベントを設定.
            UIEventListener.Get(m_objColliderBg).onClick = OnClickBg;
            // Assigning onClick replaces any handler already on that listener, so each of these
            // buttons ends up with exactly the one handler set here.
            UIEventListener.Get(m_objSettingBtn).onClick = OnClickSettingBtn;
            UIEventListener.Get(m_objLogBtn).onClick = OnClickLogBtn;
            UIEventListener.Get(m_objSkipBtn).onClick = OnClickSkipBtn;
            UIEventListener.Get(m_objSkipMovieBtn).onClick = OnClickSkipMovieBtn;
            UIEventListener.Get(m_objHideUiBtn).onClick = OnClickHideUiBtn;

            // メッセージ進行時イベントを設定.
            m_typewriterMessage.onFinished.Add(new EventDelegate(OnEndMessage));

            // システムテキスト.
            SystemText systemText = Data.SystemText;

            // ラベルを設定する.
            m_labelSettingBtn.text = systemText.Get("Scenario_0001");
            // The Scenario_0001 key is also the settings dialog title and Scenario_0002 the log
            // dialog title, so the buttons and their dialogs stay in step.
            m_labelLogBtn.text = systemText.Get("Scenario_0002");
            m_labelSkipBtn.text = systemText.Get("Scenario_0003");
            m_labelAutoMessageState.text = systemText.Get("Scenario_0005");
        }

        /// <summary>
        /// 開いた際の処理.
        /// </summary>
        protected override void onOpen()
        {
            // Initialization is a coroutine because it must wait across frames, first for global
            // loading and then for the scenario data to become valid.
            base.onOpen();

            // 初期化する.
            StartCoroutine(Init());
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        private IEnumerator Init()
        {
            // Yields one frame at a time until global loading reports done; nothing below touches
            // scenario data before that.
            while (!Global.IS_LOAD_ALLDONE) {
                yield return null;
            }

            // 変数を初期化.
            InitVariable();

            // 表示を初期化.
            m_objColliderBg.GetComponent<UISprite>().spriteName = null;
            // Passing false keeps this reset silent; the default for the sound flag is true.
            SetHideUiMode(false, false);
            // Forcing the change lets a reopened view restore the objects that an earlier ENDING
            // or PLAY_MOVIE mode hid. If the type was already NORMAL, nothing changes.
            ChangeDispUiType(DISP_UI_TYPE.NORMAL, true);
            m_objScenarioEndIcon.SetActive(false);
            // ClearMessage also finishes the typewriter, hides the name tags and the message end
            // icon, and empties the label.
            ClearMessage();
            SetBackBgSprite(null);
            SetFrontBgSprite(null);
            SetFilterSprite(null);
            // With a time of 0 each overlay is snapped to opaque and then straight to transparent,
            // so the scene starts with neither black nor white covering it.
            FadeIn_Black(0f);
            FadeIn_White(0f);
            // Sends the background tween target back to the origin. The duration is multiplied by
            // 10 on every call, and StartSwingBg is what sets it back to a cycle time.
            StopSwingBg();

            // シナリオ情報を作成する.
            yield return StartCoroutine(CreateScenario());

            // 自動送りモードの変更を適用する.
            ChangeAutoMessageMode();

            // 事前概要をログに追加する.
            AddBeforeSummaryToMessageLog();

            // 初期化をした場合はロード完了にする.
            UIManager.GetInstance().OnReadyViewScene(true, () => {
                // The scenario starts only in this ready callback, after its data is valid, auto
                // mode has been applied and the before-summary entry is in the log, so the first
                // message always follows that summary.
                m_scenario.Start();
            });
        }

        /// <summary>
        /// 変数を初期化する.
        /// </summary>
        private void InitVariable()
        {
            // プロパティを初期化.
            m_scenario = null;
            // Resets every per-run field except m_dispUiType, which Init resets through the forced
            // ChangeDispUiType call.
            m_scenarioSummary = null;
            m_isHideUiMode = false;
            m_isPossibleTransitNextScene = false;
            m_isSetMessage = false;
            m_isDispMessageEndIcon = false;
            m_preMessageObj = null;
            m_messageCount = 0;
            m_endingObject = null;
            m_isDefinedEnding = false;
            m_allEndCoroutine = null;
        }

        /// <summary>
        /// シナリオ情報を作成する.
        /// </summary>
        private IEnumerator CreateScenario()
        {
            // The file base name joins quest id, chapter and before/after value with underscores;
            // for example quest 3, chapter 2, value 1 gives "3_2_1".
            string fileNameBase = AreaSelectUI.SELECT_QUEST_ID + "_" + AreaSelectUI.SELECT_CHAPTER + "_" + AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT;
            m_scenarioSummary = new ScenarioSummary();
            m_scenario = new Scenario(this, fileNameBase);

            // Both objects become valid over later frames; this waits, a frame at a time and with
            // no timeout, until the summary's IsValid and the scenario's IsValid() are both true.
            while(!m_scenarioSummary.IsValid || !m_scenario.IsValid()) {
                yield return null;
            }
        }

        /// <summary>
        /// シナリオを処分する.
        /// </summary>
        private void DisposeScenario()
        {
            // Disposes the summary and then the scenario, and nulls both so that Update and
            // OnEndMessage stop reaching them.
            m_scenarioSummary.Dispose();
            m_scenarioSummary = null;

            m_scenario.Dispose();
            m_scenario = null;

            // 子要素を全削除する.
            NGUITools.DestroyChildren(m_objCharaRoot.transform);
            NGUITools.DestroyChildren(m_objBgEffectRoot.transform);
            NGUITools.DestroyChildren(m_objCharaEffectRoot.transform);
            NGUITools.DestroyChildren(m_objEndingRoot.transform);
            // The live log grid is what SetMessage fills; destroying its children empties the
            // history, so a later run starts with an empty log.
            NGUITools.DestroyChildren(m_partsLogScrollView.transform);
            // A pending end-icon delay from OnAllEnd is stopped here. Without this, it could
            // enable the next-scene tap or show the end icon after disposal.
            if(m_allEndCoroutine != null)
            {
                StopCoroutine(m_allEndCoroutine);
                m_allEndCoroutine = null;
            }
        }




        // ----------------------------------------
        // Update処理

        private void Update()
        {
            // m_scenario is null before CreateScenario completes its assignment and after
            // DisposeScenario, and ticking is skipped in those windows.
            if(m_scenario != null) {
                m_scenario.Update();
            }
        }




        // ----------------------------------------
        // 各処理

        private bool IsTutorialScenario()
        {
            // チュートリアル.
            return (AreaSelectUI.SELECT_QUEST_ID == 0 && AreaSelectUI.SELECT_CHAPTER == 0);
        }

        /// <summary>
        /// A value of 1 marks the scenario played before the battle; OnClickNextSceneBtn sends it
        /// on to Battle and AddBeforeSummaryToMessageLog adds nothing for it.
        /// </summary>
        private bool IsBeforeScenario()
        {
            // 導入前.
            return (AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT == 1);
        }

        /// <summary>
        /// Any value other than 1 or 2 makes both checks false, and callers then take their
        /// non-before branches.
        /// </summary>
        private bool IsAfterScenario()
        {
            // 導入後.
            return (AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT == 2);
        }

        /// <summary>
        /// A background tap is handled in this order of priority: first it leaves hide-UI mode and
        /// resumes; otherwise, once OnAllEnd's delay has passed, it moves to the next scene;
        /// otherwise the click is forwarded to the scenario.
        /// </summary>
        private void OnClickBg(GameObject g)
        {
            // UI非表示モード中か.
            if(m_isHideUiMode) {
                // UI非表示モードを解除する.
                SetHideUiMode(false);

                // シナリオを再開する.
                m_scenario.SetPause(false);

            } else {
                // 次のシーンに遷移可能か.
                if(m_isPossibleTransitNextScene) {

                    // 次のシーンに遷移する.
                    OnClickNextSceneBtn(g);

                } else {

                    // シナリオをクリック処理を実行する.
                    m_scenario.OnClick();
                }
            }
        }

        /// <summary>
        /// Runs as the typewriter's onFinished callback. The null check covers finishes that arrive
        /// while no scenario exists, before creation or after disposal.
        /// </summary>
        private void OnEndMessage()
        {
            if(m_scenario == null)
            {
                return;
            }
            
            // メッセージ終了処理を実行する.
            m_scenario.OnEndMessage();

            // メッセージ終了アイコンを表示するか.
            if(m_isDispMessageEndIcon && !m_scenario.IsExecutedAllData()) {
                m_objMessageEndIcon.SetActive(true);

            } else {
                // 何もしない.
            }
        }

        /// <summary>
        /// Opens the scenario settings dialog and pauses the scenario; closing the dialog resumes
        /// it through OnClose.
        /// </summary>
        private void OnClickSettingBtn(GameObject g)
        {
            // 効果音を再生する.
            GameMgr gameMgr = GameMgr.GetIns();
            SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
            soundMgr.PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // システムテキスト.
            SystemText systemText = Data.SystemText;

            // 設定ダイアログを開く.
            UIManager uiMgr = UIManager.GetInstance();
            DialogBase dialog = uiMgr.createSetting(Dialog.Setting.SettingBase.Type.SCENARIO);
            dialog.SetTitleLabel(systemText.Get("Scenario_0001"));

            // チュートリアルシナリオか.
            if(!IsTutorialScenario()) {
                // Outside the tutorial, button 2 leaves for area select through
                // OnClickNextSceneBtn with a cancel transition sound. Tutorial scenarios only get
                // a close button, so they cannot be left from here.
                dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_RedBtn);
                dialog.SetButtonText(systemText.Get("Scenario_0008"), systemText.Get("Scenario_0007"));
                dialog.onPushButton2 += () => {
                    /// メニューに戻る.
                    this.OnClickNextSceneBtn(g, Se.TYPE.SYS_BTN_CANCEL_TRANS, UIManager.ViewScene.AreaSelect);
                };
                

            } else {
                // チュートリアルシナリオの場合は、 「閉じる」ボタン のみ可能とする.
                dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
            }
            // Pairs with the SetPause(true) at the end of this method, so the scenario stays
            // paused exactly as long as the dialog is open.
            dialog.OnClose += () => {
                // 閉じたらシナリオを再開する.
                m_scenario.SetPause(false);
            };

            // 自動送りに変更が合った際に、変更を反映する.
            Wizard.Dialog.Setting.SettingBase settingBase = dialog.GetComponentInChildren<Wizard.Dialog.Setting.SettingBase>();
            // When the auto-message item changes, this re-reads the stored preference and applies
            // it to the label and the running scenario, without reopening the view.
            settingBase.FindItem(Dialog.Setting.SettingBase.ID.AUTO_MESSAGE).AddChangeCallback(() => {
                ChangeAutoMessageMode();
            });

            // シナリオを一時停止する.
            m_scenario.SetPause(true);
        }

        /// <summary>
        /// Shows the log by cloning the live log grid into a dialog. The original stays where it is
        /// and keeps collecting entries for later openings.
        /// </summary>
        private void OnClickLogBtn(GameObject g)
        {
            // 効果音を再生する.
            GameMgr gameMgr = GameMgr.GetIns();
            SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
            soundMgr.PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // スクロールビューを生成する.
            GameObject objScrollView = GameObject.Instantiate(m_partsLogScrollView);
            UIScrollView scrollView = objScrollView.GetComponent<UIScrollView>();

            // コライダオブジェクトを生成する.
            GameObject objLogCollider = GameObject.Instantiate(m_partsLogCollider);
            // The cloned collider drives the cloned scroll view, not the live one.
            objLogCollider.GetComponent<UIDragScrollView>().scrollView = scrollView;

            // ボイス再生イベントを設定する.
            List<UnityEngine.Transform> originObjList = m_partsLogScrollView.GetComponent<UIGrid>().GetChildList();
            List<UnityEngine.Transform> cloneObjList = objScrollView.GetComponent<UIGrid>().GetChildList();
            // Runtime onClick delegates are not serialized, so the cloned voice buttons start with
            // none. Each clone gets the handler of the original at the same index, which relies on
            // both grids listing their children in the same order.
            for (int i = 0; i < originObjList.Count; i++)
            {
                UIEventListener.Get(cloneObjList[i].GetComponent<NguiObjs>().objs[(int)(OBJS__LOG_ITEM.PLAY_VOICE_BTN)]).onClick = UIEventListener.Get(originObjList[i].GetComponent<NguiObjs>().objs[(int)(OBJS__LOG_ITEM.PLAY_VOICE_BTN)]).onClick;
            }

            // システムテキストを取得する.
            SystemText systemText = Data.SystemText;

            // ログダイアログを作成する.
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
            dialog.SetSize(DialogBase.Size.M);
            dialog.SetTitleLabel(systemText.Get("Scenario_0002"));
            dialog.SetObj(objScrollView);
            dialog.SetObj(objLogCollider);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
            dialog.AddVScrollBar(scrollView);
            // On close, any log voice is stopped and the pause set at the end of this method is
            // lifted.
            dialog.OnClose += () => {
                
                // ボイス再生停止処理.
                m_scenario.StopLogVoice();

                // シナリオの一時停止状態を解除する.
                m_scenario.SetPause(false);
            };

            // スクロールバーの操作が有効か.
            UIGrid uiGrid = objScrollView.GetComponent<UIGrid>();
            // Content height is the cell height times m_messageCount, which counts SetMessage
            // calls only, so the before-summary entry is not included. For example, cellHeight 100
            // and 8 messages give 800; against a 600-high panel the grid is repositioned and
            // scrolled to the bottom (value 1), while 5 messages (500) leave it at the top (value
            // 0).
            float cellLen = uiGrid.cellHeight * m_messageCount;
            float viewLen = scrollView.panel.height;
            if(cellLen > viewLen) {
                // Gridをリポジションする.
                uiGrid.Reposition();

                // 下にスクロールさせる.
                scrollView.verticalScrollBar.value = 1.0f;

            } else {
                // Gridをリポジションしない.

                // 上にスクロールさせる.
                scrollView.verticalScrollBar.value = 0.0f;
            }

            // シナリオの一時停止状態にする.
            m_scenario.SetPause(true);
        }

        /// <summary>
        /// Shows the current scenario's summary with a confirm button that leaves through
        /// OnClickNextSceneBtn; the scenario stays paused until the dialog closes.
        /// </summary>
        private void OnClickSkipBtn(GameObject g)
        {
            // 効果音を再生する.
            GameMgr gameMgr = GameMgr.GetIns();
            SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
            soundMgr.PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // チュートリアルシナリオか.
            bool isTutorial = IsTutorialScenario();

            // 章を取得する.
            int chapter = (!isTutorial) ? AreaSelectUI.SELECT_CHAPTER : AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT;

            // シナリオデータを取得する.
            ScenarioSummary.Data summaryData = m_scenarioSummary.GetData(AreaSelectUI.SELECT_QUEST_ID, chapter);

            // スキップ確認ダイアログを開く.
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		    // In the tutorial the summary entry is looked up with the before/after value in place
		    // of the chapter, so quest 0 with value 2 reads entry (0, 2). The before summary is
		    // shown for tutorials and before scenarios, the after summary otherwise.
		    dialog.SetTitleLabel(summaryData.Title);
            dialog.SetText(isTutorial || IsBeforeScenario() ? summaryData.BeforeSummary : summaryData.AfterSummary, true);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(Data.SystemText.Get("Scenario_0004"));
            // Button 1's own click sound is switched off because OnClickNextSceneBtn plays the
            // transition sound itself, as g is not null here.
            dialog.ClickSe_Btn1 = Se.TYPE.NONE;
            dialog.onPushButton1 += () => {
                /// 次のシーンに進む.
                this.OnClickNextSceneBtn(g);
            };
            dialog.OnClose += () => {
                // 閉じたらシナリオを再開する.
                m_scenario.SetPause(false);
            };

            // シナリオを一時停止する.
            m_scenario.SetPause(true);
        }

        /// <summary>
        /// Ends the scenario, stops all sound, picks the next view and changes to it, and adds a
        /// view-change lock. The callback given to StopBGM later disposes the scenario, destroys
        /// this view and releases that lock.
        /// </summary>
        private void OnClickNextSceneBtn(GameObject g, Se.TYPE se = Se.TYPE.SYS_BTN_DECIDE_TRANS, UIManager.ViewScene nextScene = UIManager.ViewScene.None)
        {
            // シナリオを終了する.
            m_scenario.End();

            // 基本UIの非表示アニメーションを開始する.
            UIManager uiMgr = UIManager.GetInstance();
            GameMgr gameMgr = GameMgr.GetIns();
            SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
            // Disposal waits for this callback. Until it runs m_scenario still exists, so Update
            // keeps ticking the ended scenario.
            soundMgr.StopBGM(() => {
                // シナリオをクリア.
                DisposeScenario();

                // シーンを破棄する.
                uiMgr.DestroyView(UIManager.ViewScene.Scenario);
                uiMgr.Force_Decrement_LockCountChangeView();
            }, 2.0f);
            soundMgr.StopVoiceAll(1.0f);
            soundMgr.StopSeAll(1.0f);

            // 効果音を再生する.
            if(g != null) {
                // g is null when the ending finishes through CreateEnding's callback, and then no
                // click sound is played.
                soundMgr.PlaySe(se);
            } else {
                // 何もしない.
            }

            // 遷移先が定義してなければ、定義する.
            UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
            // An explicit nextScene, such as AreaSelect from the settings dialog, skips all
            // routing below; None means the next view is derived here.
            if(nextScene == UIManager.ViewScene.None) {
                // チュートリアルか.
                if(IsTutorialScenario()) {
                    // Tutorial routing follows the saved tutorial step. BATTLE and DOUBLE_BATTLE
                    // install their tutorial battle managers and go to Battle; END clears quest
                    // selection, destroys the area select view and goes to MyPage.
                    switch(Data.Load.data.user_tutorial.tutorial_step)
                    {
                        case Define.TUTORIAL_STEP.BATTLE:
                        {
                            param.IsShow_CardIntroduction = true;
                            // バトル管理クラスを差し替える.
                            GameMgr.GetIns().SetBattleMgr(new Tutorial1BattleMgr(new BattleMgr.StandardTutorialBattleMgrContentsCreator(null)));
                            nextScene = UIManager.ViewScene.Battle;
                            break;
                        }
                        case Define.TUTORIAL_STEP.DOUBLE_BATTLE:
                        {
                            param.IsShow_CardIntroduction = true;
                            // バトル管理クラスを差し替える.
                            GameMgr.GetIns().SetBattleMgr(new Tutorial2BattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                            nextScene = UIManager.ViewScene.Battle;
                            break;
                        }
                        // For this step, and for any step without a case, nextScene stays None and
                        // is passed to ChangeViewScene unchanged.
                        case Define.TUTORIAL_STEP.SPECIAL_DOUBLE_BATTLE:
                        {
                            break;
                        }
                        case Define.TUTORIAL_STEP.END:
                        {
                            // エリア選択用静的変数をリセットする.
                            AreaSelectUI.ResetQuestParameters();
                            uiMgr.DestroyView(UIManager.ViewScene.AreaSelect);
                            uiMgr.setAssetBundleEnd(false);
                            nextScene = UIManager.ViewScene.MyPage;
                            break;
                        }
                    }

                } else if(m_isDefinedEnding) {
                    // エリア選択用静的変数をリセットする.
                    AreaSelectUI.ResetQuestParameters();
                    // A scenario that created an ending goes to class selection with quest
                    // parameters cleared. This test comes before the before/after tests, so it
                    // wins for either kind.
                    nextScene = UIManager.ViewScene.ClassSelectionPage;

                } else if(IsBeforeScenario()) {
                    // Before scenarios lead into battle with the card introduction shown. In
                    // chapter 1 a class-specific story tutorial battle manager is also installed,
                    // picked by SELECT_QUEST_CLASS_ID 1 to 7; other class ids keep the current
                    // manager.
                    param.IsShow_CardIntroduction = true;
                    nextScene = UIManager.ViewScene.Battle;
                    if(AreaSelectUI.SELECT_CHAPTER == 1)
                    {
                        // クラス個別チュートリアルの場合は、専用のBattleMgrを利用する.
                        switch(AreaSelectUI.SELECT_QUEST_CLASS_ID)
                        {
                            case 1:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialElfBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 2:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialRoyalBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 3:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialWitchBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 4:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialDragonBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 5:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialNecromancerBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 6:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialVampireBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                            case 7:
                                GameMgr.GetIns().SetBattleMgr(new StoryTutorialBishopBattleMgr(new BattleMgr.MidBattleTutorialBattleMgrContentsCreator(null)));
                                break;
                        }
                    }
                } else {
                    // After scenarios, and any other before/after value, clear quest parameters.
                    // From chapter 6 upward they go to class selection and set
                    // _reqOBTstoryClearDialog; below that they return to area select.
                    if(AreaSelectUI.SELECT_CHAPTER >= 6) {
                        // クエスト情報をリセットする.
                        AreaSelectUI.ResetQuestParameters();
                        AreaSelectUI._reqOBTstoryClearDialog = true;
                        nextScene = UIManager.ViewScene.ClassSelectionPage;
                    } else {
                        // ダンジョン選択用静的変数をリセットする.
                        AreaSelectUI.ResetQuestParameters();
                        nextScene = UIManager.ViewScene.AreaSelect;
                    }
                }
            }

            // 次のシーンに遷移する.
            uiMgr.ChangeViewScene(nextScene, param);

            // 画面ロックを付加する.
            uiMgr.Force_Increment_LockCountChangeView();
        }

        /// <summary>
        /// The skip-movie button is shown by SetActiveUiOnPlayMovie(true) and hidden again when
        /// leaving PLAY_MOVIE mode.
        /// </summary>
        private void OnClickSkipMovieBtn(GameObject g)
        {
            // 効果音を再生する.
            GameMgr gameMgr = GameMgr.GetIns();
            SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
            soundMgr.PlaySe(Se.TYPE.SYS_BTN_DECIDE);

            // ムービーをスキップする.
            m_scenario.SkipMovie();
        }

        /// <summary>
        /// Hides the UI and pauses the scenario; the next background tap in OnClickBg undoes both.
        /// </summary>
        private void OnClickHideUiBtn(GameObject g)
        {
            // UI非表示モードにする.
            SetHideUiMode(true, true);

            // シナリオの動作状態を一時停止にする.
            m_scenario.SetPause(true);
        }

        /// <summary>
        /// Reads the saved auto-message flag and shows the auto label to match. Called before the
        /// scenario exists, only the label changes.
        /// </summary>
        private void ChangeAutoMessageMode()
        {
            // オートモードの状態を参照する.
            bool isAutoModeOn = PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.AUTO_MESSAGE);

            // オートモードの文言オブジェクトを表示する.
            m_labelAutoMessageState.gameObject.SetActive(isAutoModeOn);

            // シナリオがあれば反映する.
            if(m_scenario != null) {
                m_scenario.SetAutoMessageMode(isAutoModeOn);
            } else {
                // 何もしない.
            }
        }

        /// <summary>
        /// isPlaySe defaults to true, so a silent reset such as Init's must pass false.
        /// </summary>
        private void SetHideUiMode(bool isHideUiMode, bool isPlaySe = true)
        {
            // 効果音を再生する.
            if(isPlaySe) {
                GameMgr gameMgr = GameMgr.GetIns();
                SoundMgr soundMgr = gameMgr.GetSoundMgrIns();
                soundMgr.PlaySe(isHideUiMode ? Se.TYPE.COM_TAP_ON : Se.TYPE.COM_TAP_OFF);
            } else {
                // 何もしない.
            }

            // UI非表示モードか.
            m_isHideUiMode = isHideUiMode;
            // Only objects in m_objHideUiList are deactivated; the message label is left active
            // and made transparent through alpha instead.
            bool isBasicUiEnable = !isHideUiMode;
            for(int i = 0; i < m_objHideUiList.Length; i++) {
                m_objHideUiList[i].SetActive(isBasicUiEnable);
            }

            // メッセージの表示は特別処理とする.
            m_labelMessage.alpha = (isBasicUiEnable) ? 1.0f : 0.0f;
        }

        /// <summary>
        /// 各オブジェクトの親オブジェクトを返す.
        /// </summary>
        /// <returns></returns>
        public GameObject GetRootObj()
        {
            return m_objRoot;
        }

        /// <summary>
        /// キャラプレハブを追加する.
        /// </summary>
        /// <param name="prefab"></param>
        public GameObject AddCharaPrefab(GameObject prefab)
        {
            // NGUITools.AddChild instantiates the prefab under the character root; DisposeScenario
            // destroys everything under it.
            return NGUITools.AddChild(m_objCharaRoot, prefab);
        }

        /// <summary>
        /// 背景エフェクトプレハブを追加する.
        /// </summary>
        /// <param name="prefab"></param>
        public GameObject AddBgEffectPrefab(GameObject prefab)
        {
            // Children added under the background effect root are destroyed by DisposeScenario.
            return NGUITools.AddChild(m_objBgEffectRoot, prefab);
        }

        /// <summary>
        /// キャラクターエフェクトプレハブを追加する.
        /// </summary>
        /// <param name="prefab"></param>
        public GameObject AddCharaEffectPrefab(GameObject prefab)
        {
            // Children added under the character effect root are destroyed by DisposeScenario.
            return NGUITools.AddChild(m_objCharaEffectRoot, prefab);
        }

        /// <summary>
        /// カメラ背景色を設定する.
        /// </summary>
        /// <param name="color"></param>
        public void SetCameraBgColor(Color color)
        {
            m_cameraBackUi.backgroundColor = color;
        }

        /// <summary>
        /// カメラ背景色を取得する.
        /// </summary>
        /// <returns></returns>
        public Color GetCamraBgColor()
        {
            return m_cameraBackUi.backgroundColor;
        }

        /// <summary>
        /// バック背景スプライトを設定する.
        /// </summary>
        /// <param name="sprite"></param>
        public void SetBackBgSprite(Sprite sprite)
        {
            // Passing null clears the sprite, as Init does for the back, front and filter
            // renderers.
            m_spriteBackBg.sprite = sprite;
        }

        /// <summary>
        /// フロント背景スプライトを設定する.
        /// </summary>
        /// <param name="sprite"></param>
        public void SetFrontBgSprite(Sprite sprite)
        {
            m_spriteFrontBg.sprite = sprite;
        }

        /// <summary>
        /// フィルタスプライトを設定する.
        /// </summary>
        /// <param name="sprite"></param>
        public void SetFilterSprite(Sprite sprite)
        {
            m_spriteFilter.sprite = sprite;
        }

        /// <summary>
        /// 真っ暗からフェードインする(→ハイライト→シナリオ標準に戻る)
        /// </summary>
        /// <param name="time"></param>
        public void FadeIn_Black(float time)
        {
            // x→0→1ではパフォーマンスに問題が生じるため「アクティブ判定前にフラグを戻す」処理を入れる.
            TweenAlpha.Begin(m_objFadeBlack, 0.0f, 1.0f);
            // The zero-duration tween snaps alpha to 1, then the second tween fades it to 0 over
            // time. With time 0, as in Init, the overlay ends transparent at once.
            TweenAlpha.Begin(m_objFadeBlack, time, 0.0f);
        }

        /// <summary>
        /// フェードアウトで真っ暗になる.
        /// </summary>
        /// <param name="time"></param>
        public void FadeOut_Black(float time)
        {
            // x→0→1ではパフォーマンスに問題が生じるため「アクティブ判定前にフラグを戻す」処理を入れる.
            TweenAlpha.Begin(m_objFadeBlack, 0.0f, 0.0f);
            // Mirror of FadeIn_Black: alpha snaps to 0 and then fades to 1 over time, leaving the
            // screen black.
            TweenAlpha.Begin(m_objFadeBlack, time, 1.0f);
        }

        /// <summary>
        /// 白ハイライトフェードインを行う(→シナリオ標準に戻る)
        /// </summary>
        /// <param name="time"></param>
        public void FadeIn_White(float time)
        {
            // x→0→1ではパフォーマンスに問題が生じるため「アクティブ判定前にフラグを戻す」処理を入れる.
            TweenAlpha.Begin(m_objFadeWhite, 0.0f, 1.0f);
            // Same snap-then-fade as the black overlay: the white overlay snaps to 1, then fades
            // to 0 over time.
            TweenAlpha.Begin(m_objFadeWhite, time, 0.0f);
        }

        /// <summary>
        /// 白ハイライトフェードアウトを行う.
        /// </summary>
        /// <param name="time"></param>
        public void FadeOut_White(float time)
        {
            // x→0→1ではパフォーマンスに問題が生じるため「アクティブ判定前にフラグを戻す」処理を入れる.
            TweenAlpha.Begin(m_objFadeWhite, 0.0f, 0.0f);
            // Snaps the white overlay to 0, then fades it to 1 over time, leaving it fully white.
            TweenAlpha.Begin(m_objFadeWhite, time, 1.0f);
        }

        /// <summary>
        /// オートモード時のメッセージ待機時間を取得する.
        /// </summary>
        /// <returns></returns>
        public float GetIntervalOnAutoMessageMode()
        {
            // Inspector value in seconds, 1.0 by default.
            return m_autoModeWaitTime;
        }

        /// <summary>
        /// メッセージをクリアする.
        /// </summary>
        public void ClearMessage()
        {
            // メッセージの設定をクリアする.
            m_isSetMessage = false;
            // The flags are cleared before the typewriter is finished. If finishing it raises
            // OnEndMessage, the end icon stays hidden because m_isDispMessageEndIcon is already
            // false.
            m_isDispMessageEndIcon = false;
            m_objMessageEndIcon.SetActive(false);
            for(int i = 0; i < m_objNameTagList.Length; i++) {
                m_objNameTagList[i].SetActive(false);
            }
            // The running typewriter effect is finished before its text is emptied.
            ShowMessageToLast();
            m_labelMessage.text = string.Empty;
        }

        /// <summary>
        /// メッセージを設定する.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="msg"></param>
        /// <param name="msgSpeed"></param>
        public GameObject SetMessage(ScenarioFormat.NAME_DISP_POS namePos, string name, string msg, int msgSpeed)
        {
            // メッセージのクリア処理を実行する.
            ClearMessage();

            // インスペクタで設定した名前タグ位置か.
            int inspIdx = 0;

            // 設定した名前タグ位置に名前を表示する.
            m_objNameTagList[inspIdx].SetActive(true);
            // The speaker name goes into the first name tag and its label, so both arrays need at
            // least one entry.
            m_labelNameTagList[inspIdx].text = name;

            // メッセージを表示する.
            m_labelMessage.text = Global.GetConvertWrapText(m_labelMessage, msg);
            // The text is wrapped to the label's width by Global.GetConvertWrapText. msgSpeed
            // becomes characters per second, and StartTypewriter restarts the effect separately.
            m_typewriterMessage.charsPerSecond = msgSpeed;

            // メッセージの設定が成功したことにする.
            m_isSetMessage = true;

            // メッセージ件数をカウントアップする.
            ++m_messageCount;

            // ログに追加する.
            GameObject voicePartsObj = AddToMessageLog(name, msg);

            // ボイスを再生するネタボタンオブジェクトを返す.
            return voicePartsObj;
        }

        /// <summary>
        /// Appends one entry to the live log grid and returns its voice button, hidden here, for
        /// SetMessage to pass back to its caller.
        /// </summary>
        private GameObject AddToMessageLog(string name, string msg)
        {
            // ログ項目を生成する.
            GameObject itemObj = NGUITools.AddChild(m_partsLogScrollView, m_partsLogItem);
            NguiObjs itemNguiObjs = itemObj.GetComponent<NguiObjs>();

            // ボイスを再生するネタボタンオブジェクト.
            GameObject voicePartsObj = itemNguiObjs.objs[(int)(OBJS__LOG_ITEM.PLAY_VOICE_BTN)];

            // ドラッグ対象のスクロールビューを設定する.
            voicePartsObj.GetComponent<UIDragScrollView>().scrollView = m_partsLogScrollView.GetComponent<UIScrollView>();
            voicePartsObj.SetActive(false);

            // ログの内容を設定する.
            itemObj.SetActive(true);
            UILabel nameLabel = itemNguiObjs.labels[(int)(LABELS__LOG_ITEM.NAME)];
            UILabel msgLabel = itemNguiObjs.labels[(int)(LABELS__LOG_ITEM.MESSAGE)];
            nameLabel.text = name;
            msgLabel.text = Global.GetConvertWrapText(msgLabel, msg);
            // The newest entry hides its separator line and the previous entry's line is switched
            // on, so every entry except the newest shows its line.
            itemNguiObjs.objs[(int)(OBJS__LOG_ITEM.LINE)].gameObject.SetActive(false);

            // 古い方の区切り線を有効にする.
            if(m_preMessageObj) {
                // The implicit bool test is Unity's and is false for null or destroyed objects, so
                // a reference left over after DisposeScenario has cleared the log is skipped.
                m_preMessageObj.objs[(int)(OBJS__LOG_ITEM.LINE)].gameObject.SetActive(true);
            } else {
                // 何もしない.
            }

            // 前回設定したオブジェクトを設定する.
            m_preMessageObj = itemNguiObjs;

            return voicePartsObj;
        }

        /// <summary>
        /// バトル後シナリオで、事前概要ログを追加する.
        /// 導入シナリオでは何もしない.
        /// </summary>
        private void AddBeforeSummaryToMessageLog()
        {
            // バトル前か.
            if(IsBeforeScenario()) {
                // Before scenarios get no summary entry; only after scenarios, or other
                // before/after values, continue below.
                return;
            } else {
                // 何もしない.
            }

            // データを取得する.
            int currentChapter = (!IsTutorialScenario()) ? AreaSelectUI.SELECT_CHAPTER : AreaSelectUI.SELECT_QUEST_BEFORE_AFTER_INT - 1;
            // The log opens with the before summary under the Scenario_0006 name. In the tutorial
            // the entry is looked up with the before/after value minus one, so value 2 reads entry
            // (0, 1).
            string text = m_scenarioSummary.GetData(AreaSelectUI.SELECT_QUEST_ID, currentChapter).BeforeSummary;

            // ログに追加する.
            AddToMessageLog(Data.SystemText.Get("Scenario_0006"), text);
        }

        /// <summary>
        /// タイプライターエフェクトを開始する.
        /// </summary>
        public void StartTypewriter(bool isDispEndIcon)
        {
            // メッセージ終了アイコンを出すかフラグを設定する.
            // なお、この設定処理は、表示前に行う必要がある.
            // エフェクト中にメッセージが消える場合があり、
            // メッセージ終了処理を実行して、メッセージ終了アイコンを出すなどの表示が行われて、違和感を持つため.
            m_isDispMessageEndIcon = m_isSetMessage && isDispEndIcon;
            
            // 表示前のタイプライターエフェクト終了を防ぐためにクリアする.
            if(m_isSetMessage) {
                // ResetToBeginning restarts the effect on the text SetMessage just set. When no
                // message is set, the typewriter is left alone and no end icon will follow.
                m_typewriterMessage.ResetToBeginning();
            } else {
                // 何もしない.
            }
        }

        /// <summary>
        /// メッセージを最後まで表示する.
        /// </summary>
        public void ShowMessageToLast()
        {
            // 最後のメッセージの表示を強制的に行わせる.
            m_typewriterMessage.Finish();
        }

        /// <summary>
        /// シナリオが最後まで実行された時に呼び出す.
        /// </summary>
        public void OnAllEnd()
        {
            //  シナリオ終了アイコンを表示する.
            m_allEndCoroutine = StartCoroutine(Timer.DelayMethod(m_endIconWaitTime, () => {
                
                // 次のシーンに遷移可能とする.
                m_isPossibleTransitNextScene = true;

                // シナリオ終了のアイコンを表示する.
                m_objScenarioEndIcon.SetActive(true);

                // Clearing the handle once the delay has run tells DisposeScenario there is
                // nothing left to stop. Until the delay (0.4 s by default) passes, background taps
                // still go to the scenario.
                m_allEndCoroutine = null;
            }));
        }

        /// <summary>
        /// 絶対的な座標を取得する.
        /// </summary>
        /// <param name="relativePosX"></param>
        /// <param name="relativePosY"></param>
        /// <returns></returns>
        public Vector3 ConvAbsolutePos(float relativePosX, float relativePosY)
        {
            // オブジェクトの座標を取得する.
            float leftPos = m_transAnchorBL.position.x;
            float rightPos = m_transAnchorTR.position.x;
            float bottomPos = m_transAnchorBL.position.y;
            float topPos = m_transAnchorTR.position.y;

            // 中心座標を取得する.
            float centerPosX = (leftPos + rightPos) * 0.5f;
            // Relative values scale from the center toward the top-right anchor: -1 maps to the
            // left or bottom anchor, 0 to the center and 1 to the right or top. For example,
            // anchors at x -5 and 5 give center 0, so 0.5 maps to 2.5. The result has z 0.
            float centerPosY = (bottomPos + topPos) * 0.5f;

            // 座標を取得する.
            float posX = centerPosX + (rightPos - centerPosX) * relativePosX;
            float posY = centerPosY + (topPos - centerPosY) * relativePosY;
            return new Vector3(posX, posY);
        }

        /// <summary>
        /// プレハブ表示領域のサイズを取得する.
        /// </summary>
        /// <returns></returns>
        public Vector2 GetAbsoluteSize()
        {
            // オブジェクトの座標を取得する.
            float leftPos = m_transAnchorBL.position.x;
            float rightPos = m_transAnchorTR.position.x;
            float bottomPos = m_transAnchorBL.position.y;
            float topPos = m_transAnchorTR.position.y;

            // サイズを計算する.
            float x = (Mathf.Abs(leftPos - rightPos)) * 0.5f;
            float y = (Mathf.Abs(bottomPos - topPos)) * 0.5f;
            return new Vector2(x, y);
        }

        /// <summary>
        /// フェードアウトが終了したプレハブを非アクティブにする.
        /// </summary>
        /// <param name="prefab"></param>
        public void OnEndFadeoutPrefab(GameObject prefab)
        {
            // The prefab is deactivated, not destroyed, and stays under its root until
            // DisposeScenario clears it.
            prefab.SetActive(false);
        }

        /// <summary>
        /// エンディングを作成する.
        /// </summary>
        public void CreateEnding()
        {
            // エンディングを生成する.
            m_endingObject = NGUITools.AddChild(m_objEndingRoot, m_partsEnding).GetComponent<EndingTitleUI>();

            // コールバックを設定する.
            m_endingObject.m_onAllEnd += () => {
                /// 次のシーンに遷移する.
                OnClickNextSceneBtn(null);
            };
            // The flag sends OnClickNextSceneBtn to class selection. When the ending object raises
            // m_onAllEnd, that method is called with a null sender, so no click sound plays.
            m_isDefinedEnding = true;
        }

        /// <summary>
        /// エンディングを再生する.
        /// </summary>
        public void PlayEnding()
        {
            // エンディングを再生する.
            m_endingObject.PlayEnding();
        }

        /// <summary>
        /// 表示するUIのタイプを変更する.
        /// </summary>
        public void ChangeDispUiType(DISP_UI_TYPE type, bool isForceChange = false)
        {
            // 同タイプは不正とする.
            if(m_dispUiType == type && !isForceChange) {
                // Unless forced, asking for the current type does nothing.
                return;
            } else {
                // 何もしない.
            }
            DISP_UI_TYPE beforeType = m_dispUiType;
            // The old type's objects are restored before the new type's are hidden. For example,
            // PLAY_MOVIE to ENDING first re-shows the movie list and hides the skip-movie button,
            // then hides the ending list.
            DISP_UI_TYPE afterType = (m_dispUiType = type);

            // 全タイプ非表示を設定する.
            if(beforeType == DISP_UI_TYPE.ENDING) {
                SetActiveUiOnEnding(false);
            } else if(beforeType == DISP_UI_TYPE.PLAY_MOVIE) {
                SetActiveUiOnPlayMovie(false);
            } else {
                // 何もしない.
            }
        
            // 対象タイプを表示する.
            if(afterType == DISP_UI_TYPE.ENDING) {
                SetActiveUiOnEnding(true);
            } else if(afterType == DISP_UI_TYPE.PLAY_MOVIE) {
                SetActiveUiOnPlayMovie(true);
            } else {
                // 何もしない.
            }
        }

        private void SetActiveUiOnEnding(bool isActive)
        {
            for(int i = 0; i < m_objHideUiListOnEnding.Length; i++) {
                // isActive means the mode is on, so its listed objects are deactivated and the
                // flag is inverted.
                m_objHideUiListOnEnding[i].SetActive(!isActive);
            }
        }

        private void SetActiveUiOnPlayMovie(bool isActive)
        {
            for(int i = 0; i < m_objHideUiListOnPlayMovie.Length; i++) {
                m_objHideUiListOnPlayMovie[i].SetActive(!isActive);
            }
            // The skip-movie button is the one object that movie mode shows rather than hides.
            m_objSkipMovieBtn.SetActive(isActive);
        }

        /// <summary>
        /// 背景を揺らし開始する.
        /// </summary>
        /// <param name="times"></param>
        /// <param name="cycleTime"></param>
        /// <param name="vectorX"></param>
        /// <param name="vectorY"></param>
        public void StartSwingBg(int times, float cycleTime, float vectorX, float vectorY)
        {
            // The background tween runs from the origin toward (vectorX, vectorY), taking
            // cycleTime for one pass, and is restarted from its beginning.
            m_tweenPosBg.from = Vector3.zero;
            m_tweenPosBg.to = new Vector3(vectorX, vectorY, 0.0f);
            m_tweenPosBg.duration = cycleTime;
            m_tweenPosBg.ResetToBeginning();
            m_tweenPosBg.PlayForward();

            // 振動処理中止までの時間.
            float waitTime = cycleTime * times - Time.deltaTime;

            // 振動中止処理を呼び出す.
            StartCoroutine(Timer.DelayMethod(waitTime , () => {
                // 振動中止処理を実行する.
                m_tweenPosBg.to = Vector3.zero;
                // Runs after cycleTime times times minus one frame's deltaTime. For example, 3
                // cycles of 0.2 s stop about 0.6 s later, and the tween then heads to the origin
                // with ten times the duration.
                m_tweenPosBg.duration *= 10.0f;
            }));
        }

        /// <summary>
        /// 背景を揺らし終了する.
        /// </summary>
        public void StopSwingBg()
        {
            // 振動中止処理を実行する.
            m_tweenPosBg.to = Vector3.zero;
            // Same stop step as the delayed action in StartSwingBg. The duration grows tenfold on
            // every call until StartSwingBg sets it to a cycle time again.
            m_tweenPosBg.duration *= 10.0f;
        }
    }
}
