/*
 * Runs the player profile screen: a main page with the player's emblem, degree, country, rank
 * icon, name, ID and points, plus one page per class, chosen through a row of tabs. It also runs a
 * masters-menu overlay, a past-ranking dialog and three select lists for changing emblem, degree
 * and country. onFirstStart builds the static widgets once, and each onOpen starts the Init
 * coroutine, which waits for global loading and for any unfinished Final, sends its info requests
 * one after another, fills every page, waits for its texture loads and then shows the main page. A
 * shared lock counter gates those waits: Init's requests and the asset loads each raise it, and
 * their completion callbacks lower it. onClose runs Final, which releases every asset key recorded
 * in m_loadList, destroys generated rank widgets and resets the select lists before the base close
 * runs.
 */
using Cute;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard.UI.Common;
using Wizard.UI.Ranking;


namespace Wizard.UI.Profile
{
    /// <summary>
    /// Page numbers are shared by tabs and pages. Page 0 is the main page, and pages 1 to CLASS_NUM
    /// are class pages whose class ID equals the page number and whose entry in
    /// _classPage._itemList sits at page number minus one.
    /// </summary>
    public class ProfileUI : UIBase
    {
        /// <summary>
        /// Sets how many class tabs, class page items and win-count rows are built. Class IDs run
        /// from 1 to this value and are used directly as keys into the class parameter dictionary.
        /// </summary>
        private const int CLASS_NUM = 7;
        /// <summary>
        /// ChangePage shows the main page only for this number; any other number shows the class
        /// page.
        /// </summary>
        private const int MAIN_PAGE_NO = 0;
        /// <summary>
        /// Page that Init shows every time the screen opens.
        /// </summary>
        private const int PAGE_NO_ONSTART = 0;
        /// <summary>
        /// Asset names resolved through GetSceneAssetPath in the Profile bundle: the rank list
        /// picture and the masters-menu symbol texture.
        /// </summary>
        private const string RANK_LIST_TEX_NAME = "list_rank";
        private const string MASTERS_MENU_SYMBLE_TEX_NAME = "bg_master_menu";

        /// <summary>
        /// Page shown before the current one, or -1. Read by the class-page delegates to pick the
        /// item to fade out.
        /// </summary>
        private int m_prevPageNo = -1;
        /// <summary>
        /// Page currently shown, or -1 before the first ChangePage. Init resets both fields to -1
        /// so its first ChangePage call is not skipped by the same-page check.
        /// </summary>
        private int m_dispPageNo = -1;
        [SerializeField] private GameObject m_rootSystemUI = null;
        /// <summary>
        /// Touch blocker shown while page fades run, controlled by PreventTouch_On and
        /// PreventTouch_Off.
        /// </summary>
        [SerializeField] private GameObject m_objPreventTouch = null;
        /// <summary>
        /// Each tab's index in this list equals the page number it switches to.
        /// </summary>
        [SerializeField] private TabList _tabList = null;	                // タブリスト
        [SerializeField] private GameObject _partsTab = null;               // クラスタブ雛形

        [SerializeField] private MainPage _mainPage = null;					// メインページ
        [SerializeField] private ClassPage _classPage = null;				// クラスページ
        [SerializeField] private GameObject _partsClassPageItem = null;		// クラスページアイテム雛形
        [SerializeField] private ClassWinNumList _classWinNumList = null;	// クラスページ勝利数リスト
        [SerializeField] private GameObject _partsWinNumItem = null;        // クラスページ勝利数アイテム雛形

        /// <summary>
        /// The labels, objs and textures arrays of this holder are read by casting the enums below
        /// to int, so each enum's order must match the order of the serialized entries.
        /// </summary>
        [SerializeField] private NguiObjs m_nguiObjsMastersMenu = null;
        /// <summary>
        /// Emblem, degree and country lists are cloned from m_partsSelectList in CreateSelectList
        /// and hidden until a change dialog borrows one.
        /// </summary>
        private ProfileSelectList m_emblemSelectList = null;
        private ProfileSelectList m_degreeSelectList = null;
        private ProfileSelectList m_countrySelectList = null;
        /// <summary>
        /// Non-null only while the masters overlay is open. CloseMastersMenu treats null as already
        /// closed.
        /// </summary>
        private DialogBase m_mastersMenuDialog = null;
        /// <summary>
        /// Assigned in CreatePastMasterRanking. Rows are cloned under it in InitMasterRanking and
        /// destroyed in Final.
        /// </summary>
        private UIScrollView m_pastMasterRankingScrollView = null;
        /// <summary>
        /// Assigned in CreateMastersMenu. Digit sprites for the current master rank are cloned
        /// under it in InitMastersMenu and destroyed in Final.
        /// </summary>
        private UIGrid m_masterRankDispGrid = null;

        [SerializeField] private NguiObjs m_nguiObjsPastMasterRanking = null;
        /// <summary>
        /// Rank list picture, loaded in InitMainPage and kept inactive until the rank list dialog
        /// borrows it.
        /// </summary>
        [SerializeField] private UITexture m_texRankList = null;
        [SerializeField] private GameObject m_partsSelectList = null;
        /// <summary>
        /// Parallel arrays: tween i uses duration i and delay i. OpenMastersMenu also reads entries
        /// 0 and 2, so both float arrays need at least three entries and at least as many as the
        /// tween array.
        /// </summary>
        [SerializeField] private TweenAlpha[] m_tweenAlphaMastersMenuList = null;
        [SerializeField] private float[] m_durationMastersMenuList = null;
        [SerializeField] private float[] m_delayMastersMenuList = null;
        /// <summary>
        /// Class page items use this value plus one, so the shown class item draws above the class
        /// page panel itself.
        /// </summary>
        [SerializeField] private int m_panelDepth_Active = 15;				// アクティブページのパネルデプス
        [SerializeField] private int m_panelDepth_Inactive = 13;			// ページ遷移時の非アクティブページのパネルデプス
        [SerializeField] private float m_appearTime = 0.1f;					// ページ表示時の時間
        [SerializeField] private float m_disappearTime = 0.05f;				// ページ非表示時の時間

        /// <summary>
        /// Every asset key loaded for this screen is appended here, including keys added through
        /// AddToLoadList. Final releases them in one RemoveAssetGroup call and then empties the
        /// list, so each open starts clean.
        /// </summary>
        private List<string> m_loadList = new List<string>();				//!< ロードリスト
        /// <summary>
        /// Number of outstanding requests and loads. Each wait in Init ends when it returns to
        /// zero, so each Lock must be matched by exactly one Unlock or Init never finishes.
        /// </summary>
        private int m_lockCnt = 0;
        /// <summary>
        /// Number of scheduled PreventTouch_Off calls still pending. The blocker hides only when
        /// the last one fires.
        /// </summary>
        private int m_preventTouchActiveCnt = 0;
        /// <summary>
        /// Name sent with NameUpdateTask, kept until OnSuccess_ChangeName writes it to
        /// PlayerStaticData.
        /// </summary>
        private string m_tmpUserName = null;
        /// <summary>
        /// These three flags are true between sending an update request and its callback. While one
        /// is set, the matching dialog close handler skips its list resync, and the callback
        /// performs it instead.
        /// </summary>
        private bool m_isChangingEmblem = false;
        private bool m_isChangingDegree = false;
        private bool m_isChangingCountry = false;
        /// <summary>
        /// True only when the master-point history request succeeded and returned at least one
        /// ranking entry. It gates InitMastersMenu and the masters-menu button.
        /// </summary>
        private bool m_isGotMastersMenuInfo = false;
        /// <summary>
        /// True while Final runs. Init waits on it so a quick reopen does not rebuild widgets while
        /// the previous close is still releasing assets and resetting lists.
        /// </summary>
        private bool m_isFinalizing = false;

        /// <summary>
        /// Indices into m_nguiObjsMastersMenu.objs.
        /// </summary>
        private enum OBJS__MASTERS_MENU
        {
            BACKGROUND_BTN,
            PAST_RANKING_BTN,
            RANKING_BTN,
            OK_BTN,
            RANK_DISP_GRID,
            RANK_SPRITE,
            BACKGROUND_EFFECT,
            PREVENT_TOUCH_OBJ,
        }

        /// <summary>
        /// Indices into m_nguiObjsPastMasterRanking.objs: the scroll view that receives rows, and
        /// the row template.
        /// </summary>
        private enum OBJS__PAST_MASTER_RANKING
        {
            SCROLL_VIEW,
            RANKING_ITEM,
        }

        /// <summary>
        /// Indices into m_nguiObjsMastersMenu.labels.
        /// </summary>
        private enum LABELS__MASTERS_MENU
        {
            SEASON_NAME,
            SEASON_TERM,
            MASTER_RANKING,
            MASTER_POINT,
            MASTER_POINT_VALUE,
            PAST_RANKING,
            RANKING,
            OK,
        }

        /// <summary>
        /// Indices into the labels of each past-ranking row, which are cloned from the RANKING_ITEM
        /// template.
        /// </summary>
        private enum LABELS__PAST_MASTER_RANKING_ITEM
        {
            SEASON_NAME,
            SEASON_TERM,
            MASTER_POINT,
            MASTER_POINT_VALUE,
            MASTER_RANKING,
            MASTER_RANKING_VALUE,
            DURING_AGGRIGATE,
        }

