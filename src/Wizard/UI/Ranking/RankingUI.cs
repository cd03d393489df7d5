/*
 * Drives a ranking screen with two ranking kinds: a battle-point or master ranking, and a
 * per-class rank-match ranking. onFirstStart builds the info objects, the menu, both ranking list
 * components and seven class buttons once. Every menu, class or season button calls ChangeRanking,
 * which either requests fresh data over the network or reuses a cached copy younger than five
 * minutes. ChangeRanking_SetInfo then fills list rows and queues emblem, degree, country and rank
 * icon textures, revealing the list once the first few rows have loaded. Closing clears the cache,
 * stops the load queue and releases loaded assets before base.onClose runs.
 */
namespace Wizard.UI.Ranking
{
    using Cute;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Wizard.UI.Ranking.Info;
    using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;
    using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;
    //using Wizard.Scripts.Network.Data.TaskData.Ranking;

    public class RankingUI : UIBase
    {
        /// <summary>
        /// Hidden in onFirstStart and replaced by _menuOBT, so every later use of _menu refers to
        /// the _menuOBT object.
        /// </summary>
        [SerializeField]
        private Menu _menu;
        [SerializeField]
        private Menu _menuOBT;
        /// <summary>
        /// Shown when the displayed ranking info uses the Normal display format; otherwise
        /// _classRankingCompo is used.
        /// </summary>
        [SerializeField]
        private NormalRanking _normalRankingCompo;
        private const int RANKING_ITEM_MAX_NUM = 120;
        [SerializeField]
        private ClassRanking _classRankingCompo;
        [SerializeField]
        private GameObject _partsMenuItem_2Labels;
        [SerializeField]
        private GameObject _partsMenuItem_3Labels;
        [SerializeField]
        private GameObject _partsHeader;
        [SerializeField]
        private GameObject _partsRankingItem;
        [SerializeField]
        private GameObject _partsErrorMsg;
        [SerializeField]
        private GameObject _partsClassBtn;
        /// <summary>
        /// Loads the texture groups queued for each row; it is cleared, paused and restarted as the
        /// displayed ranking changes.
        /// </summary>
        private LoadQueue _loadQueue = new LoadQueue();
        /// <summary>
        /// Maps a prefixed texture key such as "e5" to its loaded texture; a null value is a
        /// placeholder for a load that has been queued but not finished.
        /// </summary>
        private Dictionary<string, UnityEngine.Texture> _loadTexDic = new Dictionary<string, UnityEngine.Texture>();
        /// <summary>
        /// Asset paths loaded so far, released as one group by InterruptLoad.
        /// </summary>
        private List<string> _unloadList = new List<string>();
        private MenuItem[] _menuItems;
        /// <summary>
        /// Filled once by CreateInfo with one entry per RANKING_TYPE value below MAX.
        /// </summary>
        private Dictionary<RANKING_TYPE, Info.Base> _infoDic = new Dictionary<RANKING_TYPE, Info.Base>();
        private ClassBtnItem[] _classBtnItems;
        private const int CLASS_BTN_NUM = 7;
        private float _posY_classBtnOn;
        private float _posY_classBtnOff;
        private const int CLASS_TYPE_ONSTART = 0;
        /// <summary>
        /// Ranking data keyed by GetCacheRegisterKey, each with the time it was stored, so
        /// revisiting a ranking within five minutes skips the network request.
        /// </summary>
        private Dictionary<string, CacheType> _cacheDic = new Dictionary<string, CacheType>();
        /// <summary>
        /// Counts finished row loads since the last interrupt or pause; the list is revealed when
        /// it reaches the row threshold.
        /// </summary>
        private int _loadedCount;
        private const int LOAD_ITEM_MIN_NUM = 6;
        private const float UPDATE_INTERVAL_MINUTES = 5f;
        /// <summary>
        /// Set to MAX by Init, a value with no info entry, so the first ChangeRanking always treats
        /// the ranking type as changed.
        /// </summary>
        private RANKING_TYPE _dispRankingType;
        private int _dispClassType;
        private Info.Base _dispRankingInfo;
        private bool _isDisplayNowSeason;
        private BaseRanking _useRankingCompo;
        private System.Action _onFinishChangeRanking;
        private bool _isDisplayLoadingIcon;
        /// <summary>
        /// True when the ranking type or class differs from what was shown; a season toggle alone
        /// leaves it false, so loaded textures are kept.
        /// </summary>
        private bool _isChangedDispRanking;
        private bool _isUpdatedRankingData;
        /// <summary>
        /// Set while Final runs so that a reopen waiting in Init does not start before the teardown
        /// finishes.
        /// </summary>
        private bool _isFinalizing;
        /// <summary>
        /// Static so it can be set before the screen opens to pick the first ranking shown; Final
        /// resets it to MIN.
        /// </summary>
        public static RANKING_TYPE s_rankingTypeOnStart = RANKING_TYPE.MIN;
        public override bool IsUseCommonBackground() => 
            true;

