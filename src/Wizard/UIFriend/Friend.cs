/*
 * Turns server results for friends, sent requests, received requests and recent opponents into one
 * shared PlayerData list, loads the icon assets its rows need, and shows them in a recycling
 * scroll list, with a viewer-ID search beside it. Each Set*List callback refills PlayerList and
 * marks its CATEGORY slot in isAccessArray. Only the callback whose category matches
 * ChoiceCategory starts LoadAssetGroup, and that load's end callback lays the list out through
 * CategoryMenuChange. SceneStart fetches received and then sent requests in order, and reports the
 * scene ready once the first layout clears isLoad. Closing runs Final, which unloads the assets
 * while holding off the next SceneStart.
 */
namespace Wizard.UIFriend
{
    using Cute;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Wizard;
    using Dialog = Wizard.ErrorDialog.Dialog;

    /// <summary>
    /// Screen controller that owns the list data, the asset bookkeeping and the scroll layout for
    /// every friend category.
    /// </summary>
    public class Friend : UIBase
    {
        /// <summary>
        /// True while Final is unloading assets; SceneStart polls it so a reopen does not fetch or
        /// load during the unload.
        /// </summary>
        private bool m_isFinalizing;
        protected uint ViewerId;
        /// <summary>
        /// Friend capacity from the last friend-list response, shown as "count/max" in the FRIEND
        /// header.
        /// </summary>
        public int FriendMax { get; protected set; }
        protected int FriendApplyMax;
        /// <summary>
        /// Number of received requests, read from Data.ReceiveFriendApplyInfo on every
        /// CategoryMenuUpdate, not from PlayerList.
        /// </summary>
        public int WaitApplyNumber { get; protected set; }
        private const int ViewerIdLenght = 9;
        /// <summary>
        /// Category currently on screen. The Set*List callbacks compare against it to decide
        /// whether to rebuild the view, and CategoryMenuUpdate uses its ordinal to index the title
        /// texts.
        /// </summary>
        public CATEGORY ChoiceCategory { get; set; }
        [SerializeField]
        protected FriendCategoryMenu CategoryMenu;
        [SerializeField]
        protected LabelInfo[] StaticTextLabel;
        [SerializeField]
        protected GameObject ScrollObject;
        [SerializeField]
        protected GameObject ScrollContentsObject;
        [SerializeField]
        protected GameObject ScrollViewObject;
        [SerializeField]
        protected GameObject ScrollBarObject;
        [SerializeField]
        protected GameObject ScrollAreaObject;
        [SerializeField]
        protected GameObject PlayerSearchObject;
        [SerializeField]
        protected UIButton PlayerSearchButton;
        [SerializeField]
        protected UILabel PlayerSearchButtonLabel;
        [SerializeField]
        protected GameObject FriendInfoObject;
        [SerializeField]
        protected UIInput UIInputObject;
        [SerializeField]
        protected GameObject NoneObject;
        [SerializeField]
        protected UILabel NoneLabel;
        [SerializeField]
        protected UILabel CategoryTitleLabel;
        [SerializeField]
        protected UILabel CategoryNumber;
        [SerializeField]
        protected GameObject AllSendApplyRemoveButton;
        [SerializeField]
        protected UILabel AllSendApplyRemoveLabel;
        [SerializeField]
        protected GameObject AllGetApplyRemoveButton;
        [SerializeField]
        protected UILabel AllGetApplyRemoveLabel;
        [SerializeField]
        protected UIWrapContent WrapContents;
        [SerializeField]
        protected WrapContentsScrollBarSize WrapScrollbarSize;
        /// <summary>
        /// Rows of the category being shown; each Set*List and the search result clears and
        /// replaces it, so it only ever holds one category at a time.
        /// </summary>
        public List<PlayerData> PlayerList = new List<PlayerData>();
        /// <summary>
        /// Asset paths for the first six rows, loaded as one batch behind the centre loading
        /// indicator.
        /// </summary>
        public List<string> LoadBookingList = new List<string>();
        /// <summary>
        /// Asset paths known to be loaded. Rows and dialogs receive it in order to find their
        /// icons, and it is released as a group by LoadClear or by the next LoadAssetGroup.
        /// </summary>
        public List<string> LoadedList = new List<string>();
        /// <summary>
        /// Maps a row index to the asset paths queued for that row, so the queue's completion
        /// callback can move exactly those paths into LoadedList.
        /// </summary>
        protected Dictionary<int, List<string>> LoadQueueDict = new Dictionary<int, List<string>>();
        protected LoadQueue m_loadQueue = new LoadQueue();
        /// <summary>
        /// The panel clip height, panel position, scroll bar position and sprite heights below are
        /// captured once in _Init, so CategoryMenuUpdate can rebuild the layout from fixed defaults
        /// instead of from values it already changed.
        /// </summary>
        protected float PanelDefaultSize;
        protected Vector3 PanelDefaultPosition;
        protected Vector3 ScrollBarDefaultPosition;
        protected int ScrollSpriteDefaultHeight;
        protected int ScrollBarSpriteDefaultHeight;
        /// <summary>
        /// Applied only in the two request categories: clip, contents and scroll bar heights shrink
        /// by 90, and panel and scroll bar y move by +45 (y minus -45).
        /// </summary>
        protected const int SizeOffSetHeight = 90;
        protected const int PositionOffSetY = -45;
        private int DefaultNoneBgHeight;
        /// <summary>
        /// The empty-state background in the request categories is 80 units shorter than the height
        /// captured in onFirstStart.
        /// </summary>
        private const int NoneBgOffSetHeight = -80;
        /// <summary>
        /// Set by SceneStart before the first menu init and cleared by CategoryMenuUpdate;
        /// SceneStart waits for it to clear before signalling the scene is ready.
        /// </summary>
        protected bool isLoad;
        /// <summary>
        /// One flag per CATEGORY ordinal telling whether that category's server data has arrived.
        /// It is reallocated to all false on each open.
        /// </summary>
        protected bool[] isAccessArray;
        private const int LOAD_MIN = 6;