        /// <summary>
        /// Indices into m_nguiObjsMastersMenu.textures. Both entries receive the same symbol
        /// texture.
        /// </summary>
        private enum TEXTURES__MASTERS_MENU
        {
            SYMBOL_LEFT,
            SYMBOL_RIGHT,
        }

        /// <summary>
        /// Snapshot of a transform's parent, local position, local scale and layer. It is taken
        /// before a dialog's SetObj moves a shared widget into the dialog, and restored when the
        /// dialog closes so the widget returns to its home for the next use.
        /// </summary>
        private class TransformParam
        {
            public Transform backup_parent { get; private set; }
            public Vector3 backup_pos { get; private set; }
            public Vector3 backup_scale { get; private set; }
            public int backup_layer { get; private set; }
            private bool isSaved;
            /// <summary>
            /// Call before handing the transform to a dialog. The values are read from the
            /// transform as it stands at that moment.
            /// </summary>
            public void Save(Transform trans)
            {
                backup_parent = trans.parent;
                backup_pos = trans.localPosition;
                backup_scale = trans.localScale;
                backup_layer = trans.gameObject.layer;
                isSaved = true;
            }
            /// <summary>
            /// The parent is restored first because assigning Transform.parent keeps the world
            /// position and rewrites the local values. The local position and scale set afterwards
            /// then apply relative to the original parent.
            /// </summary>
            public void Restore(Transform trans)
            {
                trans.parent = backup_parent;
                trans.localPosition = backup_pos;
                trans.localScale = backup_scale;
                trans.gameObject.layer = backup_layer;
            }
        }

        /////////////////////////////////////////////////////////////
        //------------------------------------------------------
        // 初回準備
        //------------------------------------------------------
        public override bool IsUseCommonBackground()
        {
            // Reports to the base UI that this screen uses the common background.
            return true;
        }
        /// <summary>
        /// Runs once and builds every widget that does not depend on server data.
        /// CreateClassWinNumList must have filled its item list before any page callback runs,
        /// since both the main-page and class-page delegates loop over it.
        /// </summary>
        public override void onFirstStart()
        {
            IsShowFooterMenu = true;

            // タブ
            CreateTab();

            // メインページ
            CreateMainPage();

            // クラスページ
            CreateClassPage();

            // クラスページ勝利数
            CreateClassWinNumList();

            // マスターズメニュー
            CreateMastersMenu();

            // セレクトリスト
            CreateSelectList();


            // The base start runs only after all pages and lists exist.
            base.onFirstStart();

            UIManager.ChangeViewSceneParam creatTopBarChangeViewSceneParam = new UIManager.ChangeViewSceneParam();
            creatTopBarChangeViewSceneParam.MyPageMenuIndex = 6;
            GameObject objBack = UIManager.GetInstance().creatTopBar(this.gameObject, Data.SystemText.Get("OtherTop_0001"), UIManager.ViewScene.MyPage, true, creatTopBarChangeViewSceneParam);
            // The top bar returned by creatTopBar is moved onto the MyPage layer.
            objBack.layer = LayerMask.NameToLayer("MyPage");
        }

        //------------------------------------------------------
        // Window起動時
        //------------------------------------------------------
        protected override void onOpen()
        {
            // Each opening rebuilds the data-driven parts through Init, which runs as a coroutine
            // on this component.
            base.onOpen();

            StartCoroutine(Init());
        }

        //------------------------------------------------------
        // Window終了時
        //------------------------------------------------------
        protected override void onClose()
        {
            // Final is started on the UIManager instance rather than on this window, so the
            // coroutine does not depend on this window's object staying active. base.onClose runs
            // only at its end.
            UIManager.GetInstance().StartCoroutine(Final());
        }

        //-----------------------
        // 共通処理
        //-----------------------

        private IEnumerator Init()
        {
            // Nothing is requested until global loading has finished.
            while (!Global.IS_LOAD_ALLDONE)
            {
                yield return null;
            }

            // Waits for a previous Final so the select lists and load list are not reset under a
            // new Init.
            while (m_isFinalizing)
            {
                yield return null;
            }

            // Cleared before the request so that a skipped or failed request leaves the masters
            // menu disabled.
            m_isGotMastersMenuInfo = false;
            // The master-point history is fetched only for players for whom the masters menu is
            // open.
            if (IsOpenMasterMenu())
            {
                var task = new Wizard.Scripts.Network.Task.Ranking.MyMasterPointHistoriesTask();
                task.SetParameter();
                // The Cute popups for time-out, HTTP status and result-code errors are suppressed.
                // Failures reach the callbacks below, which only unlock, so the screen still
                // opens.
                task.SkipCuteTimeOutPopup();
                task.SkipCuteHttpStatusErrorPopup();
                task.SkipAllCuteResultCodeCheckErrorPopup();
                StartCoroutine(Toolbox.NetworkManager.Connect(
                                                      task,
                                                      OnSuccess_GetMastersMenuInfo,
                                                      OnFailure_GetMastersMenuInfo,
                                                      OnError_GetMastersMenuInfo,
                                                      true
                                                     ));
                // Lock is taken right after the request starts, and the success, failure and error
                // callbacks each call Unlock once.
                Lock();
                while (IsLocked())
                {
                    yield return null;
                }
            }
            {
                var task = new EmblemInfoTask();
                task.SetParameter(0);//0は特に意味はない
                task.SkipCuteTimeOutPopup();
                task.SkipCuteHttpStatusErrorPopup();
                task.SkipAllCuteResultCodeCheckErrorPopup();
                StartCoroutine(Toolbox.NetworkManager.Connect(
                                                      task,
                                                      OnSuccess_GetInfo,
                                                      OnFailure_GetInfo,
                                                      OnError_GetInfo,
                                                      true
                                                     ));
            }
            // Waiting here makes the degree request start only after the emblem request has
            // finished.
            Lock();
            while (IsLocked())
            {
                yield return null;
            }
            {
                var task = new DegreeInfoTask();
                task.SetParameter(0);//0は特に意味はない
                task.SkipCuteTimeOutPopup();
                task.SkipCuteHttpStatusErrorPopup();
                task.SkipAllCuteResultCodeCheckErrorPopup();
                StartCoroutine(Toolbox.NetworkManager.Connect(
                                                      task,
                                                      OnSuccess_GetInfo,
                                                      OnFailure_GetInfo,
                                                      OnError_GetInfo,
                                                      true
                                                     ));
            }
            // After this wait both the emblem and degree info requests have completed, whatever
            // their outcome.
            Lock();
            while (IsLocked())
            {
                yield return null;
            }

            m_objPreventTouch.GetComponent<UISprite>().spriteName = null;
            // The Init helpers fill widgets from cached data and start asynchronous texture loads.
            // InitMainPage, InitClassPage and InitMastersMenu each Lock before loading and Unlock
            // when the load completes.
            InitMainPage();
            InitClassPage();
            InitClassWinNumList();
            InitMastersMenu();
            InitSelectList();

            // Waits for those texture loads before the first page is shown.
            while (IsLocked())
            {
                yield return null;
            }

            // Reset so that ChangePage(PAGE_NO_ONSTART) is never taken as the current page, and no
            // stale class item is treated as the previous one.
            m_prevPageNo = m_dispPageNo = -1;
            ChangePage(PAGE_NO_ONSTART, false);

            // Tells the UIManager that this view is ready to be shown.
            UIManager.GetInstance().OnReadyViewScene(true, null, null);
        }

        private IEnumerator Final()
        {
            // Init polls this flag, so it is set before any teardown begins.
            m_isFinalizing = true;

            ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
            // Releases every asset group recorded since the last open, then empties the list.
            resMgr.RemoveAssetGroup(m_loadList);
            m_loadList.Clear();

            // Removes the rank digit sprites and past-ranking rows cloned by the Init helpers, so
            // the next Init does not add duplicates.
            NGUITools.DestroyChildren(m_masterRankDispGrid.transform);
            NGUITools.DestroyChildren(m_pastMasterRankingScrollView.transform);

            // Each list's Reset coroutine runs on the UIManager, and polling continues until none
            // of the three reports that it is still resetting.
            ResetSelectList();
            while (IsDuringResetSelectList())
            {
                yield return null;
            }

            // The flag is cleared before base.onClose, so a following Init can proceed as soon as
            // the close completes.
            m_isFinalizing = false;
            base.onClose();
        }

        //------------------------------------------------------
        // [Network] 通信結果コールバック
        //------------------------------------------------------
        private void OnSuccess_GetMastersMenuInfo(NetworkTask.ResultCode code)
        {
            // Enabled only when the history data exists and holds at least one entry.
            // InitMastersMenu reads entry 0 and would fail on an empty list.
            m_isGotMastersMenuInfo = (Data.MyMasterPointHistories != null && 0 < Data.MyMasterPointHistories.rankingHistories.Count);
            Unlock();
        }

        /// <summary>
        /// The failure and error callbacks share one path: they disable the masters menu and
        /// release Init's wait.
        /// </summary>
        private void OnFailure_GetMastersMenuInfo(NetworkTask.ResultCode code)
        {
            CommonError_GetMastersMenuInfo();
        }

        private void OnError_GetMastersMenuInfo(int code)
        {
            CommonError_GetMastersMenuInfo();
        }