        /// <summary>
        /// Sets shared prefab labels before they are cloned, then builds the screen. CreateInfo
        /// must run before CreateMenu, because CreateMenu reads _infoDic for each button's title.
        /// </summary>
        public override void onFirstStart()
        {
            this._menu.gameObject.SetActive(false);
            this._menuOBT.gameObject.SetActive(true);
            this._menu = this._menuOBT;
            base.IsShowFooterMenu = true;
            SystemText text = Data.SystemText;
            string str = text.Get("OtherRanking_0001");
            // These assignments change the template objects, so every menu item cloned later from
            // them inherits the sub title and left alignment.
            this._partsMenuItem_3Labels.GetComponent<MenuItem>()._label_titleSub.text = str;
            this._partsMenuItem_2Labels.GetComponent<MenuItem>()._label_titleSub.text = str;
            this._partsHeader.GetComponent<Header>()._label_notice.text = text.Get("OtherRanking_0021");
            this._partsErrorMsg.GetComponent<UILabel>().text = text.Get("OtherRanking_0022");
            this._partsMenuItem_3Labels.GetComponent<MenuItem>()._label_titleSub.alignment = this._partsMenuItem_2Labels.GetComponent<MenuItem>()._label_titleSub.alignment = NGUIText.Alignment.Left;
            this.CreateInfo();
            this.CreateMenu();
            this.CreateNormalRanking();
            this.CreateClassRanking();
            UIManager.ChangeViewSceneParam param1 = new UIManager.ChangeViewSceneParam();
            param1.MyPageMenuIndex = 6;
            // Adds the top bar that leads back to the my-page view and puts it on the MyPage
            // layer.
            GameObject topBar = UIManager.GetInstance().creatTopBar(base.gameObject, text.Get("OtherTop_0002"), UIManager.ViewScene.MyPage, true, param1);
            topBar.layer = LayerMask.NameToLayer("MyPage");
            base.onFirstStart();
        }

        protected override void onOpen()
        {
            base.onOpen();
            base.StartCoroutine(this.Init());
        }

        protected override void onClose()
        {
            // The teardown coroutine runs on the UIManager instance rather than on this component,
            // and Final calls base.onClose itself only after loading has stopped.
            UIManager.GetInstance().StartCoroutine(this.Final());
        }

        /// <summary>
        /// Waits until global loading is done and any previous Final has finished, then shows the
        /// start ranking with class 0 and no loading icon, signalling the view as ready when it is
        /// displayed.
        /// </summary>
        private IEnumerator Init()
        {
            while (!Global.IS_LOAD_ALLDONE)
            {
                yield return null;
            }
            while (this._isFinalizing)
            {
                yield return null;
            }
            yield return null;
            this._dispRankingType = RANKING_TYPE.MAX;
            // -1 matches no class button, so the class counts as changed and the class buttons get
            // their initial state.
            this._dispClassType = -1;
            this.ChangeRanking(s_rankingTypeOnStart, 0, true, false, delegate {
                UIManager.GetInstance().OnReadyViewScene(true, null, null);
            });
        }

        /// <summary>
        /// Empties the cache so the next open requests fresh data, then waits for InterruptLoad
        /// before handing off to base.onClose.
        /// </summary>
        private IEnumerator Final()
        {
            this._isFinalizing = true;
            this._cacheDic.Clear();
            s_rankingTypeOnStart = RANKING_TYPE.MIN;
            yield return UIManager.GetInstance().StartCoroutine(this.InterruptLoad());
            this._isFinalizing = false;
            base.onClose();
        }