        /// <summary>
        /// Unloads in a fixed order. The flag is raised first, then LoadClear runs to completion,
        /// and base.onClose is only called afterwards. The coroutine is started on UIManager, so it
        /// is tied to the manager rather than to this screen.
        /// </summary>
        private System.Collections.IEnumerator Final()
        {
            this.m_isFinalizing = true;
            yield return UIManager.GetInstance().StartCoroutine(this.LoadClear());
            this.m_isFinalizing = false;
            base.onClose();
        }

        /// <summary>
        /// Reports whether the given category's data has been received since the last open or the
        /// last reset through SetGetServerData.
        /// </summary>
        public bool isGetServerData(CATEGORY in_Category)
        {
            return this.isAccessArray[(int) in_Category];
        }

        /// <summary>
        /// Rebuilds the asset set for PlayerList. It first stops and drains m_loadQueue and
        /// releases everything in LoadedList. It then collects each row's emblem, degree, rank and
        /// optional country paths, skipping paths already collected for an earlier row. Rows 0 to 5
        /// go into LoadBookingList for one async batch whose end callback is in_LoadEndCallBack.
        /// Later rows are queued one by one. Example with eight players sharing one emblem: the
        /// emblem path appears only in row 0's list, rows 0–5 load together, and rows 6 and 7 are
        /// queued under ids "6" and "7".
        /// </summary>
        protected System.Collections.IEnumerator LoadAssetGroup(Action in_LoadEndCallBack)
        {
            // The list stays hidden until CategoryMenuUpdate reactivates it, so rows never draw
            // with unloaded icons.
            this.ScrollViewObject.SetActive(false);
            this.m_loadQueue.Clear();
            // Queue clearing is asynchronous, so the old queue must finish before its lists are
            // released or the dictionary is reused.
            while (this.m_loadQueue.IsClearing())
            {
                yield return null;
            }
            // Repositions the pooled rows before their assets are released and the lists are
            // rebuilt.
            this.WrapContents.WrapContent();
            if (this.LoadedList.Count != 0)
            {
                Cute.Toolbox.ResourcesManager.RemoveAssetGroup(this.LoadedList);
            }
            this.LoadedList.Clear();
            this.LoadBookingList.Clear();
            this.LoadQueueDict.Clear();
            List<string> all_load_list = new List<string>();
            for (int i = 0; i < this.PlayerList.Count; i++)
            {
                Cute.ResourcesManager emblemManager = Cute.Toolbox.ResourcesManager;
                PlayerData emblemData = this.PlayerList[i];
                string emblem_file_name = emblemManager.GetAssetTypePath(emblemData.EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64, false);
                Cute.ResourcesManager degreeManager = Cute.Toolbox.ResourcesManager;
                PlayerData degreeData = this.PlayerList[i];
                string degree_file_name = degreeManager.GetAssetTypePath(degreeData.DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64, false);
                Cute.ResourcesManager rankManager = Cute.Toolbox.ResourcesManager;
                PlayerData rankData = this.PlayerList[i];
                // Rank is zero-padded to two digits, so rank 5 becomes "05" in the asset name.
                string rank_file_name = rankManager.GetAssetTypePath(rankData.Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64, false);
                string country_file_name = null;
                // A null or empty country code means no country icon is requested for that row.
                if (!string.IsNullOrEmpty(this.PlayerList[i].Country))
                {
                    country_file_name = Cute.Toolbox.ResourcesManager.GetAssetTypePath(this.PlayerList[i].Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16, false);
                }
                else
                {
                    country_file_name = null;
                }
                // Only paths not already collected for an earlier row are added, so tmp_list can
                // be empty for a row whose assets are all shared.
                List<string> tmp_list = new List<string>();
                if ((!this.LoadedList.Contains(emblem_file_name) && !all_load_list.Contains(emblem_file_name)))
                {
                    all_load_list.Add(emblem_file_name);
                    tmp_list.Add(emblem_file_name);
                }
                if ((!this.LoadedList.Contains(degree_file_name) && !all_load_list.Contains(degree_file_name)))
                {
                    all_load_list.Add(degree_file_name);
                    tmp_list.Add(degree_file_name);
                }
                if ((!this.LoadedList.Contains(rank_file_name) && !all_load_list.Contains(rank_file_name)))
                {
                    all_load_list.Add(rank_file_name);
                    tmp_list.Add(rank_file_name);
                }
                if (((country_file_name != null) && !this.LoadedList.Contains(country_file_name)) && !all_load_list.Contains(country_file_name))
                {
                    all_load_list.Add(country_file_name);
                    tmp_list.Add(country_file_name);
                }
                // Row indices 0 to 5 are the first six rows and form the up-front batch; every
                // later row loads in the background.
                if (6 > i)
                {
                    this.LoadBookingList.AddRange(tmp_list);
                }
                else
                {
                    // The callback receives the queue id, which is the row index as a string;
                    // parsing it back finds that row's paths in LoadQueueDict. Duplicate indices
                    // cannot occur because each loop pass adds a distinct i.
                    LoadQueue.Callback onEndLoad = null;
                    this.LoadQueueDict.Add(i, tmp_list);
                    onEndLoad = delegate (string id) {
                        this.LoadedList.AddRange(this.LoadQueueDict[int.Parse(id)]);
                    };
                    this.m_loadQueue.AddToLast(i.ToString(), tmp_list, null, onEndLoad);
                }
            }
            // The centre loading indicator stays up until CategoryMenuUpdate closes it, or until
            // the search callback closes it.
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
            base.StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(this.LoadBookingList, in_LoadEndCallBack, true));
            // The background queue starts after the batch is requested, so the first six rows are
            // requested first.
            this.m_loadQueue.Start();
        }

