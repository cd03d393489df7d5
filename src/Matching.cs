/*
 * Drives one online match from connecting to the battle server until the battle scene is ready, or
 * until an error sends the player back. FirstSetting starts a coroutine chain that waits for
 * loading, creates and connects the network agent, and sends InitBattle. It then polls the
 * matching API through the subclass's DoMatching, and OnFinishedDoMatching picks retry, wait,
 * error or Matched from the server's result code. As the battle loads, MatchingDataReady registers
 * both decks and opens the battle view, and Loaded arms a flag so the next OnAlive calls
 * GotoBattle. Each of these steps restarts one shared timeout coroutine whose expiry shows a retry
 * dialog. Every error path goes through DisConnect, which stops the coroutines hosted on baseObj,
 * before a dialog leads back to the menus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;

public class Matching {
    /// <summary>
    /// Seconds allowed for the battle scene to load, started at the end of MatchingDataReady.
    /// </summary>
    private const int LOADING_TIMER = 90;
    /// <summary>
    /// Seconds allowed after Loaded and again at GotoBattle before the timeout dialog appears.
    /// </summary>
    private const int GAMESTART_MATCHING = 30;
    /// <summary>
    /// Number of connection failures reported by the agent before CheckNetworkStatus gives up with
    /// an error dialog; the count is reset each time a new agent connects.
    /// </summary>
    public const int CONNECT_TRY_COUNT = 4;

    // マッチングメニュー、マッチング中のタイマ:30秒
    protected const int MATCHING_TIMER = 30;
    // aliveの送信間隔:5秒
    protected const int ALIVE_INTERVAL = 5;
    // 相手からのaliveのタイムアウト:20秒
    private const int ALIVE_TIME = 20;
    // 最後にaliveを受信してから一定時間過ぎたらエラー
    private const int LAST_ALIVE_PROCEED_TIME = 20;

    // 通知済みフラグ.
    private bool goMatchingDataReady;
    // デッキID
    public int SelectDeckID;
    // クラスID
    public int SelectClassId;
    // デフォルトデッキを使用しているかどうか false=していない,true=している
    public bool isDefaultDeck;
    //タイマ実行用コルーチン
    private IEnumerator timeOutCoroutine;
    // aliveを送信するコルーチン
    private IEnumerator aliveCoroutine;
    // 次の画面に進むaliveかどうか
    private bool isAliveCheckBeforeGotoBattle;
    // 最後にaliveを受け取った時間
    private long receivedAliveTimer;
    // ネットワーク接続にトライした回数
    private int connectFailCount;

    // 対戦中のステータス
    protected eBATTLE_STATE battleState;
    // マッチング中のステータス
    protected eMATCHING_STATE matchingState;
    public enum eBATTLE_STATE : int {
        WAIT,
        LOADING,
        BATTLE,
        RESULT
    }
    public enum eMATCHING_STATE : int {
        RETRY,
        OWNER,
        SUCCESS
    }

    // マッチングのレスポンスコード.
    protected DoMatchingResult doMatching_Result;
    
    /// <summary>
    /// Values are cast straight from the server's matchingState in DoMatchingResultSetting; NONE or
    /// any unlisted code matches no case in OnFinishedDoMatching, so nothing happens until the
    /// deadline fires.
    /// </summary>
    public enum DoMatchingResult : int {
        NONE = 0,
        RC_BATTLE_MATCHING_ILLEGAL = 3001,
        RC_BATTLE_MATCHING_RETRY = 3002,
        RC_BATTLE_MATCHING_WAITING = 3003,
        RC_BATTLE_MATCHING_SUCCEEDED = 3004,
        RC_BATTLE_MATCHING_RETRY_PERIOD_ERROR = 3005,
        RC_BATTLE_MATCHING_INIT = 3006,
    }
    // バトル準備完了通知のレスポンスコード.
    protected BattleFinishLoadResultCode battleFinishLoadResultCode;
    
    /// <summary>
    /// OnFinishedLoadedTask stops with a dialog on either error code and carries on for NONE.
    /// </summary>
    public enum BattleFinishLoadResultCode : int {
        NONE = 0,
        RC_BATTLE_LOAD_ILLEGAL = 3101,
        RC_BATTLE_LOAD_CONFLICT = 3102,
    }
    // 最初のdomatchingか
    private bool isDomatchingFirstFlag;

    // マッチングタイムアウト時間.
    protected int doMatching_TimeoutPeriod;
    // マッチングリトライ時間.
    protected int doMatching_RetryPeriod;

    /// 親となるオブジェクト
    public MonoBehaviour baseObj;

    /// <summary>
    /// Set by the first Matched call and never cleared here, so the Matched message is emitted at
    /// most once per instance.
    /// </summary>
    private bool isMatchSend;

    public bool isCancelButtonDisp = true;
    // エラーダイアログの戻るボタンの文言
    protected string ErrorDialogReturnText = Wizard.Data.SystemText.Get("Battle_0414");
    // マイページに戻った後にデッキ選択を開くかどうか
    private bool _isShowSelectDeck = true;

    /// <summary>
    /// baseObj hosts the coroutines this class starts, so it must be set before FirstSetting.
    /// </summary>
    public Matching(MonoBehaviour obj = null) {
        baseObj = obj;
    }

    /// <summary>
    /// Pause between the socket opening and InitBattle being sent; 3 seconds unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual IEnumerator PreLoading() {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Entry point: stores the chosen deck, starts the connect chain and sets a 30-second matching
    /// deadline that later steps replace.
    /// </summary>
    public virtual void FirstSetting(int classId, int selDeck, bool def) {
        goMatchingDataReady = false;
        isDefaultDeck = def;
        SelectDeckID = selDeck;
        SelectClassId = classId;
        isAliveCheckBeforeGotoBattle = false;

        // マッチング待機
        baseObj.StartCoroutine(CheckGameMgr());

        StartTimeOut(MATCHING_TIMER);
        // Zero means no alive has arrived yet, which OnAlive treats as never late.
        receivedAliveTimer = 0;
    }

    /// <summary>
    /// Waits for global loading and for any previous agent to be torn down, so the new agent is
    /// created only after the old one is gone; it then connects and hands off to
    /// CheckNetworkStatus.
    /// </summary>
    protected virtual IEnumerator CheckGameMgr() {
        // Global.IS_LOAD_ALLDONEになるのを待つ
        while ( !Global.IS_LOAD_ALLDONE ) {
            yield return null;
        }

        // ネットワークの切断を待つ
        while (Wizard.ToolboxGame.RealTimeNetworkBattle != null)
        {
            yield return null;
        }

        // ネットワークエージェント作成
        if (Wizard.ToolboxGame.RealTimeNetworkBattle == null)
        {
            yield return Wizard.ToolboxGame.CreateRealtTimeNetworkBattleAgent();

            connectFailCount = 0;
            // Each call of the failure callback adds one to connectFailCount, which
            // CheckNetworkStatus compares with CONNECT_TRY_COUNT.
            Wizard.ToolboxGame.RealTimeNetworkBattle.Connect(Cute.CustomPreference.GetNodeServerURL(), Wizard.PlayerStaticData.UserViewerID, () => {
                connectFailCount++;
            });
        }
            
        baseObj.StartCoroutine(CheckNetworkStatus());
    }

    /// <summary>
    /// Polls each frame until the socket opens, and after 4 reported failures shows the retry
    /// dialog and ends instead. Once the socket is open it runs PreLoading, closes the loading
    /// screen, sends InitBattle and restarts the 30-second deadline.
    /// </summary>
    protected IEnumerator CheckNetworkStatus() {
        while (!Wizard.ToolboxGame.RealTimeNetworkBattle.isOpen())
        {
            if(connectFailCount >= CONNECT_TRY_COUNT) {
                ErrorDialogWithRetry(Wizard.Data.SystemText.Get("Error_0012"), Wizard.Data.SystemText.Get("ErrorHeader_0012"));
                yield break;
            }

            yield return null;
        }
        
        // 自身をマッチングに接続する。
        yield return baseObj.StartCoroutine(PreLoading());
        UIManager.GetInstance().closeInSceneLoading(true);
        ConnectClient();
        StartTimeOut(MATCHING_TIMER);
    }

    /// <summary>
    /// Registers this object as the agent's returnMatching, then sends InitBattle. The first
    /// DoMatching, with need_init 1 and the first-response flag set, is sent only from that
    /// message's callback.
    /// </summary>
    protected void ConnectClient() {
        if (Wizard.ToolboxGame.RealTimeNetworkBattle == null)
        {
            return;
        }

        Wizard.ToolboxGame.RealTimeNetworkBattle.returnMatching = this;

        Wizard.ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.InitBattle, null, () => {
            isDomatchingFirstFlag = true;
            DoMatching(OnFinishedDoMatching, 1);
        });
    }
    
    /// <summary>
    /// The base does nothing; each subclass sends its matching API task and, on success, calls
    /// DoMatchingResultSetting before onFinished.
    /// </summary>
    public virtual void DoMatching(Action onFinished, int need_init) { }

    /// <summary>
    /// Copies the response into the fields that OnFinishedDoMatching and RetryDoMatchingCoroutine
    /// read, so it must run before onFinished.
    /// </summary>
    protected void DoMatchingResultSetting() {
        doMatching_Result = (DoMatchingResult)Wizard.Data.DoMatchingDetail.data.matchingState;
        doMatching_TimeoutPeriod = Wizard.Data.DoMatchingDetail.data.timeoutPeriod;
        doMatching_RetryPeriod = Wizard.Data.DoMatchingDetail.data.retryPeriod;
    }

    // 次のアクションを決める
    public virtual void OnFinishedDoMatching() {
        // On the first response only, the server's timeoutPeriod replaces the 30-second deadline;
        // later responses leave that deadline running.
        if (isDomatchingFirstFlag) {
            StartTimeOut(doMatching_TimeoutPeriod);
            isDomatchingFirstFlag = false;
        }

        // The deadline above is still set when the agent is gone, but nothing else is done.
        if (Wizard.ToolboxGame.RealTimeNetworkBattle == null) {
            return;
        }

        Debug.Log("★matchingResult" + doMatching_Result);
        switch (doMatching_Result) {
            case DoMatchingResult.RC_BATTLE_MATCHING_ILLEGAL:
                ErrorDialogWithReturn(Wizard.Data.SystemText.Get("Error_3001"), Wizard.Data.SystemText.Get("ErrorHeader_3001"));
                break;

            // 少し待ってもう一度タスク実行
            case DoMatchingResult.RC_BATTLE_MATCHING_RETRY:
                // Runs on BattleCoroutine rather than baseObj, so StopMatching does not stop a
                // pending retry.
                BattleCoroutine.GetInstance().StartCoroutine(RetryDoMatchingCoroutine(0));
                break;

            // 何もせず次のレスポンスを待つ。
            case DoMatchingResult.RC_BATTLE_MATCHING_WAITING:
                break;

            //やっとオーナー決まったよ
            case DoMatchingResult.RC_BATTLE_MATCHING_SUCCEEDED:
                Matched(false);
                break;

            // エラー表示して戻る
            case DoMatchingResult.RC_BATTLE_MATCHING_RETRY_PERIOD_ERROR:
                ErrorDialogWithReturn(Wizard.Data.SystemText.Get("Error_3005"), Wizard.Data.SystemText.Get("ErrorHeader_3005"));
                break;
            //初期化してリトライ
            case DoMatchingResult.RC_BATTLE_MATCHING_INIT:
                BattleCoroutine.GetInstance().StartCoroutine(RetryDoMatchingCoroutine(1));
                break;
        }
    }
    
    /// <summary>
    /// Waits doMatching_RetryPeriod seconds from its start, then sends DoMatching again. need_Init
    /// is 0 for a plain retry and 1 for the INIT case. Example: a retryPeriod of 3 resends about 3
    /// seconds after the response.
    /// </summary>
    protected IEnumerator RetryDoMatchingCoroutine(int need_Init) {
        DateTime nowTimer = DateTime.Now;
        long oldTimer = nowTimer.Ticks;
        while (true) {
            if (NetworkUtility.GetTimeSpanSecond(oldTimer) >= doMatching_RetryPeriod) {
                DoMatching(OnFinishedDoMatching, need_Init);
                break;
            }
            yield return null;
        }
    }
    
    // マッチ済み．
    public void Matched(bool isOwner) {
        if (isMatchSend) {
            return;
        }
        isMatchSend = true;
        Dictionary<string, object> sendParam = new Dictionary<string, object>();
        sendParam.Add("isOwner", isOwner ? 1 : 0);
        // isOwner is sent as 1 or 0; the call in OnFinishedDoMatching passes false, so 0 is sent
        // there.
        Wizard.ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.Matched, sendParam);
        Wizard.ToolboxGame.RealTimeNetworkBattle.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.Entry);
    }

    // マッチングデータ受け取り済
    public void MatchingDataReady() {
        // Without an agent nothing is done, not even the alive check.
        if (Wizard.ToolboxGame.RealTimeNetworkBattle == null) {
            return;
        }

        //マッチングPageのロード画面閉じる
        Wizard.ToolboxGame.UIManager.closeInSceneLoadingMatching();

        // バトルページロード画面の開く
        Wizard.ToolboxGame.UIManager.createInSceneLoadingBattle(false, false);

        // バトル相手のaliveチェック開始
        StartAliveCheck();

        // The screen switch and alive restart above happen on every call; everything below runs
        // only on the first.
        if (goMatchingDataReady) {
            return;
        }
        goMatchingDataReady = true;

        GameMgr.GetIns().m_isNetworkBattle = true;

        GameMgr.GetIns().GetDataMgrIns().Load();

        // 相手のデータをDataMgrに登録 (a watched or replayed battle: both sides from the user info its watch data gave)
        NetworkUserInfoData watch = GameMgr.GetIns().IsWatchBattle ? GameMgr.GetIns().GetNetworkUserInfoData() : null;
        // SetWatchInfo runs before the opponent class and sleeve are read from the agent. watch is
        // null unless this is a watched battle with user info available.
        if (watch != null) Wizard.ToolboxGame.RealTimeNetworkBattle.SetWatchInfo(watch.SelfInfo, watch.OppoInfo, watch.TurnState);
        int classId = Wizard.ToolboxGame.RealTimeNetworkBattle.GetOpponentClassId();
        // When watching, your own class comes from the watch data's charaId; otherwise it comes
        // from the SelectClassId stored by FirstSetting.
        int selectClassId = watch != null ? Convert.ToInt32(watch.SelfInfo["charaId"]) : SelectClassId;
        int sleeveId = Wizard.ToolboxGame.RealTimeNetworkBattle.GetOpponentSleeveId();
        List<CardDataModel> deckCardModel = watch != null ? watch.OppoDeck : Wizard.ToolboxGame.RealTimeNetworkBattle.GetOpponentDeck();
        GameMgr.GetIns().GetDataMgrIns().SetEnemyClassId(classId);
        // The enemy skin id is set to the same value as the enemy class id.
        GameMgr.GetIns().GetDataMgrIns().SetEnemySkinId(classId);
        // Only card ids are kept from each deck model list.
        GameMgr.GetIns().GetDataMgrIns().SetCurrentEnemyDeckData(deckCardModel.Select(x => x.CardId).ToList());
        GameMgr.GetIns().GetDataMgrIns().SetEnemySleeveId(sleeveId);

        // 自プレで使用するデータをDataMgrに登録
        List<CardDataModel> selfDeckCardModel = watch != null ? watch.SelfDeck : Wizard.ToolboxGame.RealTimeNetworkBattle.GetSelfDeck();
        GameMgr.GetIns().GetDataMgrIns().SetClassId(selectClassId);
        // Your own skin is looked up in the class parameter table by selectClassId.
        GameMgr.GetIns().GetDataMgrIns().SetSkinId(GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[selectClassId].GetSkinId());
        GameMgr.GetIns().GetDataMgrIns().SetCurrentDeckData(selfDeckCardModel.Select(x => x.CardId).ToList());
        GameMgr.GetIns().GetDataMgrIns().LoadEnemyClassData();


        UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
        // Switches to the battle view without hiding the other views or destroying open dialogs.
        param.NotWait();
        param.IsInactive_AllView = false;
        param.IsDestroy_AllDialog = false;
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Battle, param);
            

        // 90-second deadline for the battle scene to load.
        StartTimeOut(LOADING_TIMER);
    }

    // ロード完了
    public void Loaded() {
        // Replaces the load deadline with 30 seconds; the flag makes the next OnAlive call
        // GotoBattle.
        StartTimeOut(GAMESTART_MATCHING);
        //相手のaliveが受け取れたら次の画面に進む
        isAliveCheckBeforeGotoBattle = true;
    }

    // バトルページに行く
    public virtual void GotoBattle() {
        // Restarts the 30-second deadline that covers the finish-load call sent by the subclass.
        StartTimeOut(GAMESTART_MATCHING);
        TaskManager.GetInstance().ClearTraceLog();
    }

    // ロード完了(エラーチェック
    protected void OnFinishedLoadedTask(Cute.NetworkTask.ResultCode error) {
        // The deadline and alive sending stop first so neither can raise a dialog. An error code
        // then shows a return-to-menu dialog and skips the rest.
        StopTimeOut();
        StopAliveCheck();

        switch (battleFinishLoadResultCode) {
            // アサートダイアログを表示して二度とタスクを実行しない。
            case BattleFinishLoadResultCode.RC_BATTLE_LOAD_ILLEGAL:
                ErrorDialogWithReturn(Wizard.Data.SystemText.Get("Error_3101"), Wizard.Data.SystemText.Get("ErrorHeader_3101"));
                return;

            //  マッチング済みのものと合致しなかったので再度マッチングから始めてください、と表示する アサートダイアログ
            case BattleFinishLoadResultCode.RC_BATTLE_LOAD_CONFLICT:
                ErrorDialogWithReturn(Wizard.Data.SystemText.Get("Error_3102"), Wizard.Data.SystemText.Get("ErrorHeader_3102"));
                return;
        }


        // When the agent exists, it is moved to Prepared and its heartbeat, start timer and
        // recovery recording begin.
        if (Wizard.ToolboxGame.RealTimeNetworkBattle) {
            Wizard.ToolboxGame.RealTimeNetworkBattle.SetCurrentMatchingStatus(RealTimeNetworkBattleAgent.MatchingStatus.Prepared);
            Wizard.ToolboxGame.RealTimeNetworkBattle.StartHeartBeat();
            Wizard.ToolboxGame.RealTimeNetworkBattle.StartPreparedStartTimer();
            Wizard.ToolboxGame.RealTimeNetworkBattle.StartRecoveryRecording();
        }

        UIManager.GetInstance().OffViewAllOutside(UIManager.ViewScene.Battle);
        Wizard.ToolboxGame.UIManager.closeInSceneLoadingBattle();
    }

    // 戦闘シーンロード終了報告(観戦戦はしない)
    protected virtual void SendFinshBattleLoad() { }

    // 戦闘後のタスク(観戦戦は作らない)
    protected virtual FinishTaskBase GetBattleFinishTask() { return null; }

    // 結果送信
    public virtual void FinishTask(GameObject returnObj, int class_chara_id, int resultType, int total_turn) { }

    // マッチング停止
    public void StopMatching() {
        // Stops only coroutines hosted on baseObj; retries on BattleCoroutine and alive sending
        // started on the agent keep running.
        baseObj.StopAllCoroutines();
    }

    public bool getMatchingDataReady() {
        return goMatchingDataReady;
    }

    /// <summary>
    /// Stops the deadline, alive sending and baseObj's coroutines, then marks the agent
    /// Disconnected. The base never calls onDisconnected; both subclasses call it after this, which
    /// is how QuitMatching and the error dialogs continue.
    /// </summary>
    public virtual void DisConnect(Action onDisconnected) {
        StopTimeOut();
        StopAliveCheck();
        StopMatching();

        if (Wizard.ToolboxGame.RealTimeNetworkBattle) {
            Wizard.ToolboxGame.RealTimeNetworkBattle.CurrentMatchingStatus = RealTimeNetworkBattleAgent.MatchingStatus.Disconnected;
        }
    }

    /// <summary>
    /// Hides all views only if battle data was never set up. The agent is destroyed either way, and
    /// if the data had been set up the battle is ended before ChangeScene.
    /// </summary>
    public virtual void ReturnScene() {

        if (!goMatchingDataReady) {
            UIManager.GetInstance().OffViewAll();
        }

        Wizard.ToolboxGame.DestroyNetworkAgent();
        if (getMatchingDataReady()) {
            GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(ChangeScene);
        } else {
            UIManager.GetInstance().closeInSceneLoadingMatching();
            ChangeScene();
        }
    }

    /// <summary>
    /// Returns to MyPage on menu 2. Once that view is shown, the loading screens close and the deck
    /// window opens unless ErrorDialogWithReturn cleared _isShowSelectDeck.
    /// </summary>
    protected virtual void ChangeScene() {
        UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
        param.MyPageMenuIndex = 2;
        param.OnFinishChangeView = () => {
            UIManager.GetInstance().closeInSceneLoadingMatching();
            UIManager.GetInstance().closeInSceneLoadingBattle();
            MyPageUINew.GetInstance().ChangeMenu(2, false);
            if(_isShowSelectDeck) {
                UIManager.GetInstance().creatDeckWindow(baseObj.gameObject, false, 0, true, null);
            }
        };
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, param);
    }

    public void QuitMatching() {
        DisConnect(() => {
            ReturnScene();
        });
    }

    //  絶対にマッチング終わるタイマ
    protected void StartTimeOut(int timer, Action onTimeOut = null) {
        // Only one deadline runs at a time: starting a new one cancels the old, so each stage's
        // limit replaces the previous one rather than adding to it.
        StopTimeOut();
        timeOutCoroutine = StartTimeOutCorutine(timer, onTimeOut);
        baseObj.StartCoroutine(timeOutCoroutine);
    }

    // 停止
    protected void StopTimeOut() {
        // Does nothing when no deadline is running.
        if (timeOutCoroutine != null) {
            baseObj.StopCoroutine(timeOutCoroutine);
            timeOutCoroutine = null;
        }
    }

    //  コルーチン
    IEnumerator StartTimeOutCorutine(int timer, Action onTimeOut = null) {

        DateTime nowTimer = DateTime.Now;
        long oldTimer = nowTimer.Ticks;
        
        // Polls each frame; with timer 30 the loop ends once 30 seconds have elapsed since the
        // coroutine started.
        while (timer - NetworkUtility.GetTimeSpanSecond(oldTimer) > 0) {
            yield return null;
        }
        
        // With no onTimeOut, expiry shows the retry dialog, which also disconnects.
        if (onTimeOut != null) {
            onTimeOut();
        }
        else {
            ErrorDialogWithRetry(Wizard.Data.SystemText.Get("Error_0006"), Wizard.Data.SystemText.Get("ErrorHeader_0006"));
        }
    }

    // aliveチェック用
    protected void StartAliveCheck() {
        // Replaces any running alive sender with one lasting ALIVE_TIME seconds.
        StopAliveCheck();
        aliveCoroutine = AliveCheckCoroutine(ALIVE_TIME);
        baseObj.StartCoroutine(aliveCoroutine);
    }

    protected void StopAliveCheck() {
        if (aliveCoroutine != null) {
            baseObj.StopCoroutine(aliveCoroutine);
            aliveCoroutine = null;
        }
    }

    //一定時間aliveを送信し続ける
    IEnumerator AliveCheckCoroutine(float sec) {

        // Sends an Alive message every ALIVE_INTERVAL seconds until sec seconds pass. The first
        // message goes out only after 5 seconds, so with sec 20 messages go at about 5, 10 and 15
        // seconds.
        DateTime nowTimer = DateTime.Now;
        long oldTimer = nowTimer.Ticks;
        long aliveSendTimer = nowTimer.Ticks;
        while (sec - NetworkUtility.GetTimeSpanSecond(oldTimer) > 0) {

            if (NetworkUtility.GetTimeSpanSecond(aliveSendTimer) >= ALIVE_INTERVAL) {
                nowTimer = DateTime.Now;
                aliveSendTimer = nowTimer.Ticks;
                Wizard.ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.Alive);
            }

            yield return null;
        }
    }

    // サーバからaliveチェック受信
    public virtual void OnAlive() {
        //相手からのAliveが来ない時間
        if (receivedAliveTimer != 0 && NetworkUtility.GetTimeSpanSecond(receivedAliveTimer) >= LAST_ALIVE_PROCEED_TIME) {
            // An alive that arrives 20 seconds or more after the previous one is treated as a lost
            // opponent, and the retry dialog is shown.
            ErrorDialogWithRetry(Wizard.Data.SystemText.Get("Battle_0405"), Wizard.Data.SystemText.Get("Battle_0412"));
            return;
        }

        receivedAliveTimer = DateTime.Now.Ticks;
        // When Loaded armed the flag, it is cleared so GotoBattle runs once. A further 20 seconds
        // of alive sending then starts on the agent; it is not stored in aliveCoroutine, so
        // StopAliveCheck cannot stop it.
        if (isAliveCheckBeforeGotoBattle) {
            isAliveCheckBeforeGotoBattle = false;
            Wizard.ToolboxGame.RealTimeNetworkBattle.StartCoroutine(AliveCheckCoroutine(LAST_ALIVE_PROCEED_TIME));
            GotoBattle();
        }
    }

    /// ネット通信用関数
    protected void ConnectAPI(Cute.NetworkTask task, Action<Cute.NetworkTask.ResultCode> callbackOnSuccess = null) {
        // Turns off the library's own popups so failures reach OnErrorAPI instead; request
        // failures are mapped to code 12.
        Debug.Log("@@@@ ConnectAPI " + task);

        task.SkipAllCuteResultCodeCheckErrorPopup();
        task.SkipCuteTimeOutPopup();
        task.SkipCuteHttpStatusErrorPopup();

        baseObj.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(
            task,
            callbackOnSuccess,
            (Cute.NetworkTask.ResultCode result) => { OnErrorAPI(12); },
            OnErrorAPI,
            true
        ));
    }

    // APIエラー処理
    void OnErrorAPI(int code) {
        // Closes the loading screen and fetches the title and text for the code before picking a
        // dialog.
        UIManager.GetInstance().closeInSceneLoading(true);
        string title, text;

        TaskManager.GetInstance().GetErrorMsgFromCode(code, out title, out text);
        
        // メンテ
        bool isMaintenance = code == 101
                          || (code >= 2000 && code <= 2999);
        // 切断
        bool isDisconnect  = code >= 2000 && code <= 2999;

        // Example: 101 or 2500 opens the go-to-title popup, while 12 from a failed request falls
        // through to the retry dialog.
        if(isMaintenance) {
            Wizard.NetworkUI.GetInstance().OpenGoToTitleErrorPopUp(text, Wizard.Data.SystemText.Get("Battle_0409"), code.ToString());
        }
        else if(isDisconnect) {
            ErrorDialogWithReturn(title, text);
        }
        else {
            ErrorDialogWithRetry(title, text);
        }
    }

    /// <summary>
    /// Used when the match cannot go on: it disconnects, then shows a single-button dialog whose
    /// close runs ReturnScene to MyPage without reopening deck selection.
    /// </summary>
    protected void ErrorDialogWithReturn(string text, string title) {
        // このエラーポップアップはマッチングメニュー、バトルなどからマイページに戻るので出さない
        _isShowSelectDeck = false;
        DisConnect(delegate {
            DialogBase dlg = UIManager.GetInstance().CreateDialogClose(false);
            dlg.SetTitleLabel(title);
            dlg.SetText(text, false);
            dlg.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
            dlg.SetButtonText(Wizard.Data.SystemText.Get("Common_0132"));
            dlg.SetFadeButtonEnabled(false);
            dlg.SetPanelDepth(5400);
            dlg.OnClose = ReturnScene;
        });
    }

    /// <summary>
    /// Marks deck selection to reopen, disconnects, then shows the two-button ErrorDialog.
    /// </summary>
    void ErrorDialogWithRetry(string text, string title) {
        // この場合はデッキ選択が開かれないとまずいので出す
        _isShowSelectDeck = true;
        DisConnect(delegate{
            ErrorDialog(text, title);
        });
    }

    /// <summary>
    /// The first button destroys the agent and returns to the RankMatch view, ending the battle
    /// first if its data had been set up. Every other delegate slot returns to MyPage through
    /// ReturnScene.
    /// </summary>
    protected virtual void ErrorDialog(string text, string title) {
        DialogBase dlg = UIManager.GetInstance().CreateDialogClose(false);
        dlg.SetTitleLabel(title);
        dlg.SetText(text, false);
        dlg.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
        dlg.SetButtonText(Wizard.Data.SystemText.Get("System_0012"), ErrorDialogReturnText);
        dlg.SetFadeButtonEnabled(false);
        dlg.SetPanelDepth(5400);
        dlg.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
        EventDelegate retry = new EventDelegate(delegate {
            Wizard.ToolboxGame.DestroyNetworkAgent();
            Action returnToParentMenu = delegate {
                UIManager.ChangeViewSceneParam param = new UIManager.ChangeViewSceneParam();
                param.OnChange = () => {
                    UIManager.GetInstance().closeInSceneLoadingBattle();
                };
                UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.RankMatch, param);
            };
            if (goMatchingDataReady) {
                GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(returnToParentMenu);
            } else {
                returnToParentMenu();
            }
        });

        EventDelegate cancel = new EventDelegate(ReturnScene);
        dlg.SetButtonDelegate(retry, cancel, cancel, cancel);
    }

}