        private void CommonError_GetMastersMenuInfo()
        {
            m_isGotMastersMenuInfo = false;
            Unlock();
        }

        /// <summary>
        /// The emblem and degree info results are not inspected here. Every outcome just releases
        /// Init's wait.
        /// </summary>
        private void OnSuccess_GetInfo(NetworkTask.ResultCode code)
        {
            Unlock();
        }

        private void OnFailure_GetInfo(NetworkTask.ResultCode code)
        {
            Unlock();
        }

        private void OnError_GetInfo(int code)
        {
            Unlock();
        }

        //------------------------------------------------------
        // タブの生成
        //------------------------------------------------------
        private void CreateTab()
        {
            // Taken once so that each tab's click closure can use it.
            SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
            // One main tab plus one tab per class gives 8 tabs. Tab i switches to page i.
            const int TAB_NUM = 1 + CLASS_NUM;
            for (int i = 0; i < TAB_NUM; i++)
            {
                // Tab 0 is named "Main(Clone)", and tab 3, for example, is named "Class_3(Clone)".
                string objName = ((i == 0) ? "Main" : "Class_" + i) + "(Clone)";
                Tab tab = NGUITools.AddChild(_tabList._grid.gameObject, _partsTab).GetComponent<Tab>();
                _tabList._tabList.Add(tab);
                tab.name = objName;
                // Each tab starts in the opposite of its first wanted state: tab 0 unselected and
                // the class tabs selected. When Init calls ChangePage(0), ChangeTabStatus's
                // unchanged-state check therefore passes for every tab, so each gets its sprite
                // and position.
                tab.IsSelected = (i != 0);

                // A per-iteration copy, because a closure that captured the loop variable would
                // see its final value of 8.
                int newIdx = i;
                // Clicks play the toggle sound and switch pages with animation. ChangePage ignores
                // a click on the page already shown.
                UIEventListener.Get(tab.gameObject).onClick += delegate { soundMgr.PlaySe(Se.TYPE.SYS_TOGGLE_ON); ChangePage(newIdx, true); };
            }
        }

        //------------------------------------------------------
        // メインページの初期化
        //------------------------------------------------------
        private void CreateMainPage()
        {
            SystemText systemText = Data.SystemText;

            _mainPage._label_headline_userName.text = systemText.Get("Profile_0002");
            _mainPage._label_headline_degree.text = systemText.Get("Profile_0003");
            _mainPage._label_headline_winNum.text = systemText.Get("Profile_0027");
            _mainPage._label_rankingBtn.text = systemText.Get("OtherTop_0002");
            _mainPage._label_headline_userId.text = systemText.Get("Profile_0008");
            _mainPage._label_userIdCopyBtn.text = systemText.Get("Profile_0009");
            _mainPage._label_userNameChangeBtn.text = systemText.Get("Profile_0007");
            _mainPage._label_degreeChangeBtn.text = systemText.Get("Profile_0006");
            _mainPage._label_emblemChangeBtn.text = systemText.Get("Profile_0004");
            _mainPage._label_countryChangeBtn.text = systemText.Get("Profile_0005");
            _mainPage._label_rankListBtn.text = systemText.Get("Profile_0012");
            _mainPage._label_headline_BP.text = systemText.Get("Profile_0010");
            _mainPage._label_headline_nextBP.text = systemText.Get("Profile_0011");
            _mainPage._label_masterMenuBtn_notOpened.text = systemText.Get("Profile_0018");
            _mainPage._label_headline_MP.text = systemText.Get("Profile_0020");
            _mainPage._label_masterMenuBtn.text = systemText.Get("Profile_0018");

            // Handlers are assigned with = rather than +=, so each button has exactly one click
            // handler from this screen.
            UIEventListener.Get(_mainPage._obj_rankingBtn).onClick = OnClickRankingBtn;
            UIEventListener.Get(_mainPage._obj_userIdCopyBtn).onClick = OnClickCopyUserIdBtn;
            UIEventListener.Get(_mainPage._obj_userNameChangeBtn).onClick = OnClickChangeUserNameBtn;
            UIEventListener.Get(_mainPage._obj_degreeChangeBtn).onClick = OnClickChangeDegreeBtn;
            UIEventListener.Get(_mainPage._obj_emblemChangeBtn).onClick = OnClickChangeEmblemBtn;
            UIEventListener.Get(_mainPage._obj_countryChangeBtn).onClick = OnClickChangeCountryBtn;
            UIEventListener.Get(_mainPage._obj_rankListBtn).onClick = OnClickRankListBtn;
            UIEventListener.Get(_mainPage._obj_masterMenuBtn).onClick = OnClickMastersMenuBtn;

            // 非表示前にTweenAlpha設定
            _mainPage.gameObject.SetActive(true);

            // Appear delegate: lifts the panel to the active depth and fades it in. It blocks
            // touch for the fade's duration, which is zero and blocks nothing when not animated.
            // It also removes the grey from every class win-count row, since the main page
            // highlights no class.
            Page.DelegatePage appear = delegate(bool isAnimate)
            {
                _mainPage._panel.depth = m_panelDepth_Active;
                float time = StartTweenAlpha(_mainPage._tweenAlpha, true, isAnimate);
                PreventTouch_On(time);
                for (int i = 0; i < _classWinNumList._itemList.Count; i++)
                {
                    UIManager.SetObjectToGrey(_classWinNumList._itemList[i].gameObject, false);
                }
            };

            // Lowering the leaving page to the inactive depth keeps the incoming page drawn on top
            // during the cross-fade.
            Page.DelegatePage disappear = delegate(bool isAnimate)
            {
                _mainPage._panel.depth = m_panelDepth_Inactive;
                float time = StartTweenAlpha(_mainPage._tweenAlpha, false, isAnimate);
                PreventTouch_On(time);
            };

            // The main page registers no update callback, only appear and disappear.
            _mainPage.SetCallback(appear, disappear, null);
        }

        private void InitMainPage()
        {
            //////////////////////////////////
            ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
            UIManager uiMgr = UIManager.GetInstance();
            // The key form of the path (false) is recorded for release and used for the group
            // load. The form built with true is passed to LoadObject once the group has loaded.
            string assetKey = uiMgr.GetSceneAssetPath(UIManager.AssetBundleNames.Profile, RANK_LIST_TEX_NAME, false);
            // This Lock is released in the load callback, and Init waits for it before showing the
            // page.
            Lock();
            m_loadList.Add(assetKey);
            resMgr.StartCoroutine_LoadAssetGroupAsync(assetKey,
                                                      () =>
                                                          {
                                                              m_texRankList.mainTexture = resMgr.LoadObject(uiMgr.GetSceneAssetPath(UIManager.AssetBundleNames.Profile, RANK_LIST_TEX_NAME, true)) as Texture;
                                                              Unlock();
                                                          }, true);
            m_texRankList.gameObject.SetActive(false); // 遅延ロード対策
            //////////////////////////////////

            // 予めPlayerStaticData.Initialize済みなので情報はセットしてある
            SetUserEmblem();
            SetUserDegree();
            SetUserCountry();
            SetUserRankIcon();
            SetUserName();
            // Ranked win count taken from PlayerStaticData.
            _mainPage._label_winNum.text = PlayerStaticData.UserRankWinCount.ToString();
            // The viewer ID is grouped in thousands and the commas are replaced by spaces before
            // being passed to GetUserIDHidden. For example, 123456789 becomes "123,456,789" and
            // then "123 456 789".
            _mainPage._label_userId.text = VideoHostingUtil.GetUserIDHidden(string.Format("{0:#,0}", PlayerStaticData.UserViewerID).Replace(",", " "));

            // The masters-menu root with master points replaces the battle-point root and gauge
            // when the masters menu is open.
            bool isOpenMastersMenu = IsOpenMasterMenu();
            _mainPage._obj_battlePointRoot.SetActive(!isOpenMastersMenu);
            _mainPage._obj_masterPointRoot.SetActive(isOpenMastersMenu);

            if (isOpenMastersMenu)
            {
                _mainPage._label_MP.text = PlayerStaticData.UserMasterPoint.ToString();
            }
            else
            {
                int currentPoint = PlayerStaticData.UserBattlePointEachRank;
                int nextPoint = PlayerStaticData.UserNextRankExp;
                _mainPage._label_BP.text = PlayerStaticData.UserBattlePoint.ToString();
                // At maximum rank the next-rank value shows "-" instead of a number.
                _mainPage._label_nextBP.text = PlayerStaticData.IsMaxRank() ? "-" : nextPoint.ToString();
                // The gauge shows progress within the current rank. For example, 300 points earned
                // in the rank and 200 still needed give 300 / 500 = 0.6.
                _mainPage._sprite_BPGauge.fillAmount = (float)currentPoint / (currentPoint + nextPoint);
            }
        }

        /// <summary>
        /// Each SetUser helper refreshes one main-page widget from PlayerStaticData. Init calls
        /// them all, and each change callback calls the matching one once the server has accepted
        /// the new value.
        /// </summary>
        private void SetUserEmblem()
        {
            PlayerStaticData.AttachUserEmblemTexture(_mainPage._tex_emblem, PlayerStaticData.EmblemTexSize._256_256);
        }