        /// <summary>
        /// Shared teardown used by Final: stops the queue, waits for it to drain, then releases
        /// LoadedList. The list itself is left filled until the next LoadAssetGroup or SceneStart
        /// clears it.
        /// </summary>
        private System.Collections.IEnumerator LoadClear()
        {
            this.m_loadQueue.Clear();
            while (this.m_loadQueue.IsClearing())
            {
                yield return null;
            }
            if (this.LoadedList.Count != 0)
            {
                Cute.Toolbox.ResourcesManager.RemoveAssetGroup(this.LoadedList);
            }
        }

        /// <summary>
        /// Batch end callback. It records the batch as loaded before the relayout, because rows
        /// built by _OnInitializeItem receive LoadedList.
        /// </summary>
        private void LoadEndChangeMenu()
        {
            this.LoadedList.AddRange(this.LoadBookingList);
            this.CategoryMenuChange();
        }

        /// <summary>
        /// Replaces the immediate close with the Final coroutine, so base.onClose only runs once
        /// assets are unloaded.
        /// </summary>
        protected override void onClose()
        {
            UIManager.GetInstance().StartCoroutine(this.Final());
        }

        /// <summary>
        /// _Init must run before the empty-state height is read and before any CategoryMenuUpdate,
        /// which relies on the defaults it captures.
        /// </summary>
        public override void onFirstStart()
        {
            base.IsShowFooterMenu = true;
            base.onFirstStart();
            this._Init();
            this.DefaultNoneBgHeight = this.NoneObject.GetComponent<UISprite>().height;
        }

        protected override void onOpen()
        {
            // Sized from the enum, so the array has one slot per CATEGORY value, five in all, and
            // every category reads as not fetched on each open.
            this.isAccessArray = new bool[Enum.GetValues(typeof(CATEGORY)).Length];
            base.onOpen();
            base.StartCoroutine(this.SceneStart());
        }