        /// <summary>
        /// Clears the queue, waits until clearing completes, then releases every loaded asset path
        /// and forgets all textures, so the next ranking loads from scratch.
        /// </summary>
        private IEnumerator InterruptLoad()
        {
            this._loadQueue.Clear();
            while (this._loadQueue.IsClearing())
            {
                yield return null;
            }
            Cute.Toolbox.ResourcesManager.RemoveAssetGroup(this._unloadList);
            this._loadedCount = 0;
            this._loadTexDic.Clear();
            this._unloadList.Clear();
        }

        /// <summary>
        /// Pauses the queue but keeps finished textures for reuse. Entries still null were queued
        /// but never loaded; dropping them lets AttachTexture queue those loads again.
        /// </summary>
        private IEnumerator PauseLoad()
        {
            this._loadQueue.Pause();
            while (this._loadQueue.IsChangingPause())
            {
                yield return null;
            }
            this._loadTexDic = this._loadTexDic.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
            this._loadedCount = 0;
        }

        /// <summary>
        /// Index 0 becomes Master when the my-page data says master-point ranking is on, otherwise
        /// BattlePoint; index 1 becomes RankMatchClass.
        /// </summary>
        private void CreateInfo()
        {
            for (int index = 0; index < 2; index++)
            {
                RANKING_TYPE rankingType = (RANKING_TYPE) index;
                Info.Base base2 = null;
                switch (rankingType)
                {
                    case RANKING_TYPE.MIN:
                        if (!Data.MyPage.data.IsMasterPointRanking)
                        {
                            base2 = new Info.BattlePoint();
                            break;
                        }
                        base2 = new Info.Master();
                        break;

                    case RANKING_TYPE.RANK_MATCH_CLASS:
                        base2 = new Info.RankMatchClass();
                        break;
                }
                this._infoDic.Add(rankingType, base2);
            }
        }

        /// <summary>
        /// Creates one menu button per ranking type, using the three-label template only when the
        /// info has a second title text id.
        /// </summary>
        private void CreateMenu()
        {
            SystemText text = Data.SystemText;
            SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
            int length = 2;
            this._menuItems = new MenuItem[length];
            for (int i = 0; i < length; i++)
            {
                Info.Base info = this._infoDic[(RANKING_TYPE) i];
                string titleTextId_Main2 = info.GetTitleTextId_Main2();
                bool hasMain2 = titleTextId_Main2 != null;
                GameObject menuItemObj = NGUITools.AddChild(this._menu._obj_grid, !hasMain2 ? this._partsMenuItem_2Labels : this._partsMenuItem_3Labels);
                // The clone name is the ranking index, for example "1(Clone)" for the rank-match
                // class button.
                menuItemObj.name = i.ToString() + "(Clone)";
                MenuItem item = this._menuItems[i] = menuItemObj.GetComponent<MenuItem>();
                // Stored as the opposite of the wanted state, so the first ChangeMenuBtnStatus
                // sees a difference and applies the colours and select mark.
                item._isSelected = i != ((int) s_rankingTypeOnStart);
                item._label_titleMain1.text = text.Get(info.GetTitleTextId_Main1());
                if (hasMain2)
                {
                    item._label_titleMain2.text = text.Get(titleTextId_Main2);
                }
                // Copies the loop index so each click handler keeps its own ranking type.
                int newIdx = i;
                UIEventListener.Get(menuItemObj).onClick += delegate (GameObject g) {
                    soundMgr.PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                    this.ChangeRanking((RANKING_TYPE) newIdx, 0, true, true, null);
                };
            }
        }

        private void CreateNormalRanking()
        {
            this._normalRankingCompo.Create(120, this._partsHeader, this._partsRankingItem, this._partsErrorMsg);
            this._normalRankingCompo.SetActive(true);
        }