        private void SetUserDegree()
        {
            PlayerStaticData.AttachUserDegreeTexture(_mainPage._tex_degree, PlayerStaticData.DegreeTexSize._256_64);
        }

        private void SetUserCountry()
        {
            PlayerStaticData.AttachUserCountryTexture(_mainPage._tex_country, PlayerStaticData.CountryTexSize._64_32);
        }

        private void SetUserRankIcon()
        {
            PlayerStaticData.AttachUserRankTexture(_mainPage._tex_rankIcon, PlayerStaticData.RankTexSize._128_128);
        }

        private void SetUserName()
        {
            _mainPage._label_userName.text = PlayerStaticData.UserName;
        }

        //---------------------------------
        // プリベントタッチ
        //---------------------------------
        private void PreventTouch_On(float time)
        {
            // A zero duration returns without counting, so no Off call is scheduled and the
            // counter stays balanced.
            if (time <= 0.0f) { return; }
            // One increment and one scheduled Off per call. For example, fades of 0.1 s and 0.05 s
            // started together raise the count to 2; after 0.05 s it drops to 1 and the blocker
            // stays, and after 0.1 s it reaches 0 and the blocker hides. Invoke finds the method
            // by its name string, so renaming PreventTouch_Off breaks this silently.
            m_preventTouchActiveCnt++;
            Invoke("PreventTouch_Off", time);
            if (!m_objPreventTouch.activeSelf) { m_objPreventTouch.SetActive(true); }
        }
        private void PreventTouch_Off()
        {
            // The blocker hides only when the last pending Off brings the count to zero or below.
            if (--m_preventTouchActiveCnt <= 0)
            {
                if (m_objPreventTouch.activeSelf) { m_objPreventTouch.SetActive(false); }
            }
        }

        //------------------------------------------------------
        // クラスページの初期化
        //------------------------------------------------------
        private void CreateClassPage()
        {
            SystemText systemText = Data.SystemText;

            _classPage._label_headline_nextExp.text = systemText.Get("Profile_0011");
            _classPage._label_headline_winNum.text = systemText.Get("Profile_0027");

            // One item per class, named Class_1(Clone) to Class_7(Clone). Item i belongs to class
            // ID i + 1.
            for (int i = 0; i < CLASS_NUM; i++)
            {
                ClassPageItem item = NGUITools.AddChild(_classPage._obj_itemListRoot, _partsClassPageItem).GetComponent<ClassPageItem>();
                _classPage._itemList.Add(item);
                item.name = "Class_" + (i + 1) + "(Clone)";
            }

            // Fades out the item of the previously shown class page at one above the inactive
            // depth. When the previous page was the main page (0) or none (-1), the index is
            // negative and nothing happens. For example, a previous page of 3 fades item 2.
            Page.DelegatePage disappearPrevClassPageItem = delegate(bool isAnimate)
            {
                int prevClassId = m_prevPageNo - 1;
                if (0 <= prevClassId)
                {
                    ClassPageItem item = _classPage._itemList[prevClassId];
                    item._panel.depth = m_panelDepth_Inactive + 1;
                    StartTweenAlpha(item._tweenAlpha, false, isAnimate);
                }
            };

            // 非表示前にTweenAlpha設定
            _classPage.gameObject.SetActive(true);

            // Appear delegate for the class page panel only. The class item itself is handled by
            // the update delegate.
            Page.DelegatePage appear = delegate(bool isAnimate)
            {
                _classPage._panel.depth = m_panelDepth_Active;
                StartTweenAlpha(_classPage._tweenAlpha, true, isAnimate);
            };

            // When leaving for the main page, ChangePage has already moved the class page number
            // into m_prevPageNo, so the last class item fades out together with the panel.
            Page.DelegatePage disappear = delegate(bool isAnimate)
            {
                _classPage._panel.depth = m_panelDepth_Inactive;
                StartTweenAlpha(_classPage._tweenAlpha, false, isAnimate);
                disappearPrevClassPageItem(isAnimate);
            };

            // Update delegate: fills the class info for the shown class, greys every win-count row
            // except that class's row, fades the previous class item out and fades the current one
            // in above the active depth. For example, page 4 gives classId 3, so row 3 stays
            // coloured and item 3 appears.
            Page.DelegatePage update = delegate(bool isAnimate)
            {
                int classId = m_dispPageNo - 1;
                SetClassInfo(m_dispPageNo);
                for (int i = 0; i < _classWinNumList._itemList.Count; i++)
                {
                    UIManager.SetObjectToGrey(_classWinNumList._itemList[i].gameObject, (i != classId));
                }

                disappearPrevClassPageItem(isAnimate);

                ClassPageItem item = _classPage._itemList[classId];
                item._panel.depth = m_panelDepth_Active + 1;
                StartTweenAlpha(item._tweenAlpha, true, isAnimate);
            };

            _classPage.SetCallback(appear, disappear, update);
        }

        private void InitClassPage()
        {
            ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
            var loadList = new List<string>();
            // Three textures per class: the level icon keyed by the two-digit ID, the name texture
            // from DataMgr, and the profile picture. For class 5 these use "05" and
            // "class_05_profile" plus the DataMgr name.
            for (int i = 0; i < _classPage._itemList.Count; i++)
            {
                int classId = i + 1;
                string classIdStr = classId.ToString("00");
                loadList.Add(resMgr.GetAssetTypePath(classIdStr, ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, false));
                loadList.Add(resMgr.GetAssetTypePath(DataMgr.GetNameTextureName(classId), ResourcesManager.AssetLoadPathType.ClassCharaName, false));
                loadList.Add(resMgr.GetAssetTypePath(GetCharaTexName(classIdStr), ResourcesManager.AssetLoadPathType.ClassCharaProfile, false));
            }

            // All 21 paths go into m_loadList and load as one group under one Lock. The callback
            // assigns the textures to each item and then unlocks.
            Lock();
            m_loadList.AddRange(loadList);
            resMgr.StartCoroutine_LoadAssetGroupAsync(loadList,
                                                      () =>
                                                          {
                                                              for (int i = 0; i < _classPage._itemList.Count; i++)
                                                              {
                                                                  ClassPageItem item = _classPage._itemList[i];

                                                                  int classId = i + 1;
                                                                  string classIdStr = classId.ToString("00");
                                                                  item._tex_chara.mainTexture = resMgr.LoadObject(resMgr.GetAssetTypePath(GetCharaTexName(classIdStr), ResourcesManager.AssetLoadPathType.ClassCharaProfile, true)) as Texture;
                                                                  item._tex_charaName.mainTexture = resMgr.LoadObject(resMgr.GetAssetTypePath(DataMgr.GetNameTextureName(classId), ResourcesManager.AssetLoadPathType.ClassCharaName, true)) as Texture;
                                                                  item._tex_classLevelBase.mainTexture = resMgr.LoadObject(resMgr.GetAssetTypePath(classIdStr, ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, true)) as Texture;
                                                              }
                                                              Unlock();

                                                          }, true);

            // Every class item is set to alpha 0 at once, without animation, so none shows until
            // its page is selected.
            for (int i = 0; i < _classPage._itemList.Count; i++) { StartTweenAlpha(_classPage._itemList[i]._tweenAlpha, false, false); }
        }

        /// <summary>
        /// Takes a 1-based class ID. The ID is used directly as the key into the class parameter
        /// dictionary and, minus one, as the index of the item whose level label is set.
        /// </summary>
        private void SetClassInfo(int classId)
        {
            UIManager.CharaExps expInfo = UIManager.GetInstance().GetClassCharaExps(classId);
            _classPage._itemList[classId - 1]._label_classLevel.text = expInfo.ClassLv.ToString();

            ClassCharaPrm charaInfo = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[classId];
            _classPage._label_winNum.text = charaInfo.GetClassCharaWin().ToString();

            // The gauge shows the ratio reached within the current level, and the label shows the
            // experience needed for the next level.
            _classPage._sprite_expGauge.fillAmount = expInfo.ExpRatioInCurrentLv;
            _classPage._label_nextExp.text = expInfo.ExpRequiredInLvUp.ToString();
        }

        private static string GetCharaTexName(string classId)
        {
            // For example, "07" gives "class_07_profile".
            return "class_" + classId + "_profile";
        }
        //------------------------------------------------------
        // クラスページ勝利数の初期化
        //------------------------------------------------------

        private void CreateClassWinNumList()
        {
            _classWinNumList._label_title.text = Data.SystemText.Get("Profile_0013");

            GameObject root = _classWinNumList._obj_itemListRoot;
            for (int i = 0; i < CLASS_NUM; i++)
            {
                int classId = i + 1;
                ClassWinNumItem item = NGUITools.AddChild(root, _partsWinNumItem).GetComponent<ClassWinNumItem>();
                _classWinNumList._itemList.Add(item);
                item.name = "Class_" + classId + "(Clone)";
                // For example, class 1 uses the sprite "profile_time_use_01".
                item._sprite_class.spriteName = "profile_time_use_" + classId.ToString("00");
            }
        }

