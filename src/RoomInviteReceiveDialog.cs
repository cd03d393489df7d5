/*
 * Shows the list of received room invitations and lets the player accept one. ReceivedListGetTask
 * asks the server for the list; on success GetFriendList copies the entries into _playerList, and
 * LoadCoroutine loads each entry's emblem, degree, rank and country images before opening the list
 * dialog. Init then drives a recycled scroll list whose rows _OnInitializeItem fills and wires to
 * RoomJoin, which sends the accept request. Closing the dialog drains the load queue and releases
 * every asset recorded in _loadedList. An empty list, or an error with at most one invite left,
 * hands control back to MyPageUINewClass and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wizard;
using Cute;
using static Wizard.UIFriend.Friend;
using PlayerData = Wizard.UIFriend.Friend.PlayerData;
using Wizard.RoomMatch;
/// <summary>
/// 招待が来た一覧
/// </summary>
public class RoomInviteReceiveDialog : MonoBehaviour
{
    /// <summary>
    /// Number of leading rows whose images are loaded in one batch before the dialog opens; rows
    /// from this index on are loaded one at a time through _loadQueue afterwards. With 8 players,
    /// rows 0 to 5 are batched and rows 6 and 7 are queued.
    /// </summary>
    private const int LOAD_MIN = 6;

    [SerializeField]
    protected UIWrapContent WrapContents;

    [SerializeField]
    protected WrapContentsScrollBarSize WrapScrollbarSize;

    /// <summary>
    /// TableサイズからX軸のオフセットを計算してスクロールバーの大きさを調整するのに必要なもの
    /// Viewオブジェクト
    /// </summary>
    [SerializeField]
    protected GameObject ScrollViewObject;

    /// <summary>
    /// スクロールバーのオブジェクト
    /// </summary>
    [SerializeField]
    protected GameObject ScrollBarObject;

    /// <summary>
    /// スクロールバーのパレットオブジェクト
    /// </summary>
    [SerializeField]
    protected GameObject ScrollAreaObject;

    protected List<PlayerData> _playerList;

    protected int _choicePlayerIndex;

    /// <summary>
    /// Holds whichever dialog was created last, either the empty-list notice or the list dialog, so
    /// AcceptSuccess and ErrorDialog can close it.
    /// </summary>
    protected DialogBase _dialog;


    /// <summary>
    /// ランク報酬などで利用しているキュー
    /// CuteLibにあったものをWIZ用に改良
    /// </summary>
    protected LoadQueue _loadQueue = new LoadQueue();
    /// <summary>
    /// 1件ずつロードをかけていくためのキュー
    /// </summary>
    protected Dictionary<int, List<string>> _loadQueueDict = new Dictionary<int, List<string>>();
    /// <summary>
    /// 先にロードをかけておくリスト
    /// </summary>
    protected List<string> _loadBookingList = new List<string>();
    /// <summary>
    /// ロード終わったリスト
    /// </summary>
    protected List<string> _loadedList = new List<string>();

    /// <summary>
    /// Set once an accept succeeds; InviteDialogClose reads it to decide whether to show and hide
    /// its own loading indicator.
    /// </summary>
    protected bool _isJoinRoom;
    //===================================================
    //プロパティ

    public MyPageUINew MyPageUINewClass { get; set; }

    //===================================================
    //関数

    /// <summary>
    /// ルームの招待一覧を取得するタスク
    /// </summary>
    public void ReceivedListGetTask()
    {
        var task = new InviteGetListTask();
        task.SetParameter();
        task.SkipAllCuteResultCodeCheckErrorPopup();
        // Server errors skip the library's default popup and are routed to ErrorDialog instead; a
        // success calls GetFriendList.
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, GetFriendList, null, ErrorDialog, true, false));
    }

    /// <summary>
    /// ルーム招待リストを取得
    /// </summary>
    private void GetFriendList(NetworkTask.ResultCode inResultCode)
    {
        // The entries are read from the shared Data.FriendInfo, not from the result code passed to
        // this callback.
        _playerList = new List<PlayerData>();
        var friendPlayerData = new PlayerData();
        foreach (var friend in Data.FriendInfo.data.friendList)
        {
            friendPlayerData.ViewerId = friend.viewerId;
            friendPlayerData.Name = friend.name;
            friendPlayerData.EmblemId = friend.emblemId;
            friendPlayerData.DegreeId = friend.degreeId;
            friendPlayerData.Rank = friend.rank;
            friendPlayerData.Country = friend.countryCode;

            _playerList.Add(friendPlayerData);
        }
        StartCoroutine(LoadCoroutine());
    }

    /// <summary>
    /// 画像ロード
    /// CuteLibの関数を使う
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadCoroutine()
    {
        // With no invites, a plain OK notice is shown and ReturnTopFromError(0) takes its
        // count-at-most-one branch, so this object is destroyed and the room button faded out; the
        // list dialog is never built.
        if (_playerList.Count == 0)
        {
            _dialog = UIManager.GetInstance().CreateDialogClose();
            _dialog.SetTitleLabel(Data.SystemText.Get("RoomBattle_0068"));
            _dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            _dialog.SetText(Data.SystemText.Get("RoomBattle_0067"),false);
            ReturnTopFromError(_playerList.Count);
        }
        else
        {
            //初期化
            _loadedList.Clear();
            _loadBookingList.Clear();
            _loadQueueDict.Clear();
            /////////////////////////////

            //読み込むファイル名のリスト
            List<string> allLoadList = new List<string>();
            for (int i = 0; i < _playerList.Count; i++)
            {
                // Each asset type has its own path; the rank is padded to two digits, so rank 5 is
                // requested as "05".
                string emblemFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_playerList[i].EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64, false);
                string degreeFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_playerList[i].DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64, false);
                string rankFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_playerList[i].Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64, false);
                string countryFileName = null;
                // Country is optional; with no code, no country path is added for this row.
                if (!string.IsNullOrEmpty(_playerList[i].Country))
                {
                    countryFileName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_playerList[i].Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16, false);
                }
                else
                {
                    countryFileName = null;
                }
                //ファイル名をリストに追加
                List<string> tmp_list = new List<string>();
                // Each path is queued only once across all players: the first row needing an image
                // claims it, and later rows sharing it add nothing, so a row's own list can end up
                // empty.
                if (!_loadedList.Contains(emblemFileName) && !allLoadList.Contains(emblemFileName)) {
                    allLoadList.Add(emblemFileName);
                    tmp_list.Add(emblemFileName);
                }

                if (!_loadedList.Contains(degreeFileName) && !allLoadList.Contains(degreeFileName)) {
                    allLoadList.Add(degreeFileName);
                    tmp_list.Add(degreeFileName);
                }

                if (!_loadedList.Contains(rankFileName) && !allLoadList.Contains(rankFileName)) {
                    allLoadList.Add(rankFileName);
                    tmp_list.Add(rankFileName);
                }

                if (countryFileName != null) {
                    if (!_loadedList.Contains(countryFileName) && !allLoadList.Contains(countryFileName)) {
                        allLoadList.Add(countryFileName);
                        tmp_list.Add(countryFileName);
                    }
                }
                if (LOAD_MIN > i)
                {
                    _loadBookingList.AddRange(tmp_list);
                }
                else
                {
                    //1件ずつロード
                    LoadQueue.Callback onEndLoad = null;
                    // The queue item id is the row index as a string; the callback parses it back
                    // to find that row's paths in _loadQueueDict and marks them loaded, so queued
                    // rows count as loaded only after their own item finishes.
                    _loadQueueDict.Add(i, tmp_list);                    
                    onEndLoad = delegate(string id) {
                        _loadedList.AddRange(_loadQueueDict[int.Parse(id)]);
                    };
                    _loadQueue.AddToLast(i.ToString(), tmp_list, null, onEndLoad);
                }

            }
            bool loadEndFlg = false;
            StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(_loadBookingList,
            () =>
            {
                //ロード成功
                loadEndFlg = true;
            }, true));
            // Polls each frame until the batch load callback fires; the queue is started only
            // afterwards, so queued loads begin after the first batch is done.
            while (!loadEndFlg)
            {
                yield return null;
            }
            // Batch paths are recorded as loaded so rows can use them and InviteDialogClose can
            // release them later.
            _loadedList.AddRange(_loadBookingList);
            _loadQueue.Start();
            _dialog = UIManager.GetInstance().CreateDialogClose();
            _dialog.SetTitleLabel(Data.SystemText.Get("RoomBattle_0069"));
            _dialog.SetObj(gameObject);
            _dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            _dialog.SetButtonText(Data.SystemText.Get("Common_0008"));
            _dialog.SetSize(DialogBase.Size.M);
            _dialog.OnClose = delegate(){
                UIManager.GetInstance().StartCoroutine(InviteDialogClose());
            };
            //リスト表示
            Init();
        }
        // Reached from both branches, so the center loading indicator is closed whether or not any
        // invites were found.
        UIManager.GetInstance().closeInSceneCenterLoading();
    }
    protected IEnumerator InviteDialogClose()
    {
        if (_isJoinRoom == false)
        {
            UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
        }
        // The loop waits until the queue reports it has finished clearing before assets are
        // released. Only paths in _loadedList are removed: the batch plus queue items whose
        // callback has run.
        _loadQueue.Clear();
        while (_loadQueue.IsClearing()) {
            yield return null;
        }
        Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_loadedList);
        if (_isJoinRoom == false)
        {
            UIManager.GetInstance().closeInSceneCenterLoading();
        }
    }

    /// <summary>
    /// スクロールテーブル情報を更新
    /// </summary>
    public void Init()
    {
        WrapContents.onInitializeItem = _OnInitializeItem;
        // Indices run from minIndex -(Count-1) up to maxIndex 0; with 3 players the range is -2 to
        // 0, and _OnInitializeItem negates realIndex to get rows 0 to 2.
        WrapContents.maxIndex = 0;
        //スクロールバーとテーブル同期
        UIScrollBarWrapContent scrollBarWrapContent = ScrollBarObject.GetComponent<UIScrollBarWrapContent>();
        scrollBarWrapContent.m_WrapContents = WrapContents;
        WrapContents.minIndex = -(_playerList.Count - 1);
        WrapScrollbarSize.ContentUpdate();
        WrapContents.SortBasedOnScrollMovement();

        UIPanel panel = ScrollViewObject.GetComponent<UIPanel>();
        // When the panel is taller than all rows together, the bar and its area are hidden; for
        // example 4 rows of itemSize 100 total 400, so a 500-high panel hides them.
        if (panel.height > _playerList.Count * WrapContents.itemSize)
        {
            ScrollBarObject.SetActive(false);
            ScrollAreaObject.SetActive(false);
            ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            ScrollBarObject.SetActive(true);
            ScrollAreaObject.SetActive(true);
        }

        ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
        ScrollBarObject.GetComponent<UIScrollBar>().value = 0.0f;
    }

    /// <summary>
    /// スクロールテーブルにUIを登録
    /// </summary>
    protected void _OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = realIndex * (-1);
        go.name = index.ToString();

        // The result includes go's own transform, so an out-of-range item deactivates itself as
        // well as its children, and an in-range item reactivates all of them.
        Transform[] transformList = go.GetComponentsInChildren<Transform>(true);

        if (index >= _playerList.Count || index < 0)
        {
            for (int i = 0; i < transformList.Length; ++i)
            {
                transformList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < transformList.Length; ++i)
            {
                transformList[i].gameObject.SetActive(true);
            }
            RoomInviteFriendColum column = go.transform.GetComponent<RoomInviteFriendColum>();
            column.SetPlayerData(_playerList[index], _loadedList);

            // The handler is bound by method name to RoomJoin with the row index as its argument.
            // onClick is cleared first because wrap items are reused for other rows, and a
            // leftover handler would accept the wrong invite.
            EventDelegate ed = new EventDelegate(this, "RoomJoin");
            EventDelegate.Parameter param = ed.parameters[0];
            param.value = index;

            RoomInviteFriendColum button = go.GetComponent<RoomInviteFriendColum>();
            button.ButtonObject.onClick.Clear();
            button.ButtonObject.onClick.Add(ed);

            // The separator line is hidden on the last row only.
            if (index + 1 == _playerList.Count)
            {
                button.UnderLineObject.SetActive(false);
            }
            else
            {
                button.UnderLineObject.SetActive(true);
            }
        }
    }
    protected void RoomJoin(int inPlayerIndex)
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        
        var task = new InviteAcceptTask();
        // The chosen row's viewer id identifies which invite the server accepts.
        task.SetParameter(_playerList[inPlayerIndex].ViewerId);
        task.SkipAllCuteResultCodeCheckErrorPopup();
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, AcceptSuccess, null, ErrorDialog, true, false));
    }

    private void AcceptSuccess(NetworkTask.ResultCode inResultCode)
    {
        _dialog.Close();
        _isJoinRoom = true;
        // Joins as a visitor using the rule and room id read from Data.InviteFriendBattle.
        UIManager.GetInstance().StartCoroutine(MyPageUINew.GetInstance().JoinRoom(RoomConnectController.eMODE.VISITOR, Data.InviteFriendBattle.Rule, Data.InviteFriendBattle.RoomId, false, true));
    }
    /// <summary>
    /// エラーダイアログ
    /// </summary>
    protected void ErrorDialog(int inErrorNo)
    {
        // Uses the invite count from Data.MyPage rather than _playerList, which is still null if
        // the list request itself failed.
        ReturnTopFromError(Data.MyPage.data.ReceiveInviteCount);

        if (_dialog != null)
        {
            _dialog.Close();
        }
        Wizard.ErrorDialog.Dialog.Create(inErrorNo);
    }

    /// <summary>
    /// 残りの招待が1件以下ならトップに戻す
    /// </summary>
    protected void ReturnTopFromError(int inInviteCount)
    {
        // A count of 0 or 1 means no other invite remains to choose, so the list is abandoned and
        // the player is sent on to room match.
        if (inInviteCount <= 1)
        {
            //最後に戻ってきた招待枠を外して終了
            InviteReset();
            MyPageUINewClass.FadeOutRoomInButton();
        }
    }

    /// <summary>
    /// 招待をリセット
    /// </summary>
    protected void InviteReset()
    {
        MyPageUINewClass.GoToRoomMatch();
        MyPageUINewClass.InviteIconDisp(false);
        // Unity defers Destroy to the end of the frame, so callers such as ReturnTopFromError and
        // ErrorDialog keep running after this returns.
        Destroy(gameObject);
    }

}