        private void CreateClassRanking()
        {
            // 0x78 equals 120, the same row count given to the normal ranking.
            this._classRankingCompo.Create(0x78, this._partsHeader, this._partsRankingItem, this._partsErrorMsg);
            this._classRankingCompo.SetActive(true);
            // The selected and unselected y positions that ChangeClassBtnStatus tweens class
            // buttons between.
            this._posY_classBtnOn = this._classRankingCompo._trans_classBtnPos_on.localPosition.y;
            this._posY_classBtnOff = this._classRankingCompo._trans_classBtnPos_off.localPosition.y;
            SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
            this._classBtnItems = new ClassBtnItem[7];
            for (int i = 0; i < this._classBtnItems.Length; i++)
            {
                GameObject classBtn = NGUITools.AddChild(this._classRankingCompo._obj_classBtnList, this._partsClassBtn);
                classBtn.name = i.ToString() + "(Clone)";
                this._classBtnItems[i] = classBtn.GetComponent<ClassBtnItem>();
                // Inverted for the same reason as the menu items: button 0 starts as not selected
                // here so the first ChangeRanking applies its selected state.
                this._classBtnItems[i]._isSelected = i != 0;
                // Sprite names are numbered from 01, so button 0 uses "ranking_tab_01" and button
                // 6 uses "ranking_tab_07".
                classBtn.GetComponent<UISprite>().spriteName = "ranking_tab_" + (i + 1).ToString("00");
                int newIdx = i;
                UIEventListener.Get(classBtn).onClick += delegate (GameObject g) {
                    soundMgr.PlaySe(Se.TYPE.SYS_TOGGLE_ON);
                    // A class click keeps the current ranking type and always shows the current
                    // season.
                    this.ChangeRanking(this._dispRankingType, newIdx, true, true, null);
                };
            }
        }