        private void InitClassWinNumList()
        {
            IDictionary<int, ClassCharaPrm> charaInfoList = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm();

            // Bars are scaled against the largest class win count. Starting the maximum at 1 keeps
            // the division valid when every class has 0 wins, and those bars then read 0. For
            // example, wins of 10, 40 and 20 give bars of 0.25, 1 and 0.5.
            int maxWinNum = 1;
            for (int i = 0; i < CLASS_NUM; i++)
            {
                int classId = i + 1;
                maxWinNum = Mathf.Max(maxWinNum, charaInfoList[classId].GetClassCharaWin());
            }

            for (int i = 0; i < _classWinNumList._itemList.Count; i++)
            {
                ClassWinNumItem item = _classWinNumList._itemList[i];

                int classId = i + 1;
                int winNum = charaInfoList[classId].GetClassCharaWin();
                item._label_winNum.text = winNum.ToString();
                item._bar_winNum.value = (float)winNum / maxWinNum;
            }
        }

        //------------------------------------------------------
        // Masters Menu
        //------------------------------------------------------
        private void CreateMastersMenu()
        {
            SystemText systemText = Data.SystemText;
            UILabel[] labels = m_nguiObjsMastersMenu.labels;
            labels[(int)LABELS__MASTERS_MENU.MASTER_RANKING].text = systemText.Get("Profile_0019");
            labels[(int)LABELS__MASTERS_MENU.MASTER_POINT].text = systemText.Get("Profile_0020");
            labels[(int)LABELS__MASTERS_MENU.PAST_RANKING].text = systemText.Get("Profile_0021");
            labels[(int)LABELS__MASTERS_MENU.RANKING].text = systemText.Get("Profile_0022");
            labels[(int)LABELS__MASTERS_MENU.OK].text = systemText.Get("Common_0004");

            List<GameObject> objs = m_nguiObjsMastersMenu.objs;
            // The background button and the OK button share one handler, so tapping outside the
            // panel also closes the overlay.
            UIEventListener.Get(objs[(int)OBJS__MASTERS_MENU.BACKGROUND_BTN]).onClick = OnClickMastersMenu_OkBtn;
            UIEventListener.Get(objs[(int)OBJS__MASTERS_MENU.PAST_RANKING_BTN]).onClick = OnClickMastersMenu_PastRankingBtn;
            UIEventListener.Get(objs[(int)OBJS__MASTERS_MENU.RANKING_BTN]).onClick = OnClickMastersMenu_RankingBtn;
            UIEventListener.Get(objs[(int)OBJS__MASTERS_MENU.OK_BTN]).onClick = OnClickMastersMenu_OkBtn;

            m_masterRankDispGrid = objs[(int)OBJS__MASTERS_MENU.RANK_DISP_GRID].GetComponent<UIGrid>();

            CreatePastMasterRanking();
        }
        /// <summary>
        /// Runs only when the masters menu is open and the history request returned at least one
        /// entry. It loads the symbol texture under a Lock and fills the overlay from history entry
        /// 0, the current season.
        /// </summary>
        private void InitMastersMenu()
        {
            if (!IsOpenMasterMenu() || !m_isGotMastersMenuInfo) { return; }

            ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
            UIManager uiMgr = UIManager.GetInstance();
            string assetKey = uiMgr.GetSceneAssetPath(UIManager.AssetBundleNames.Profile, MASTERS_MENU_SYMBLE_TEX_NAME, false);
            Lock();
            m_loadList.Add(assetKey);
            resMgr.StartCoroutine_LoadAssetGroupAsync(assetKey,
                                                      () =>
                                                          {
                                                              UITexture[] textures = m_nguiObjsMastersMenu.textures;
                                                              UITexture texLeft = textures[(int)TEXTURES__MASTERS_MENU.SYMBOL_LEFT];
                                                              Texture tex = resMgr.LoadObject(uiMgr.GetSceneAssetPath(UIManager.AssetBundleNames.Profile, MASTERS_MENU_SYMBLE_TEX_NAME, true)) as Texture;
                                                              textures[(int)TEXTURES__MASTERS_MENU.SYMBOL_RIGHT].mainTexture = tex;
                                                              // One loaded texture is shown in both the left and
                                                              // right symbol slots.
                                                              texLeft.mainTexture = tex;
                                                              Unlock();
                                                          }, true);


            Wizard.Scripts.Network.Data.TableData.MonthlyRanking.MyMasterRanking myRankingInfo = Data.MyMasterPointHistories.rankingHistories[0];
            bool isCalculated = myRankingInfo.isCalculated;

            UILabel[] labels = m_nguiObjsMastersMenu.labels;
            labels[(int)LABELS__MASTERS_MENU.SEASON_NAME].text = Data.Master.MasterRankingSeasonTextDic[myRankingInfo.periodId];
            labels[(int)LABELS__MASTERS_MENU.SEASON_TERM].text = ConvertTime.ToLocal(myRankingInfo.beginTime, myRankingInfo.endTime, ConvertTime.FORMAT.TIME_DATE_LONG);
            // Master points show "0" until the season's result is calculated.
            labels[(int)LABELS__MASTERS_MENU.MASTER_POINT_VALUE].text = isCalculated ? myRankingInfo.score.ToString() : "0";

            GameObject rankObj = m_nguiObjsMastersMenu.objs[(int)OBJS__MASTERS_MENU.RANK_SPRITE];
            // The rank is shown as one cloned sprite per decimal digit, in order; for example,
            // rank 128 adds sprites for "1", "2" and "8". When the rank is uncalculated or not
            // positive, a single "nothing" sprite is added. The grid is laid out later in
            // OpenMastersMenu.
            if (isCalculated && myRankingInfo.rank > 0)
            {
                string rankValue = myRankingInfo.rank.ToString();
                for (int i = 0; i < rankValue.Length; i++)
                {
                    UISprite sprite = NGUITools.AddChild(m_masterRankDispGrid.gameObject, rankObj).GetComponent<UISprite>();
                    sprite.spriteName = "number_master_menu_" + rankValue[i];
                }
            }
            else
            {
                UISprite sprite = NGUITools.AddChild(m_masterRankDispGrid.gameObject, rankObj).GetComponent<UISprite>();
                sprite.spriteName = "number_master_menu_nothing";
            }

            // Past seasons are filled into the past-ranking scroll view at the same time.
            InitMasterRanking();
        }
        private void CreatePastMasterRanking()
        {
            SystemText systemText = Data.SystemText;
            // The headings are written on the row template, so every row cloned from it later
            // carries them.
            UILabel[] labels = m_nguiObjsPastMasterRanking.objs[(int)OBJS__PAST_MASTER_RANKING.RANKING_ITEM].GetComponent<NguiObjs>().labels;
            labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_POINT].text = systemText.Get("Profile_0020");
            labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_RANKING].text = systemText.Get("Profile_0019");
            labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.DURING_AGGRIGATE].text = systemText.Get("Profile_0023");

            m_pastMasterRankingScrollView = m_nguiObjsPastMasterRanking.objs[(int)OBJS__PAST_MASTER_RANKING.SCROLL_VIEW].GetComponent<UIScrollView>();
        }
        private void InitMasterRanking()
        {
            GameObject scrollViewObj = m_pastMasterRankingScrollView.gameObject;
            GameObject rankingItemRootObj = m_nguiObjsPastMasterRanking.objs[(int)OBJS__PAST_MASTER_RANKING.RANKING_ITEM];
            // The template is made active while it is cloned so the clones start active. It is
            // hidden again at the end so the template itself never shows as a row.
            rankingItemRootObj.SetActive(true);

            List<Wizard.Scripts.Network.Data.TableData.MonthlyRanking.MyMasterRanking> myRankingList = Data.MyMasterPointHistories.rankingHistories;
            // Starts at 1 because entry 0 is the current season, which the overlay shows instead.
            for (int i = 1; i < myRankingList.Count; i++)
            {
                Wizard.Scripts.Network.Data.TableData.MonthlyRanking.MyMasterRanking periodRanking = myRankingList[i];
                bool isCalculated = periodRanking.isCalculated;

                UILabel[] labels = NGUITools.AddChild(scrollViewObj, rankingItemRootObj).GetComponent<NguiObjs>().labels;
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.SEASON_NAME].text = Data.Master.MasterRankingSeasonTextDic[periodRanking.periodId];
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.SEASON_TERM].text = ConvertTime.ToLocal(periodRanking.beginTime, periodRanking.endTime, ConvertTime.FORMAT.TIME_DATE_LONG);
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_POINT_VALUE].text = periodRanking.score.ToString();
                // A rank of 0 or below shows "- " instead of a number.
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_RANKING_VALUE].text = (periodRanking.rank > 0) ? periodRanking.rank.ToString() : "- ";

                // Point and rank labels show only for calculated seasons. Otherwise only the
                // DURING_AGGRIGATE label is shown.
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_POINT].gameObject.SetActive(isCalculated);
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_POINT_VALUE].gameObject.SetActive(isCalculated);
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_RANKING].gameObject.SetActive(isCalculated);
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.MASTER_RANKING_VALUE].gameObject.SetActive(isCalculated);
                labels[(int)LABELS__PAST_MASTER_RANKING_ITEM.DURING_AGGRIGATE].gameObject.SetActive(!isCalculated);
            }
            rankingItemRootObj.SetActive(false);
        }

        public bool IsOpenMasterMenu()
        {
            // Open only when the player has master rank and the MyPage data enables master-point
            // ranking.
            return (PlayerStaticData.IsMasterRank() && Data.MyPage.data.IsMasterPointRanking);
        }

        //------------------------------------------------------
        // Select List
        //------------------------------------------------------
        private void CreateSelectList()
        {
            // Each list is cloned under m_rootSystemUI, placed at the template's local position,
            // created for its type and kept hidden until a change dialog shows it.
            m_emblemSelectList = NGUITools.AddChild(m_rootSystemUI, m_partsSelectList).GetComponent<ProfileSelectList>();
            m_emblemSelectList.transform.localPosition = m_partsSelectList.transform.localPosition;
            m_emblemSelectList.name = "EmblemSelectList(Clone)";
            m_emblemSelectList.Create(ProfileSelectList.TYPE.EMBLEM);
            m_emblemSelectList.gameObject.SetActive(false);

            m_degreeSelectList = NGUITools.AddChild(m_rootSystemUI, m_partsSelectList).GetComponent<ProfileSelectList>();
            m_degreeSelectList.transform.localPosition = m_partsSelectList.transform.localPosition;
            m_degreeSelectList.name = "DegreeSelectList(Clone)";
            m_degreeSelectList.Create(ProfileSelectList.TYPE.DEGREE);
            m_degreeSelectList.gameObject.SetActive(false);

            m_countrySelectList = NGUITools.AddChild(m_rootSystemUI, m_partsSelectList).GetComponent<ProfileSelectList>();
            m_countrySelectList.transform.localPosition = m_partsSelectList.transform.localPosition;
            m_countrySelectList.name = "CountrySelectList(Clone)";
            m_countrySelectList.Create(ProfileSelectList.TYPE.COUNTRY);
            m_countrySelectList.gameObject.SetActive(false);
        }
        private void InitSelectList()
        {
            ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;

            // 称号
            List<Emblem> emblemList = Data.Master.EmblemList;
            // Only acquired emblems are listed. The new-flag getter reads data.is_new each time it
            // is called, and the unset callback clears the flag for that emblem's ID. data and
            // emblemId are declared inside the loop, so each closure keeps its own entry.
            for (int i = 0; i < emblemList.Count; i++)
            {
                Emblem data = emblemList[i];
                if (!data.is_acquired) { continue; }
                int emblemId = data.emblem_id;
                string keyStr = emblemId.ToString();
                ResourcesManager.AssetLoadPathType loadType = ResourcesManager.AssetLoadPathType.Emblem_256_256;
                m_emblemSelectList.AddItem(keyStr, true, delegate { return data.is_new; },
                                           resMgr.GetAssetTypePath(keyStr, loadType, false),
                                           resMgr.GetAssetTypePath(keyStr, loadType, true),
                                           false, data.emblem_name, delegate { Data.Master.UnsetEmblemNew(emblemId); });
            }
            // The current emblem is selected, its page is made the displayed page, and only that
            // page's textures are loaded.
            int classIdx = m_emblemSelectList.SelectItemWithKey(PlayerStaticData.UserEmblemID.ToString());
            m_emblemSelectList.SetDispPage(classIdx);
            m_emblemSelectList.LoadDispPage();

            // 階級
            List<Degree> degreeList = Data.Master.DegreeList;
            for (int i = 0; i < degreeList.Count; i++)
            {
                Degree data = degreeList[i];
                bool isAcquired = data.is_acquired;
                // Special degrees appear only once acquired. Ordinary degrees are listed either
                // way, but unacquired ones get null asset paths, so nothing is loaded for them.
                if (data.is_special && !isAcquired) { continue; }
                int degreeId = data.degree_id;
                string keyStr = degreeId.ToString();
                ResourcesManager.AssetLoadPathType loadType = ResourcesManager.AssetLoadPathType.Degree_256_64;
                m_degreeSelectList.AddItem(keyStr, isAcquired, delegate { return data.is_new; },
                                           isAcquired ? resMgr.GetAssetTypePath(keyStr, loadType, false) : null,
                                           isAcquired ? resMgr.GetAssetTypePath(keyStr, loadType, true) : null,
                                           !isAcquired, null, delegate { Data.Master.UnsetDegreeNew(degreeId); });
            }
            classIdx = m_degreeSelectList.SelectItemWithKey(PlayerStaticData.UserDegreeID.ToString());
            m_degreeSelectList.SetDispPage(classIdx);
            m_degreeSelectList.LoadDispPage();

            // 国旗
            m_countrySelectList.AddItem("", true, null, null, null, true, Data.SystemText.Get("Profile_0017"), null);
            List<Country> countryList = Data.Master.CountryList;
            for (int i = 0; i < countryList.Count; i++)
            {
                string keyStr = countryList[i].country_id;
                ResourcesManager.AssetLoadPathType loadType = ResourcesManager.AssetLoadPathType.Country_128_64;
                m_countrySelectList.AddItem(keyStr, true, null,
                                            resMgr.GetAssetTypePath(keyStr, loadType, false),
                                            resMgr.GetAssetTypePath(keyStr, loadType, true),
                                            false, null, null);
            }
            // The country list is selected by code string rather than by numeric ID.
            classIdx = m_countrySelectList.SelectItemWithKey(PlayerStaticData.UserCountryCode);
            m_countrySelectList.SetDispPage(classIdx);
            m_countrySelectList.LoadDispPage();
        }
        private void ResetSelectList()
        {
            UIManager uiMgr = UIManager.GetInstance();
            // The Reset coroutines run on the UIManager, and Final polls IsDuringResetSelectList
            // until all three finish.
            uiMgr.StartCoroutine(m_emblemSelectList.Reset());
            uiMgr.StartCoroutine(m_degreeSelectList.Reset());
            uiMgr.StartCoroutine(m_countrySelectList.Reset());
        }
        private bool IsDuringResetSelectList()
        {
            return (m_emblemSelectList.IsDuringReset() || m_degreeSelectList.IsDuringReset() || m_countrySelectList.IsDuringReset());
        }

        //------------------------------------------------------
        // [Event] ページ切り替え処理
        //------------------------------------------------------
        private void ChangePage(int pageNo, bool isAnimate)
        {
            // A request for the page already shown does nothing, so repeated tab clicks replay no
            // animation.
            if (m_dispPageNo == pageNo) { return; }
            // The previous page number must be stored before the page callbacks run, because the
            // class-page delegates read it.
            m_prevPageNo = m_dispPageNo;
            m_dispPageNo = pageNo;

            bool isMainPage = (pageNo == MAIN_PAGE_NO);
            // Both pages receive a state on every switch: the main page is active only for page 0,
            // and the class page for any other number.
            _mainPage.SetActive(isMainPage, isAnimate);
            _classPage.SetActive(!isMainPage, isAnimate);

            for (int i = 0; i < _tabList._tabList.Count; i++)
            {
                // Every tab is passed its wanted state, and ChangeTabStatus ignores tabs that are
                // already in that state.
                ChangeTabStatus(i, (i == m_dispPageNo), isAnimate);
            }
        }

        private void ChangeTabStatus(int idx, bool isActive, bool isAnimate)
        {
            Tab tab = _tabList._tabList[idx];
            // An unchanged tab keeps its sprite and position, and its tween is not restarted.
            if (tab.IsSelected == isActive) { return; }
            tab.IsSelected = isActive;
            // For example, tab 0 when active uses "profile_tab_mydata_on", and tab 3 when inactive
            // uses "profile_tab_03_off".
            tab._sprite.spriteName = ((idx == 0) ? "profile_tab_mydata" : "profile_tab_" + idx.ToString("00")) + ((isActive) ? "_on" : "_off");

            // タブの移動
            TweenPosition tp = tab._tweenPos;
            // Only the height changes between the on and off positions, and the x and z of the
            // current position are kept.
            Vector3 localPos = tab.transform.localPosition;
            Vector3 posOn = localPos;
            posOn.y = _tabList._posY_tabOn;
            Vector3 posOff = localPos;
            posOff.y = _tabList._posY_tabOff;
            if (isAnimate)
            {
                // When animated, the tab moves from the opposite height to its new one.
                tp.from = (isActive) ? posOff : posOn;
                tp.to = (isActive) ? posOn : posOff;
            }
            else
            {
                // Without animation, from and to are equal, so playing the tween snaps the tab to
                // place.
                tp.from = tp.to = (isActive) ? posOn : posOff;
            }
            // The tween keeps its own duration, which this method does not change.
            tp.ResetToBeginning();
            tp.PlayForward();
        }

        //------------------------------------------------------
        // ロック処理
        //------------------------------------------------------
        public void Lock() { m_lockCnt++; }
        /// <summary>
        /// Lock and Unlock are public, so the count can also be changed outside this class. An
        /// extra Unlock makes the count negative, and IsLocked then stays false until enough Locks
        /// follow.
        /// </summary>
        public void Unlock() { m_lockCnt--; }
        private bool IsLocked() { return (0 < m_lockCnt); }
        public bool IsGotMasterMenuInfo { get { return m_isGotMastersMenuInfo; } }
        /// <summary>
        /// Paths added here are released with the rest in Final.
        /// </summary>
        public void AddToLoadList(string path) { m_loadList.Add(path); }
        //------------------------------------------------------
        // 遷移アニメーション
        //------------------------------------------------------
        private void StartTweenPos(TweenPosition tp, Vector3 from, Vector3 to, bool isAnimate)
        {
            // When animated, the tween moves from one position to the other over m_appearTime.
            // Otherwise both ends are set to the target with zero duration, so it snaps.
            if (isAnimate)
            {
                tp.from = from;
                tp.to = to;
                tp.duration = m_appearTime;
            }
            else
            {
                tp.from = tp.to = to;
                tp.duration = 0.0f;
            }
            tp.ResetToBeginning();
            tp.PlayForward();
        }
        /// <summary>
        /// Returns the duration it set: m_appearTime for appearing and m_disappearTime for
        /// disappearing (0.1 s and 0.05 s by default), or 0 when not animated. Callers pass it to
        /// PreventTouch_On, which blocks touch only when it is above zero.
        /// </summary>
        private float StartTweenAlpha(TweenAlpha ta, bool isAppear, bool isAnimate)
        {
            if (isAnimate)
            {
                ta.from = (isAppear) ? 0.0f : 1.0f;
                ta.to = (isAppear) ? 1.0f : 0.0f;
                ta.duration = (isAppear) ? m_appearTime : m_disappearTime;
            }
            else
            {
                ta.from = ta.to = (isAppear) ? 1.0f : 0.0f;
                ta.duration = 0.0f;
            }
            ta.ResetToBeginning();
            ta.PlayForward();
            return ta.duration;
        }

        //------------------------------------------------------
        // [Event] イベントハンドラー
        //------------------------------------------------------
        private void OnClickRankingBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // Switches to the Ranking view scene.
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Ranking);
        }

        private void OnClickChangeEmblemBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // Cleared before each dialog so a stale value from an earlier use cannot suppress this
            // dialog's close resync.
            m_isChangingEmblem = false;
            DialogBase dialog = CreateDialogWithSelectList(m_emblemSelectList, "Profile_0004");
            dialog.onPushButton1 += delegate
            {
                string keyStr = m_emblemSelectList.GetSelectedItemKey();
                // An empty selection is ignored. A different emblem is sent to the server, and the
                // flag is set so the close handler leaves the list alone until the request's
                // callback resyncs it. Choosing the current emblem sends nothing.
                if (string.IsNullOrEmpty(keyStr)) { return; }
                if (PlayerStaticData.UserEmblemID.ToString() != keyStr)
                {
                    EmblemUpdateTask task = new EmblemUpdateTask();
                    task.SetParameter(int.Parse(keyStr));
                    StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccess_ChangeEmblem, null, OnError_ChangeEmblem, true));
                    m_isChangingEmblem = true;
                }
            };
            // This handler is added after CreateDialogWithSelectList assigned its own OnClose, so
            // it runs after the list has been closed and returned to its home.
            dialog.OnClose += delegate
            {
                if (!m_isChangingEmblem) { OnCloseEmblemSelectList(); }
            };
        }

        /// <summary>
        /// Reselects the emblem recorded in PlayerStaticData, which reverts any choice that was not
        /// applied. It then shows that emblem's page, unloads every other page's textures and loads
        /// the shown page.
        /// </summary>
        private void OnCloseEmblemSelectList()
        {
            int newClassIdx = m_emblemSelectList.SelectItemWithKey(PlayerStaticData.UserEmblemID.ToString());
            m_emblemSelectList.SetDispPage(newClassIdx);
            m_emblemSelectList.UnloadAllPageExceptDispPage();
            m_emblemSelectList.LoadDispPage();
        }

        private void OnSuccess_ChangeEmblem(NetworkTask.ResultCode code)
        {
            m_isChangingEmblem = false;
            // The selection is still the key that was sent, because the resync has not run yet.
            // The new ID is stored before the main page and list are refreshed from it.
            PlayerStaticData.UserEmblemID = int.Parse(m_emblemSelectList.GetSelectedItemKey());
            SetUserEmblem();
            OnCloseEmblemSelectList();
        }

        /// <summary>
        /// On error the list falls back to the emblem that is still stored.
        /// </summary>
        private void OnError_ChangeEmblem(int code)
        {
            m_isChangingEmblem = false;
            OnCloseEmblemSelectList();
        }

        private void OnClickChangeCountryBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            m_isChangingCountry = false;
            DialogBase dialog = CreateDialogWithSelectList(m_countrySelectList, "Profile_0005");
            dialog.onPushButton1 += delegate
            {
                string keyStr = m_countrySelectList.GetSelectedItemKey();
                // The empty key stands for no country, so there is no empty-key early return as
                // for emblem and degree. A null stored code with an empty selection differs as
                // strings, but both are empty, and the inner check avoids sending a request for
                // that.
                if (PlayerStaticData.UserCountryCode != keyStr)
                {
                    if (!string.IsNullOrEmpty(PlayerStaticData.UserCountryCode) || !string.IsNullOrEmpty(keyStr))
                    {
                        CountryCodeSetTask task = new CountryCodeSetTask();
                        task.SetParameter(keyStr);
                        StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccess_ChangeCountry, null, OnError_ChangeCountry, true));
                        m_isChangingCountry = true;
                    }
                }
            };
            dialog.OnClose += delegate
            {
                if (!m_isChangingCountry) { OnCloseCountrySelectList(); }
            };
        }

        /// <summary>
        /// Same resync as for emblems, keyed by the stored country code string.
        /// </summary>
        private void OnCloseCountrySelectList()
        {
            int newIdx = m_countrySelectList.SelectItemWithKey(PlayerStaticData.UserCountryCode);
            m_countrySelectList.SetDispPage(newIdx);
            m_countrySelectList.UnloadAllPageExceptDispPage();
            m_countrySelectList.LoadDispPage();
        }

        private void OnSuccess_ChangeCountry(NetworkTask.ResultCode code)
        {
            m_isChangingCountry = false;
            // The selected key, which may be empty for no country, is stored as the player's code.
            PlayerStaticData.UserCountryCode = m_countrySelectList.GetSelectedItemKey();
            SetUserCountry();
            OnCloseCountrySelectList();
        }

        private void OnError_ChangeCountry(int code)
        {
            m_isChangingCountry = false;
            OnCloseCountrySelectList();
        }

        private void OnClickChangeDegreeBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            m_isChangingDegree = false;
            DialogBase dialog = CreateDialogWithSelectList(m_degreeSelectList, "Profile_0006");
            dialog.onPushButton1 += delegate
            {
                string keyStr = m_degreeSelectList.GetSelectedItemKey();
                // Same flow as the emblem change, using degree IDs.
                if (string.IsNullOrEmpty(keyStr)) { return; }
                if (PlayerStaticData.UserDegreeID.ToString() != keyStr)
                {
                    DegreeUpdateTask task = new DegreeUpdateTask();
                    task.SetParameter(int.Parse(keyStr));
                    StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccess_ChangeDegree, null, OnError_ChangeDegree, true));
                    m_isChangingDegree = true;
                }
            };
            dialog.OnClose += delegate
            {
                if (!m_isChangingDegree) { OnCloseDegreeSelectList(); }
            };
        }

        /// <summary>
        /// Reverts the degree list to the stored degree ID and keeps only the shown page's textures
        /// loaded.
        /// </summary>
        private void OnCloseDegreeSelectList()
        {
            int newClassIdx = m_degreeSelectList.SelectItemWithKey(PlayerStaticData.UserDegreeID.ToString());
            m_degreeSelectList.SetDispPage(newClassIdx);
            m_degreeSelectList.UnloadAllPageExceptDispPage();
            m_degreeSelectList.LoadDispPage();
        }

        private void OnSuccess_ChangeDegree(NetworkTask.ResultCode code)
        {
            m_isChangingDegree = false;
            // The selected key is still the ID that was sent, because the close resync was
            // deferred.
            PlayerStaticData.UserDegreeID = int.Parse(m_degreeSelectList.GetSelectedItemKey());
            SetUserDegree();
            OnCloseDegreeSelectList();
        }

        private void OnError_ChangeDegree(int code)
        {
            m_isChangingDegree = false;
            OnCloseDegreeSelectList();
        }

        /// <summary>
        /// Borrows a select list into a medium dialog with a decision button. The list's transform
        /// is saved first, and the OnClose assigned here closes the list, restores the transform
        /// and hides the list. Callers add their own handlers to OnClose with +=, so those run
        /// after this one.
        /// </summary>
        private DialogBase CreateDialogWithSelectList(ProfileSelectList selectList, string titleStringId)
        {
            GameObject selectListObj = selectList.gameObject;
            Transform selectListTrans = selectList.transform;
            TransformParam param = new TransformParam();
            param.Save(selectListTrans);
            SystemText systemText = Data.SystemText;
            DialogBase ret = UIManager.GetInstance().CreateDialogClose(false);
            ret.SetSize(DialogBase.Size.M);
            ret.SetTitleLabel(systemText.Get(titleStringId));
            ret.SetButtonLayout(DialogBase.ButtonLayout.DecisionBtn);
            ret.OnClose = delegate
            {
                selectList.Close();
                param.Restore(selectListTrans);
                selectListObj.SetActive(false);
            };
            // SetObj moves the list into the dialog at its current local position. The saved
            // TransformParam puts it back on close.
            ret.SetObj(selectListObj, selectListTrans.localPosition);
            selectListObj.SetActive(true);
            selectList.Open();
            return ret;
        }

        private void OnClickChangeUserNameBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            SystemText systemText = Data.SystemText;
            // The same 12 passed as the second argument is inserted into the info text through
            // Title_0024.
            DialogBase dialog = UIManager.GetInstance().CreateInputDialogClose(24, 12, UIInput.KeyboardType.Default);
            dialog.SetTitleLabel(systemText.Get("Profile_0007"));
            var labels = dialog.InputAreaObjs.labels;
            // Label 0 holds the input text. It starts with the current name and is read back when
            // the decision button is pressed.
            labels[0].text = PlayerStaticData.UserName;
            labels[(int)InputDialog.LABELS.EMBLEM_NAME].text = systemText.Get("Title_0002");
            labels[(int)InputDialog.LABELS.EMBLEM_INFO].text = systemText.Get("Title_0024", 12.ToString());
            dialog.onPushButton1 = delegate
            {
                m_tmpUserName = labels[0].text;
                // The update is sent only for a changed name. No failure or error callback is
                // passed, so only a success changes the stored name.
                if (PlayerStaticData.UserName != m_tmpUserName)
                {
                    NameUpdateTask task = new NameUpdateTask();
                    task.SetParameter(m_tmpUserName);
                    StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccess_ChangeName, null, null, true));
                }
            };
        }

        private void OnSuccess_ChangeName(NetworkTask.ResultCode code)
        {
            // The name held since the request was sent becomes the player's name and is shown in a
            // confirmation dialog.
            PlayerStaticData.UserName = m_tmpUserName;
            SetUserName();
            UIManager.GetInstance().CreateConfirmationDialog(Data.SystemText.Get("Profile_0014", m_tmpUserName));
        }

        private void OnClickCopyUserIdBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // The plain viewer ID is copied, not the grouped and hidden form shown on the main
            // page.
            NativePluginWrapper.SetStringToClipboard(PlayerStaticData.UserViewerID.ToString());
            UIManager.GetInstance().CreateConfirmationDialog(Data.SystemText.Get("Profile_0015"));
        }

        private void OnClickRankListBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            GameObject rankListTexObj = m_texRankList.gameObject;
            Transform rankListTexTrans = m_texRankList.transform;
            // Uses the same borrow-and-restore pattern as the select lists, with only an OK
            // button. The texture is hidden again on close.
            TransformParam param = new TransformParam();
            param.Save(rankListTexTrans);
            SystemText systemText = Data.SystemText;
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetSize(DialogBase.Size.M);
            dialog.SetTitleLabel(systemText.Get("Profile_0012"));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            dialog.OnClose = delegate
            {
                param.Restore(rankListTexTrans);
                rankListTexObj.SetActive(false);
            };
            dialog.SetObj(rankListTexObj, rankListTexTrans.localPosition);
            rankListTexObj.SetActive(true);
        }

        private void OnClickMastersMenuBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // The overlay opens only when history data was received. Otherwise a message dialog is
            // shown.
            if (m_isGotMastersMenuInfo)
            {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_DIALOG_OPEN);
                OpenMastersMenu();
            }
            else
            {
                UIManager.GetInstance().CreateConfirmationDialog(Data.SystemText.Get("Profile_0024"));
            }
        }

        private void OnClickMastersMenu_PastRankingBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // Past seasons exist only beyond entry 0, so at least two entries are needed. With one
            // entry a message is shown instead.
            if (Data.MyMasterPointHistories.rankingHistories.Count >1)
            {
                GameObject rankingObj = m_nguiObjsPastMasterRanking.gameObject;
                Transform rankingTrans = m_nguiObjsPastMasterRanking.transform;
                TransformParam param = new TransformParam();
                param.Save(rankingTrans);
                SystemText systemText = Data.SystemText;
                DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
                dialog.SetSize(DialogBase.Size.M);
                dialog.SetTitleLabel(systemText.Get("Profile_0021"));
                dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                // The dialog gets a vertical scroll bar tied to the past-ranking scroll view.
                dialog.AddVScrollBar(m_pastMasterRankingScrollView);
                dialog.OnClose = delegate
                {
                    param.Restore(rankingTrans);
                    rankingObj.SetActive(false);
                };
                dialog.SetObj(rankingObj, rankingTrans.localPosition);
                rankingObj.SetActive(true);
                // The rows are laid out after the panel becomes active, and then the scroll view
                // is reset to its start position.
                m_pastMasterRankingScrollView.GetComponent<UIGrid>().Reposition();
                m_pastMasterRankingScrollView.ResetPosition();
            }
            else
            {
                UIManager.GetInstance().CreateConfirmationDialog(Data.SystemText.Get("Profile_0025"));
            }
        }

        private void OnClickMastersMenu_RankingBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            RankingUI.s_rankingTypeOnStart = RankingUI.RANKING_TYPE.MIN;
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Ranking);
            // The overlay is closed after the switch to the Ranking view scene is requested.
            CloseMastersMenu();
        }

        private void OnClickMastersMenu_OkBtn(GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
            CloseMastersMenu();
        }

        /// <summary>
        /// Shows the overlay. Each tween fades in with its own duration and delay, the background
        /// effect fades in through iTween over duration 0, and the scale tween runs in 40 percent
        /// of duration 2 after delay 2; for example, a duration of 0.5 s gives 0.2 s. Touch stays
        /// blocked for duration 0.
        /// </summary>
        private void OpenMastersMenu()
        {
            m_nguiObjsMastersMenu.gameObject.SetActive(true);
            m_masterRankDispGrid.Reposition();
            for (int i = 0; i < m_tweenAlphaMastersMenuList.Length; i++)
            {
                TweenAlpha tweenAlpha = m_tweenAlphaMastersMenuList[i];
                tweenAlpha.from = 0.0f;
                tweenAlpha.to = 1.0f;
                tweenAlpha.duration = m_durationMastersMenuList[i];
                tweenAlpha.delay = m_delayMastersMenuList[i];
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
            }

            GameObject obj = m_nguiObjsMastersMenu.objs[(int)OBJS__MASTERS_MENU.BACKGROUND_EFFECT];
            obj.SetActive(true);
            float duration = m_durationMastersMenuList[0];
            iTween.FadeTo(obj, iTween.Hash("alpha", 1.0f, "time", duration));

            TweenScale tweenScale = m_nguiObjsMastersMenu.tweenScale;
            tweenScale.duration = m_durationMastersMenuList[2] * 0.4f;
            tweenScale.delay = m_delayMastersMenuList[2];
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();

            PreventTouch_MastersMenu_On();
            // The Invoke finds PreventTouch_MastersMenu_Off by name, so renaming that method
            // breaks the unblock silently.
            Invoke("PreventTouch_MastersMenu_Off", duration);

            // A hidden dialog with its back view disabled acts as a close handle: when the dialog
            // system starts closing it, OnCloseStart tears the overlay down through
            // CloseMastersMenu.
            m_mastersMenuDialog = UIManager.GetInstance().CreateDialogClose(false);
            m_mastersMenuDialog.gameObject.SetActive(false);
            m_mastersMenuDialog.InactiveBackView();
            m_mastersMenuDialog.OnCloseStart += delegate { CloseMastersMenu(); };
        }

        private void CloseMastersMenu()
        {
            // The field is cleared before the dialog is closed. If that close raises OnCloseStart,
            // the nested CloseMastersMenu call sees null and returns.
            if (m_mastersMenuDialog == null) { return; }

            DialogBase tmpDialog = m_mastersMenuDialog;
            m_mastersMenuDialog = null;
            tmpDialog.CloseWithoutSelect();
            Destroy(tmpDialog.gameObject);

            // Every tween fades out over 0.1 s with no delay, the background effect hides at once,
            // and the overlay object is deactivated by name-based Invoke once the fade ends.
            float duration = 0.1f;
            for (int i = 0; i < m_tweenAlphaMastersMenuList.Length; i++)
            {
                TweenAlpha tweenAlpha = m_tweenAlphaMastersMenuList[i];
                tweenAlpha.from = 1.0f;
                tweenAlpha.to = 0.0f;
                tweenAlpha.duration = duration;
                tweenAlpha.delay = 0.0f;
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
            }
            m_nguiObjsMastersMenu.objs[(int)OBJS__MASTERS_MENU.BACKGROUND_EFFECT].SetActive(false);
            Invoke("InacitivateMastersMenu", duration);
            // Input is blocked during the fade-out. The blocker is switched off again only by the
            // delayed call scheduled in OpenMastersMenu.
            PreventTouch_MastersMenu_On();
        }

        private void InacitivateMastersMenu()
        {
            // Called by name through Invoke from CloseMastersMenu.
            m_nguiObjsMastersMenu.gameObject.SetActive(false);
        }

        private void PreventTouch_MastersMenu_On()
        {
            // Shows the overlay's own touch blocker, which is separate from m_objPreventTouch and
            // its counter.
            m_nguiObjsMastersMenu.objs[(int)OBJS__MASTERS_MENU.PREVENT_TOUCH_OBJ].SetActive(true);
        }

        private void PreventTouch_MastersMenu_Off()
        {
            // Called by name through Invoke from OpenMastersMenu.
            m_nguiObjsMastersMenu.objs[(int)OBJS__MASTERS_MENU.PREVENT_TOUCH_OBJ].SetActive(false);
        }
        /////////////////////////////////////////////////////////////
    }
}