        /// <summary>
        /// Opening sequence. It waits for any running Final, fetches received requests and waits
        /// for slot 1, then fetches sent requests and waits for slot 2. It then sets isLoad, inits
        /// the category menu, empties both asset lists, and only reports ready once a
        /// CategoryMenuUpdate has cleared isLoad.
        /// </summary>
        protected System.Collections.IEnumerator SceneStart()
        {
            while (this.m_isFinalizing)
            {
                yield return null;
            }
            ReceiveFriendApplyInfoTask connect_task = new ReceiveFriendApplyInfoTask();
            connect_task.SetParameter();
            base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(connect_task, new Action<Cute.NetworkTask.ResultCode>(this.SetApplyRecivedPlayerList), null, null, true));
            // Slot 1 is APPLY_RECEIVED, set by SetApplyRecivedPlayerList. The loop keeps waiting
            // for as long as that callback has not run.
            while (!this.isAccessArray[1])
            {
                yield return null;
            }
            SendFriendApplyInfoTask applyInfoTask = new SendFriendApplyInfoTask();
            applyInfoTask.SetParameter();
            base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(applyInfoTask, new Action<Cute.NetworkTask.ResultCode>(this.SetApplyPlayerList), null, null, true));
            // Slot 2 is APPLY_OUT, set by SetApplyPlayerList; the sent-request fetch is started
            // only after the received one has completed.
            while (!this.isAccessArray[2])
            {
                yield return null;
            }
            this.isLoad = true;
            this.CategoryMenu.FriendCategoryMenuInit();
            // These lists are emptied after the menu init and before any load completes, so that
            // LoadedList only gathers assets from loads that finish from here on.
            this.LoadBookingList.Clear();
            this.LoadedList.Clear();
            // A SEARCH layout returns before clearing isLoad, so the ready signal needs a
            // non-search category layout.
            while (this.isLoad)
            {
                yield return null;
            }
            UIManager.GetInstance().OnReadyViewScene(true,null,null);
        }

        public override bool IsUseCommonBackground()
        {
            return true;
        }

        /// <summary>
        /// Opens a two-button dialog for one player. Button 1 is the right-hand one and button 2
        /// the left-hand one, which is why SetButtonText and the callbacks take the right-hand id
        /// and action first. The row content is a fresh copy of FriendInfoObject filled from
        /// PlayerData and the current LoadedList.
        /// </summary>
        public void PlayerDialog(PlayerData PlayerData, System.Action LeftButtonCallBack, System.Action RightButtonCallBack, string TitleId, string LeftButtonId, string RightButtonId, string TextId)
        {
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get(TitleId));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            dialog.SetButtonText(Data.SystemText.Get(RightButtonId), Data.SystemText.Get(LeftButtonId), null);
            dialog.onPushButton1 = RightButtonCallBack;
            dialog.onPushButton2 = LeftButtonCallBack;
            GameObject infoObject = UnityEngine.Object.Instantiate<GameObject>(this.FriendInfoObject);
            dialog.SetObj(infoObject);
            FriendDataDialog component = infoObject.GetComponent<FriendDataDialog>();
            component.SetPlayerData(this.LoadedList, PlayerData, TextId);
        }

        /// <summary>
        /// Friend-list response handler. It rebuilds PlayerList from Data.FriendInfo, stamps each
        /// row with the response's server time, stores the friend cap and marks slot 0. It reloads
        /// assets only when FRIEND is the chosen category.
        /// </summary>
        public void SetFriendPlayerList(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            // PlayerData is a struct, so each Add stores a copy and reusing one variable across
            // iterations gives distinct rows. Fields this loop does not set, such as ApplyId, stay
            // at their default of 0.
            PlayerData item = new PlayerData();
            foreach (UserFriend friend in Data.FriendInfo.data.friendList)
            {
                item.ViewerId = friend.viewerId;
                item.Name = friend.name;
                item.EmblemId = friend.emblemId;
                item.DegreeId = friend.degreeId;
                item.Rank = friend.rank;
                item.Country = friend.countryCode;
                item.LoginTime = friend.lastPlayTime;
                item.TaskTime = UnixTimeToDateTime(Data.FriendInfo.servertime);
                this.PlayerList.Add(item);
            }
            this.FriendMax = Data.FriendInfo.data.friendMaxCount;
            this.isAccessArray[0] = true;
            if (this.ChoiceCategory == CATEGORY.FRIEND)
            {
                base.StartCoroutine(this.LoadAssetGroup(new Action(this.LoadEndChangeMenu)));
            }
        }

        /// <summary>
        /// Sent-request response handler. It works like SetFriendPlayerList but keeps the request
        /// id and send time, stores the send cap in FriendApplyMax and marks slot 2 (APPLY_OUT).
        /// </summary>
        public void SetApplyPlayerList(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            PlayerData item = new PlayerData();
            foreach (FriendApply apply in Data.SendFriendApplyInfo.data.applyList)
            {
                item.ViewerId = apply.viewerId;
                item.ApplyId = (int) apply.id;
                item.Name = apply.name;
                item.EmblemId = apply.emblemId;
                item.DegreeId = apply.degreeId;
                item.Rank = apply.rank;
                item.Country = apply.countryCode;
                item.ApplyTime = apply.applyedTime;
                item.TaskTime = UnixTimeToDateTime(Data.SendFriendApplyInfo.servertime);
                this.PlayerList.Add(item);
            }
            this.FriendApplyMax = Data.SendFriendApplyInfo.data.sendApplyMaxCount;
            this.isAccessArray[2] = true;
            if (this.ChoiceCategory == CATEGORY.APPLY_OUT)
            {
                base.StartCoroutine(this.LoadAssetGroup(new Action(this.LoadEndChangeMenu)));
            }
        }

        /// <summary>
        /// Received-request response handler. It keeps the request id and receive time and marks
        /// slot 1 (APPLY_RECEIVED); no cap is stored for this list.
        /// </summary>
        public void SetApplyRecivedPlayerList(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            PlayerData item = new PlayerData();
            foreach (FriendApply apply in Data.ReceiveFriendApplyInfo.data.applyList)
            {
                item.ViewerId = apply.viewerId;
                item.ApplyId = (int) apply.id;
                item.Name = apply.name;
                item.EmblemId = apply.emblemId;
                item.DegreeId = apply.degreeId;
                item.Rank = apply.rank;
                item.Country = apply.countryCode;
                item.ApplyReceivedTime = apply.applyedTime;
                item.TaskTime = UnixTimeToDateTime(Data.ReceiveFriendApplyInfo.servertime);
                this.PlayerList.Add(item);
            }
            this.isAccessArray[1] = true;
            if (this.ChoiceCategory == CATEGORY.APPLY_RECEIVED)
            {
                base.StartCoroutine(this.LoadAssetGroup(new Action(this.LoadEndChangeMenu)));
            }
        }

        /// <summary>
        /// Recent-opponent response handler. It maps friendStatus 1, 2 and 3 to the three mutually
        /// exclusive relationship flags, so any other value leaves all three false, and casts
        /// playedMode to BattleType. It then marks slot 3.
        /// </summary>
        public void SetBattlePlayerList(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            PlayerData item = new PlayerData();
            foreach (PlayedTogetherHistory history in Data.PlayedTogetherInfo.data.historyList)
            {
                item.ViewerId = history.viewerId;
                item.Name = history.name;
                item.EmblemId = history.emblemId;
                item.DegreeId = history.degreeId;
                item.Rank = history.rank;
                item.Country = history.countryCode;
                item.BattleTime = history.playedTime;
                item.isFriend = (history.friendStatus == 1) ? true : false;
                item.isFriendApply = (history.friendStatus == 2) ? true : false;
                item.isFriendApplyRecived = (history.friendStatus == 3) ? true : false;
                item.ApplyId = history.applyId;
                item.BattleType = (DataMgr.BattleType) history.playedMode;
                this.PlayerList.Add(item);
            }
            this.isAccessArray[3] = true;
            if (this.ChoiceCategory == CATEGORY.BATTLE_PLAYER)
            {
                base.StartCoroutine(this.LoadAssetGroup(new Action(this.LoadEndChangeMenu)));
            }
        }

        /// <summary>
        /// One-time setup. It fills the static labels, hooks row initialisation, disables search
        /// until the input is long enough, and records the default panel, contents and scroll bar
        /// geometry that CategoryMenuUpdate later restores. Last, it creates the top bar.
        /// </summary>
        protected void _Init()
        {
            SystemText text = Data.SystemText;
            for (int i = 0; i < this.StaticTextLabel.Length; i++)
            {
                // Entries without a label are skipped, so a partially filled inspector array is
                // tolerated.
                if (this.StaticTextLabel[i].Label != null)
                {
                    this.StaticTextLabel[i].Label.text = text.Get(this.StaticTextLabel[i].TextId);
                }
            }
            this.WrapContents.onInitializeItem = new UIWrapContent.OnInitializeItem(this._OnInitializeItem);
            // maxIndex stays 0 because rows use non-positive real indices; CategoryMenuUpdate sets
            // minIndex to cover the list.
            this.WrapContents.maxIndex = 0;
            this.PlayerSearchButton.isEnabled = false;
            this.PlayerSearchInputOnChange();
            this.CategoryMenu.SetButtonColor();
            this.ScrollObject.SetActive(true);
            this.PanelDefaultSize = this.ScrollViewObject.GetComponent<UIPanel>().baseClipRegion.w;
            this.PanelDefaultPosition = this.ScrollViewObject.transform.localPosition;
            UISprite contentsSprite = this.ScrollContentsObject.GetComponent<UISprite>();
            this.ScrollSpriteDefaultHeight = contentsSprite.height;
            UISprite scrollBarSprite = this.ScrollBarObject.transform.GetComponentInChildren<UISprite>();
            this.ScrollBarSpriteDefaultHeight = scrollBarSprite.height;
            UIScrollBarWrapContent scrollBarWrap = this.ScrollBarObject.GetComponent<UIScrollBarWrapContent>();
            // Points the custom scroll bar at the same wrap content, so both track the same
            // recycled rows.
            scrollBarWrap.m_WrapContents = this.WrapContents;
            this.ScrollBarDefaultPosition = scrollBarWrap.transform.localPosition;
            UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam {
                MyPageMenuIndex = 6
            };
            GameObject topBar = UIManager.GetInstance().creatTopBar(base.gameObject, text.Get("OtherTop_0005"), UIManager.ViewScene.MyPage, true, param);
            topBar.layer = LayerMask.NameToLayer("MyPage");
        }

        /// <summary>
        /// Relayout that also resets the scroll position to the top; used after loads and after
        /// bulk actions.
        /// </summary>
        public void CategoryMenuChange()
        {
            this.CategoryMenuUpdate(true);
        }

        /// <summary>
        /// Rebuilds the visible state for ChoiceCategory from PlayerList. It sets the title, the
        /// count text and which remove-all button shows, then either shows the empty-state panel or
        /// resizes the scroll area and decides whether a scroll bar is needed. With in_ScrollReset
        /// false, the previous scroll bar value is restored. SEARCH returns immediately, leaving
        /// isLoad and the loading indicator untouched.
        /// </summary>
        public void CategoryMenuUpdate(bool in_ScrollReset = false)
        {
            if (this.ChoiceCategory == CATEGORY.SEARCH)
            {
                return;
            }
            this.ScrollViewObject.SetActive(true);
            this.WaitApplyNumber = Data.ReceiveFriendApplyInfo.data.applyList.Count;
            this.CategoryMenu.WaitApplyNumberUpdate();
            this.isLoad = false;
            // Rows map to real indices 0 down to -(Count-1). For example, 10 players give minIndex
            // -9. An empty list gives minIndex 1, above maxIndex 0.
            this.WrapContents.minIndex = -(this.PlayerList.Count - 1);
            this.PlayerSearchObject.SetActive(false);
            // Ordered by CATEGORY ordinal: FRIEND, APPLY_RECEIVED, APPLY_OUT, BATTLE_PLAYER,
            // SEARCH. SEARCH has returned already, so the empty fifth entry is not used here.
            string[] textList = new string[] { Data.SystemText.Get("OtherFriend_0002"), Data.SystemText.Get("OtherFriend_0004"), Data.SystemText.Get("OtherFriend_0003"), Data.SystemText.Get("OtherFriend_0033") + Data.SystemText.Get("OtherFriend_0034"), string.Empty };
            int index = (int) this.ChoiceCategory;
            this.CategoryTitleLabel.text = textList[index];
            this.ScrollObject.SetActive(true);
            if (this.ChoiceCategory == CATEGORY.FRIEND)
            {
                this.CategoryNumber.text = this.PlayerList.Count.ToString() + "/" + this.FriendMax.ToString() + Data.SystemText.Get("OtherFriend_0042");
            }
            else
            {
                this.CategoryNumber.text = string.Empty;
            }
            if (this.ChoiceCategory == CATEGORY.APPLY_OUT)
            {
                this.AllSendApplyRemoveButton.SetActive(true);
                this.AllGetApplyRemoveButton.SetActive(false);
            }
            else if (this.ChoiceCategory == CATEGORY.APPLY_RECEIVED)
            {
                this.AllSendApplyRemoveButton.SetActive(false);
                this.AllGetApplyRemoveButton.SetActive(true);
            }
            else
            {
                this.AllSendApplyRemoveButton.SetActive(false);
                this.AllGetApplyRemoveButton.SetActive(false);
            }
            // Empty list: hides the rows, shows the category's empty message, and disables both
            // remove-all buttons with their colour tweens set to zero duration.
            if (this.PlayerList.Count == 0)
            {
                this.ScrollContentsObject.SetActive(false);
                this.NoneObject.gameObject.SetActive(true);
                switch (this.ChoiceCategory)
                {
                    case CATEGORY.FRIEND:
                        this.NoneLabel.text = Data.SystemText.Get("OtherFriend_0025");
                        break;

                    case CATEGORY.APPLY_OUT:
                        this.NoneLabel.text = Data.SystemText.Get("OtherFriend_0023");
                        break;

                    case CATEGORY.APPLY_RECEIVED:
                        this.NoneLabel.text = Data.SystemText.Get("OtherFriend_0024");
                        break;

                    case CATEGORY.BATTLE_PLAYER:
                        this.NoneLabel.text = Data.SystemText.Get("OtherFriend_0026");
                        break;
                }
                this.AllSendApplyRemoveButton.GetComponent<UIButton>().isEnabled = false;
                this.AllSendApplyRemoveLabel.color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
                this.AllSendApplyRemoveButton.GetComponent<TweenColor>().duration = 0f;
                this.AllGetApplyRemoveButton.GetComponent<UIButton>().isEnabled = false;
                this.AllGetApplyRemoveLabel.color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
                this.AllGetApplyRemoveButton.GetComponent<TweenColor>().duration = 0f;
                if ((this.ChoiceCategory == CATEGORY.APPLY_OUT) || (this.ChoiceCategory == CATEGORY.APPLY_RECEIVED))
                {
                    this.NoneObject.GetComponent<UISprite>().height = this.DefaultNoneBgHeight + NoneBgOffSetHeight;
                }
                else
                {
                    this.NoneObject.GetComponent<UISprite>().height = this.DefaultNoneBgHeight;
                }
                // The label is centred vertically in the resized background. A height of 300 in a
                // request category becomes 220, which puts the label at y = -110; the integer
                // division drops any half unit.
                this.NoneLabel.transform.localPosition = new Vector3(this.NoneLabel.transform.localPosition.x, (float) -(this.NoneObject.GetComponent<UISprite>().height / 2), this.NoneLabel.transform.localPosition.z);
            }
            else
            {
                this.ScrollContentsObject.SetActive(true);
                this.NoneObject.gameObject.SetActive(false);
                this.AllSendApplyRemoveButton.GetComponent<UIButton>().isEnabled = true;
                this.AllSendApplyRemoveLabel.color = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
                this.AllGetApplyRemoveButton.GetComponent<UIButton>().isEnabled = true;
                this.AllGetApplyRemoveLabel.color = LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
                this.WrapScrollbarSize.ContentUpdate();
                this.WrapContents.SortBasedOnScrollMovement();
                float scrollBarY;
                int contentsHeight;
                int scrollBarHeight;
                float panelY;
                float panelSize;
                // The request categories use the shrunken geometry: for example, a default clip
                // height of 600 becomes 510, and a panel y of 0 becomes 45.
                if ((this.ChoiceCategory == CATEGORY.APPLY_OUT) || (this.ChoiceCategory == CATEGORY.APPLY_RECEIVED))
                {
                    scrollBarY = this.ScrollBarDefaultPosition.y - PositionOffSetY;
                    contentsHeight = this.ScrollSpriteDefaultHeight - SizeOffSetHeight;
                    scrollBarHeight = this.ScrollBarSpriteDefaultHeight - SizeOffSetHeight;
                    panelY = this.PanelDefaultPosition.y - PositionOffSetY;
                    panelSize = this.PanelDefaultSize - SizeOffSetHeight;
                }
                else
                {
                    scrollBarY = this.ScrollBarDefaultPosition.y;
                    contentsHeight = this.ScrollSpriteDefaultHeight;
                    scrollBarHeight = this.ScrollBarSpriteDefaultHeight;
                    panelY = this.PanelDefaultPosition.y;
                    panelSize = this.PanelDefaultSize;
                }
                UIScrollBar scrollBar = this.ScrollBarObject.GetComponent<UIScrollBar>();
                // The scroll bar value is read before the layout changes it, so a non-reset update
                // can return the user to the same place.
                float scrollValue = scrollBar.value;
                scrollBar.transform.localPosition = new Vector3(this.ScrollBarDefaultPosition.x, scrollBarY, this.ScrollBarDefaultPosition.z);
                UISprite sprite = this.ScrollContentsObject.GetComponent<UISprite>();
                sprite.height = contentsHeight;
                UISprite[] componentsInChildren = this.ScrollBarObject.transform.GetComponentsInChildren<UISprite>(true);
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].height = scrollBarHeight;
                }
                // Only a reset moves the panel back, zeroes its clip offset and restores the clip
                // height; otherwise the current panel position is kept.
                if (in_ScrollReset)
                {
                    UIPanel resetPanel = this.ScrollViewObject.GetComponent<UIPanel>();
                    resetPanel.gameObject.transform.localPosition = new Vector3(this.PanelDefaultPosition.x, panelY, this.PanelDefaultPosition.z);
                    resetPanel.clipOffset = Vector2.zero;
                    resetPanel.baseClipRegion = new Vector4(resetPanel.baseClipRegion.x, resetPanel.baseClipRegion.y, resetPanel.baseClipRegion.z, panelSize);
                }
                UIPanel panel = this.ScrollViewObject.GetComponent<UIPanel>();
                int playerCount = this.PlayerList.Count;
                // When every row fits, the scroll bar and drag area are hidden. For example, 4
                // rows of 120 give 480, which is less than a 600 panel height.
                if (panel.height > (playerCount * this.WrapContents.itemSize))
                {
                    this.ScrollBarObject.SetActive(false);
                    this.ScrollAreaObject.SetActive(false);
                    this.ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    this.ScrollBarObject.SetActive(true);
                    this.ScrollAreaObject.SetActive(true);
                }
                if (in_ScrollReset)
                {
                    this.ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
                    this.WrapContents.WrapContent();
                }
                else
                {
                    // Writing 0 and then the saved value makes the restore a change, even when
                    // ResetPosition already left the bar at the saved value.
                    this.ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
                    scrollBar.value = 0f;
                    scrollBar.value = scrollValue;
                }
            }
            // Closes the indicator opened by LoadAssetGroup; any non-search layout reaches this
            // line, including the empty case.
            UIManager.GetInstance().closeInSceneCenterLoading(true);
        }

        /// <summary>
        /// Switches to the search form by hiding the list and the empty-state panel; PlayerList is
        /// left unchanged.
        /// </summary>
        public void SearchObjectUpdate()
        {
            this.NoneObject.SetActive(false);
            this.ScrollObject.SetActive(false);
            this.PlayerSearchObject.SetActive(true);
        }

        /// <summary>
        /// Row callback from the wrap content. It negates realIndex to get the PlayerList index and
        /// renames the row after it. Indices outside 0..Count-1 hide every child of the row; valid
        /// ones reactivate them and fill the row with the player and LoadedList. For example,
        /// realIndex -3 shows PlayerList[3].
        /// </summary>
        protected void _OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            int num = realIndex * -1;
            go.name = num.ToString();
            Transform[] componentsInChildren = go.GetComponentsInChildren<Transform>(true);
            if ((num >= this.PlayerList.Count) || (num < 0))
            {
                foreach (Transform transform in componentsInChildren)
                {
                    transform.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (Transform childTransform in componentsInChildren)
                {
                    childTransform.gameObject.SetActive(true);
                }
                FriendData data = go.transform.GetComponent<FriendData>();
                data.SetPlayerData(this.PlayerList[num], this.LoadedList);
            }
        }

        /// <summary>
        /// Starts a lookup for the typed viewer ID. int.Parse throws if the input is not all digits
        /// or falls outside the int range; the button is only enabled once the input reaches nine
        /// characters.
        /// </summary>
        public void SearchButtonClickCallback()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            int viewerId = int.Parse(this.UIInputObject.value);
            FriendUserSearchTask connect_task = new FriendUserSearchTask();
            connect_task.SetParameter(viewerId);
            base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(connect_task, new Action<Cute.NetworkTask.ResultCode>(this._IDSearchSuccess), null, null, true));
        }

        /// <summary>
        /// Search result handler. It replaces PlayerList with the single found user, built with the
        /// name, emblem, degree, rank and country only, and loads that user's assets. It then
        /// closes the loading indicator and opens the player dialog, whose right-hand button sends
        /// a friend request.
        /// </summary>
        protected void _IDSearchSuccess(Cute.NetworkTask.ResultCode ResultCode)
        {
            UserFriend user = Data.SearchUserInfo.data.user;
            PlayerData searchData = new PlayerData(user.name, user.emblemId, user.degreeId, user.rank, user.countryCode);
            this.PlayerList.Clear();
            this.PlayerList.Add(searchData);
            // The inline callback does the same bookkeeping as LoadEndChangeMenu but opens a
            // dialog instead of relaying the list.
            base.StartCoroutine(this.LoadAssetGroup(delegate {
                this.LoadedList.AddRange(this.LoadBookingList);
                UIManager.GetInstance().closeInSceneCenterLoading(true);
                this.PlayerDialog(searchData, null, new System.Action(this._FriendApplyTask), "OtherFriend_0031", "Common_0005", "OtherFriend_0032", "OtherFriend_0019");
            }));
        }

        /// <summary>
        /// The request target is parsed again from the current input text, not taken from the
        /// search result.
        /// </summary>
        protected void _FriendApplyTask()
        {
            FriendApplySendTask connect_task = new FriendApplySendTask();
            connect_task.SetParameter(int.Parse(this.UIInputObject.value));
            base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(connect_task, new Action<Cute.NetworkTask.ResultCode>(this._FriendApplySuccess), null, null, true));
        }

        protected void _FriendApplySuccess(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            // Marks the sent-request data (slot 2, APPLY_OUT) as not fetched, so isGetServerData
            // reports it needs fetching again.
            this.isAccessArray[2] = false;
            // If ChoiceCategory is SEARCH, CategoryMenuChange returns without changing anything.
            this.CategoryMenuChange();
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_011_Title"));
            dialog.SetText(Data.SystemText.Get("OtherFriend_0049"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        }

        /// <summary>
        /// Confirms, then cancels all sent requests. The cancel task's errors go to
        /// _ErrorCodeDialogApplyAllRemove, passed as the error handler.
        /// </summary>
        public void FriendApplyAllRemoveButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_009_Title"));
            dialog.SetText(Data.SystemText.Get("OtherFriend_0059"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(Data.SystemText.Get("Dia_Friend_009_Button"), null, null);
            dialog.onPushButton2 = delegate {
                dialog.CloseWithoutSelect();
            };
            dialog.onPushButton1 = delegate {
                FriendApplyCancelAllTask connect_task = new FriendApplyCancelAllTask();
                connect_task.SetParameter();
                connect_task.SkipAllCuteResultCodeCheckErrorPopup();
                base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(connect_task, new Action<Cute.NetworkTask.ResultCode>(this._FriendApplyAllRemoveSuccess), null, new Action<int>(this._ErrorCodeDialogApplyAllRemove), true));
            };
        }

        /// <summary>
        /// Clears both PlayerList and the cached sent-request data without re-fetching, so the
        /// relayout shows the empty state.
        /// </summary>
        protected void _FriendApplyAllRemoveSuccess(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            Data.SendFriendApplyInfo.data.applyList.Clear();
            this.CategoryMenuChange();
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_010_Title"));
            dialog.SetText(Data.SystemText.Get("OtherFriend_0047"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        }

        /// <summary>
        /// Confirms, then rejects all received requests, with errors routed to
        /// _ErrorCodeDialogGetApplyAllRemove.
        /// </summary>
        public void FriendGetApplyAllRemoveButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_005_Title"));
            dialog.SetText(Data.SystemText.Get("OtherFriend_0057"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(Data.SystemText.Get("Dia_Friend_005_Button"), null, null);
            dialog.onPushButton2 = delegate {
                dialog.CloseWithoutSelect();
            };
            dialog.onPushButton1 = delegate {
                FriendApplyRejectAllTask connect_task = new FriendApplyRejectAllTask();
                connect_task.SetParameter();
                connect_task.SkipAllCuteResultCodeCheckErrorPopup();
                base.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(connect_task, new Action<Cute.NetworkTask.ResultCode>(this._FriendGetApplyAllRemoveSuccess), null, new Action<int>(this._ErrorCodeDialogGetApplyAllRemove), true));
            };
        }

        protected void _FriendGetApplyAllRemoveSuccess(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            this.PlayerList.Clear();
            // Clearing the cached received list also makes the next CategoryMenuUpdate compute
            // WaitApplyNumber as 0.
            Data.ReceiveFriendApplyInfo.data.applyList.Clear();
            this.CategoryMenuChange();
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_006_Title"));
            dialog.SetText(Data.SystemText.Get("OtherFriend_0060"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        }

        /// <summary>
        /// Called on each input change. The search button only enables at nine or more characters,
        /// so "12345678" keeps it disabled and "123456789" enables it.
        /// </summary>
        public void PlayerSearchInputOnChange()
        {
            if (this.UIInputObject.value.Length < 9)
            {
                this.PlayerSearchButton.isEnabled = false;
                this.PlayerSearchButtonLabel.color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
            }
            else
            {
                this.PlayerSearchButton.isEnabled = true;
                this.PlayerSearchButtonLabel.color = LabelDefine.TEXT_COLOR_NORMAL;
            }
        }

        /// <summary>
        /// Clears the category's fetched flag, so isGetServerData returns false for it until its
        /// Set*List callback runs again.
        /// </summary>
        public void SetGetServerData(CATEGORY in_Category)
        {
            this.isAccessArray[(int) in_Category] = false;
        }

        /// <summary>
        /// This one error code is handled as if the cancel had succeeded, clearing the list and
        /// showing the success dialog; every other code opens the standard error dialog.
        /// </summary>
        protected void _ErrorCodeDialogApplyAllRemove(int in_ErrorNo)
        {
            if (in_ErrorNo == 0x61f)
            {
                this._FriendApplyAllRemoveSuccess(Cute.NetworkTask.ResultCode.Success);
            }
            else
            {
                Dialog.Create(in_ErrorNo);
            }
        }

        /// <summary>
        /// Same rule for reject-all: the one error code runs the success path, and any other code
        /// shows its error dialog.
        /// </summary>
        protected void _ErrorCodeDialogGetApplyAllRemove(int in_ErrorNo)
        {
            if (in_ErrorNo == 0x61f)
            {
                this._FriendGetApplyAllRemoveSuccess(Cute.NetworkTask.ResultCode.Success);
            }
            else
            {
                Dialog.Create(in_ErrorNo);
            }
        }

        /// <summary>
        /// Converts seconds since the Unix epoch to a UTC DateTime; for example, 86400 gives one
        /// day after the epoch, and negative values give times before it.
        /// </summary>
        public static DateTime UnixTimeToDateTime(int unixTime)
        {
            DateTime time = new DateTime(0x7b2, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return time.AddSeconds(unixTime);
        }

        /// <summary>
        /// Ordinals are used directly as indices into isAccessArray and the CategoryMenuUpdate
        /// title array, so the order must stay in step with both.
        /// </summary>
        public enum CATEGORY
        {
            FRIEND,
            APPLY_RECEIVED,
            APPLY_OUT,
            BATTLE_PLAYER,
            SEARCH
        }

        [Serializable]
        public struct LabelInfo
        {
            public UILabel Label;
            public string TextId;
        }

        /// <summary>
        /// Value type holding one row's data. Copies are independent, and the search constructor
        /// leaves the ID, time and flag fields at their defaults.
        /// </summary>
        public struct PlayerData
        {
            public int ViewerId;
            public int ApplyId;
            public string Name;
            public int EmblemId;
            public int DegreeId;
            public int Rank;
            public string Country;
            public DateTime LoginTime;
            public DateTime ApplyTime;
            public DateTime ApplyReceivedTime;
            public DateTime BattleTime;
            public DateTime TaskTime;
            public bool isFriend;
            public bool isFriendApply;
            public bool isFriendApplyRecived;
            public DataMgr.BattleType BattleType;
            public PlayerData(string in_Name, int in_EmblemId, int in_DegreeId, int in_Rank, string in_Country) : this()
            {
                this.Name = in_Name;
                this.EmblemId = in_EmblemId;
                this.DegreeId = in_DegreeId;
                this.Rank = in_Rank;
                this.Country = in_Country;
            }
        }
    }
}