        /// <summary>
        /// Records the requested state, swaps the active list component when the ranking type
        /// changes, updates button states and the title, then either starts a network request or
        /// goes straight to OnSuccess_GetRankingInfo when the cached data is still fresh.
        /// </summary>
        private void ChangeRanking(RANKING_TYPE rankingType, int classType, bool isNowSeason, bool isDisplayLoadingIcon, System.Action onFinish = null)
        {
            bool isChangedRankingType = this._dispRankingType != rankingType;
            bool isChangedClassType = this._dispClassType != classType;
            this._dispClassType = classType;
            this._dispRankingInfo = this._infoDic[rankingType];
            this._isDisplayNowSeason = isNowSeason;
            this._isChangedDispRanking = isChangedRankingType || isChangedClassType;
            this._isDisplayLoadingIcon = isDisplayLoadingIcon;
            this._onFinishChangeRanking = onFinish;
            if (isChangedRankingType)
            {
                this._dispRankingType = rankingType;
                BaseRanking component = this._useRankingCompo;
                // Normal-format rankings use the normal list; every other format uses the class
                // list with its class buttons.
                this._useRankingCompo = !this._dispRankingInfo.IsDisplayFormat(Info.Base.DisplayFormat.Normal) ? ((BaseRanking) this._classRankingCompo) : ((BaseRanking) this._normalRankingCompo);
                if (this._useRankingCompo != component)
                {
                    this._useRankingCompo.SetActive(true);
                    if (this._useRankingCompo != this._normalRankingCompo)
                    {
                        this._normalRankingCompo.SetActive(false);
                    }
                    if (this._useRankingCompo != this._classRankingCompo)
                    {
                        this._classRankingCompo.SetActive(false);
                    }
                }
                // The menu index equals the RANKING_TYPE value, so exactly the button for the
                // shown type becomes active.
                for (int j = 0; j < this._menuItems.Length; j++)
                {
                    this.ChangeMenuBtnStatus(j, ((int) this._dispRankingType) == j);
                }
            }
            if (this._useRankingCompo == this._classRankingCompo)
            {
                for (int k = 0; k < this._classBtnItems.Length; k++)
                {
                    // When the ranking type itself changed, the class buttons snap to their
                    // positions instead of sliding.
                    this.ChangeClassBtnStatus(k, this._dispClassType == k, isChangedRankingType);
                }
            }
            this._useRankingCompo.StartPreparing();
            SystemText text = Data.SystemText;
            string titleTextId_Main1 = text.Get(this._dispRankingInfo.GetTitleTextId_Main1());
            string titleTextId_Main2 = this._dispRankingInfo.GetTitleTextId_Main2();
            if (titleTextId_Main2 != null)
            {
                // The title is main text, optional second text and the common ranking suffix
                // joined by spaces.
                titleTextId_Main1 = titleTextId_Main1 + " ";
                titleTextId_Main1 = titleTextId_Main1 + text.Get(titleTextId_Main2);
            }
            titleTextId_Main1 = titleTextId_Main1 + " ";
            this._useRankingCompo.SetTitle(titleTextId_Main1 + text.Get("OtherRanking_0001"));
            // Cleared here; ChangeRanking_SetInfo fills it again only for monthly ranking data.
            this._useRankingCompo.SetAggregateTerm(string.Empty);
            this._useRankingCompo.SetSeasonBtn(this._dispRankingInfo.IsExistSeason(), this._dispRankingInfo.IsExistPrevSeasonRanking(), text.Get(!this._isDisplayNowSeason ? "OtherRanking_0052" : "OtherRanking_0051"), delegate {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                // The season button toggles between the current and previous season while keeping
                // the ranking type and class.
                this.ChangeRanking(this._dispRankingType, this._dispClassType, !this._isDisplayNowSeason, true, null);
            });
            this._isUpdatedRankingData = this.IsRankingDataUpdatable();
            if (this._isUpdatedRankingData)
            {
                // Requests use class numbers starting at 1, so class button 0 requests class 1;
                // the normal ranking always passes 0 and so requests 1.
                int requestClassType = this._dispClassType + 1;
                BaseTask task = !this._isDisplayNowSeason ? this._dispRankingInfo.GetBaseTask_PrevSeason(requestClassType) : this._dispRankingInfo.GetBaseTask_Latest(requestClassType);
                base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, new System.Action<NetworkTask.ResultCode>(this.OnSuccess_GetRankingInfo), null, null, true));
            }
            else
            {
                // With fresh cached data no request is made, and the cached entry is read directly
                // in ChangeRanking_SetInfo.
                this.OnSuccess_GetRankingInfo(NetworkTask.ResultCode.Success);
            }
        }

        private void OnSuccess_GetRankingInfo(NetworkTask.ResultCode code)
        {
            base.StartCoroutine(this.ChangeRanking_SetInfo());
        }

        /// <summary>
        /// Stops or pauses the previous loads, stores newly fetched data, and fills one row per
        /// ranked user up to the number of rows the component has. Each row queues its textures,
        /// and rows beyond the data are hidden.
        /// </summary>
        private IEnumerator ChangeRanking_SetInfo()
        {
            if (this._isDisplayLoadingIcon)
            {
                UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
            }
            // A different ranking or class discards all loaded textures, while a season toggle
            // only pauses the queue and keeps textures for reuse.
            if (this._isChangedDispRanking)
            {
                yield return base.StartCoroutine(this.InterruptLoad());
            }
            else
            {
                yield return base.StartCoroutine(this.PauseLoad());
            }
            if (this._isDisplayLoadingIcon)
            {
                UIManager.GetInstance().createInSceneCenterLoading(false, true, true);
            }
            // Only a fresh fetch is stored, which also resets the entry's five-minute timer.
            if (this._isUpdatedRankingData)
            {
                this.RegisterRankingDataInCache();
            }
            // Reads the entry for the current key, which either was just stored or was found fresh
            // by IsRankingDataUpdatable.
            Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking rankingDataCache = this.GetRankingDataCache();
            int length = 0;
            if (rankingDataCache != null)
            {
                List<RankingUser> rankingList = rankingDataCache.rankingUserList;
                MonthlyRanking ranking2 = rankingDataCache as MonthlyRanking;
                if (ranking2 != null)
                {
                    this._useRankingCompo.SetAggregateTerm(ConvertTime.ToLocal(ranking2.period.beginTime, ranking2.period.endTime, ConvertTime.FORMAT.TIME_DATE_LONG));
                }
                // For monthly data, the previous season shows rows only when the period has
                // history; otherwise length stays 0 and every row is hidden.
                if ((ranking2 == null) || ranking2.period.hasHistory || this._isDisplayNowSeason)
                {
                    string winNumSub = Data.SystemText.Get(this._dispRankingInfo.GetUnitTextId());
                    length = Mathf.Min(this._useRankingCompo._items.Length, rankingList.Count);
                    // The list is revealed after this many rows finish loading: with 40 users it
                    // is 6, with 3 users it is 3.
                    int loadItemMinNum = Mathf.Min(6, length);
                    for (int i = 0; i < length; i++)
                    {
                        RankingUser user = rankingList[i];
                        RankingItem item = this._useRankingCompo._items[i];
                        if (!item.gameObject.activeSelf)
                        {
                            item.gameObject.SetActive(true);
                        }
                        bool isYou = PlayerStaticData.UserViewerID == user.viewerId;
                        GameObject youMark = item._obj_youMarkSprite;
                        if (youMark.activeSelf != isYou)
                        {
                            youMark.SetActive(isYou);
                        }
                        int rankingRank = user.rankingRank;
                        // Ranks 1 to 3 use their own plate, for example rank 2 uses
                        // "ranking_plate_02", and show no order number; all other ranks use the
                        // common plate with the rank as text.
                        bool is3RankWithin = (1 <= rankingRank) && (rankingRank <= 3);
                        UISprite sprite = item._sprite_base;
                        string str = !is3RankWithin ? "ranking_plate_common" : ("ranking_plate_" + rankingRank.ToString("00"));
                        if (sprite.spriteName != str)
                        {
                            sprite.spriteName = str;
                        }
                        item._label_order.text = !is3RankWithin ? rankingRank.ToString() : string.Empty;
                        item._label_playerName.text = user.name;
                        item._label_winNum.text = user.score.ToString();
                        item._label_winNumUnit.text = winNumSub;
                        // Each Attach call adds one path, which is null when no load is needed,
                        // plus a callback that sets its texture once the row's group has loaded.
                        List<string> loadPathList = new List<string>();
                        string loadPath = null;
                        LoadQueue.Callback onEndLoad = null;
                        onEndLoad += this.AttachEmblemTexture(user.emblemId, item._tex_emblem, out loadPath);
                        loadPathList.Add(loadPath);
                        onEndLoad += this.AttachDegreeTexture(user.degreeId, item._tex_degree, out loadPath);
                        loadPathList.Add(loadPath);
                        onEndLoad += this.AttachCountryTexture(user.countryCode, item._tex_country, out loadPath);
                        loadPathList.Add(loadPath);
                        onEndLoad += this.AttachRankIconTexture(user.rank, item._tex_rankIcon, out loadPath);
                        loadPathList.Add(loadPath);
                        // Added last, so the row counts as loaded after its texture callbacks have
                        // run.
                        onEndLoad += delegate (string id) {
                            this._loadedCount++;
                            if (this._loadedCount == loadItemMinNum)
                            {
                                this.DisplayRanking();
                            }
                        };
                        // Each row is queued under its index as the id.
                        this._loadQueue.AddToLast(i.ToString(), loadPathList, null, onEndLoad);
                    }
                }
            }
            for (int j = length; j < this._useRankingCompo._items.Length; j++)
            {
                GameObject itemObj = this._useRankingCompo._items[j].gameObject;
                if (itemObj.activeSelf)
                {
                    itemObj.SetActive(false);
                }
            }
            // With no rows there is nothing to load, so the list is revealed at once.
            if (length > 0)
            {
                this._loadQueue.Start();
            }
            else
            {
                this.DisplayRanking();
            }
        }

        /// <summary>
        /// Closes the loading indicator, ends the preparing state of the list and runs the finish
        /// callback passed to ChangeRanking, which for the first display signals the view as ready.
        /// </summary>
        private void DisplayRanking()
        {
            UIManager.GetInstance().closeInSceneCenterLoading(true);
            this._useRankingCompo.EndPreparing();
            if (this._onFinishChangeRanking != null)
            {
                this._onFinishChangeRanking();
            }
        }

        /// <summary>
        /// Joins the info type name, the season flag and the class index, so the Master ranking,
        /// current season, class 0 gives "MasterTrue0".
        /// </summary>
        private string GetCacheRegisterKey() => 
            this._dispRankingInfo.GetType().Name + this._isDisplayNowSeason + this._dispClassType;

        /// <summary>
        /// Returns true when no entry exists for the key or the stored entry is at least five
        /// minutes old by the local clock.
        /// </summary>
        private bool IsRankingDataUpdatable()
        {
            string cacheRegisterKey = this.GetCacheRegisterKey();
            if (!this._cacheDic.ContainsKey(cacheRegisterKey))
            {
                return true;
            }
            return ((DateTime.Now - this._cacheDic[cacheRegisterKey]._updateDateTime).TotalMinutes >= 5.0);
        }

        private void RegisterRankingDataInCache()
        {
            string cacheRegisterKey = this.GetCacheRegisterKey();
            // Takes the data that the info object holds after its task has completed.
            CacheType type = new CacheType(DateTime.Now, this._dispRankingInfo.GetRankingData());
            if (!this._cacheDic.ContainsKey(cacheRegisterKey))
            {
                this._cacheDic.Add(cacheRegisterKey, type);
            }
            else
            {
                this._cacheDic[cacheRegisterKey] = type;
            }
        }

        /// <summary>
        /// The Dictionary indexer throws if the key is absent, so this must only run after the
        /// current key has been stored.
        /// </summary>
        private Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking GetRankingDataCache() => 
            this._cacheDic[this.GetCacheRegisterKey()]._data;

        /// <summary>
        /// Each Attach method clears the old texture first, so a reused row never shows the
        /// previous user's image while loading.
        /// </summary>
        private LoadQueue.Callback AttachEmblemTexture(int id, UITexture uiTex, out string loadPath)
        {
            uiTex.mainTexture = null;
            // The letter prefix keeps each asset kind apart in _loadTexDic, so emblem 5 ("e5") and
            // degree 5 ("d5") do not collide.
            return this.AttachTexture("e" + id, ResourcesManager.AssetLoadPathType.Emblem_64_64, id.ToString(), uiTex, out loadPath);
        }

        private LoadQueue.Callback AttachDegreeTexture(int id, UITexture uiTex, out string loadPath)
        {
            uiTex.mainTexture = null;
            return this.AttachTexture("d" + id, ResourcesManager.AssetLoadPathType.Degree_256_64, id.ToString(), uiTex, out loadPath);
        }

        private LoadQueue.Callback AttachRankIconTexture(int id, UITexture uiTex, out string loadPath)
        {
            uiTex.mainTexture = null;
            // A rank of zero or below has no icon, so nothing is loaded and the texture stays
            // empty.
            if (id <= 0)
            {
                loadPath = null;
                return null;
            }
            // Rank icon names are two digits, so rank 7 loads "07".
            return this.AttachTexture("r" + id, ResourcesManager.AssetLoadPathType.RankIcon_64_64, id.ToString("00"), uiTex, out loadPath);
        }

        private LoadQueue.Callback AttachCountryTexture(string id, UITexture uiTex, out string loadPath)
        {
            uiTex.mainTexture = null;
            // Users without a country code get no flag and no load.
            if (string.IsNullOrEmpty(id))
            {
                loadPath = null;
                return null;
            }
            return this.AttachTexture("c" + id, ResourcesManager.AssetLoadPathType.Country_32_16, id, uiTex, out loadPath);
        }

        /// <summary>
        /// The first request for a key adds a null placeholder, returns the asset path to load and
        /// a callback that loads the texture, stores it and records the path for release. Later
        /// requests for the same key return no path and a callback that reads the dictionary when
        /// it runs.
        /// </summary>
        private LoadQueue.Callback AttachTexture(string dicKey, ResourcesManager.AssetLoadPathType loadType, string loadName, UITexture uiTex, out string loadPath)
        {
            LoadQueue.Callback callback = null;
            loadPath = null;
            if (!this._loadTexDic.ContainsKey(dicKey))
            {
                this._loadTexDic.Add(dicKey, null);
                ResourcesManager resMgr = Cute.Toolbox.ResourcesManager;
                loadPath = resMgr.GetAssetTypePath(loadName, loadType, false);
                // Copied into a local so the callback captures this path rather than the out
                // parameter.
                string tmpPath = loadPath;
                callback += delegate (string id) {
                    this._loadTexDic[dicKey] = uiTex.mainTexture = resMgr.LoadObject(resMgr.GetAssetTypePath(loadName, loadType, true), true, false) as UnityEngine.Texture;
                    this._unloadList.Add(tmpPath);
                };
            }
            else
            {
                callback += delegate (string id) {
                    uiTex.mainTexture = this._loadTexDic[dicKey];
                };
            }
            return callback;
        }

        /// <summary>
        /// Does nothing when the button already has the wanted state; otherwise it toggles the
        /// select mark and recolours every non-null label.
        /// </summary>
        private void ChangeMenuBtnStatus(int idx, bool isActive)
        {
            MenuItem item = this._menuItems[idx];
            if (item._isSelected != isActive)
            {
                item._isSelected = isActive;
                item._obj_selectMarkSprite.SetActive(isActive);
                for (int i = 0; i < item._labelList.Length; i++)
                {
                    UILabel label = item._labelList[i];
                    if (label != null)
                    {
                        label.color = isActive ? ((Color) LabelDefine.TEXT_COLOR_BUTTON_ENABLE) : ((Color) LabelDefine.TEXT_COLOR_B0B0B0);
                    }
                }
            }
        }

        /// <summary>
        /// When the state changes, tweens the button's y between the off and on positions, or snaps
        /// it when isForceSetPos is set, and replays the select mark's fade.
        /// </summary>
        private void ChangeClassBtnStatus(int idx, bool isActive, bool isForceSetPos)
        {
            ClassBtnItem item = this._classBtnItems[idx];
            if (item._isSelected != isActive)
            {
                item._isSelected = isActive;
                TweenPosition tweenPos = item._tweenPos;
                Vector3 localPosition = item.transform.localPosition;
                Vector3 posOn = localPosition;
                Vector3 posOff = localPosition;
                posOn.y = this._posY_classBtnOn;
                posOff.y = this._posY_classBtnOff;
                if (isForceSetPos)
                {
                    // From and to are the same point, so the tween places the button without
                    // moving it.
                    tweenPos.from = tweenPos.to = !isActive ? posOff : posOn;
                }
                else
                {
                    tweenPos.from = !isActive ? posOn : posOff;
                    tweenPos.to = !isActive ? posOff : posOn;
                }
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();
                item._obj_selectMarkSprite.SetActive(isActive);
                TweenAlpha tweenAlpha_selectMarkSprite = item._tweenAlpha_selectMarkSprite;
                float from = tweenAlpha_selectMarkSprite.from;
                float to = tweenAlpha_selectMarkSprite.to;
                // Orders the alpha values low to high so the fade runs the same way whatever order
                // they were stored in.
                if (from > to)
                {
                    float oldFrom = from;
                    from = to;
                    to = oldFrom;
                }
                bool isForward = tweenAlpha_selectMarkSprite.direction == AnimationOrTween.Direction.Forward;
                // A forward tween fades from the low to the high alpha, any other direction from
                // high to low; with stored values 1 and 0 and a forward direction, the fade runs
                // from 0 to 1.
                tweenAlpha_selectMarkSprite.from = !isForward ? to : from;
                tweenAlpha_selectMarkSprite.to = !isForward ? from : to;
                tweenAlpha_selectMarkSprite.ResetToBeginning();
                tweenAlpha_selectMarkSprite.PlayForward();
            }
        }

        /// <summary>
        /// A cached ranking entry: the data and the local time it was stored, which
        /// IsRankingDataUpdatable compares against five minutes.
        /// </summary>
        private class CacheType
        {
            public DateTime _updateDateTime { get; private set; }

            public Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking _data { get; private set; }

            public CacheType(DateTime updateDateTime, Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking data)
            {
                this._updateDateTime = updateDateTime;
                this._data = data;
            }
        }

        /// <summary>
        /// MIN and MASTER share the value 0; MAX is the number of ranking types and also the
        /// no-ranking-shown value set by Init.
        /// </summary>
        public enum RANKING_TYPE
        {
            MIN = 0,
            MASTER = 0,
            RANK_MATCH_CLASS = 1,
            MAX = 2
        }
    }
}
