/*
 * Runs the client side of a real-time network battle over a Socket.IO connection, from matching
 * through play, finish and recovery. Each incoming message goes through ProcessingRecivedData to
 * PlayReceiveData, which stores the player info and turn order, advances CurrentMatchingStatus
 * during matching, and after Prepared forwards the message to the battle manager's receiver.
 * Outgoing events go through EmitMsgPack, which picks the matching or battle channel from the
 * current status. Finish handling combines SetResult_decision and SetFinishStatus with ReturnPost
 * and FinsishBattleTask, and a helper coroutine object times the finish and turn-end waits.
 * StartRecovery, EndRecovery and CreateOpponentInfoRecordJson save and restore turn order and
 * opponent info across a recovery.
 */
using System.Collections.Generic;
using System.Linq;
using Cute;
using Toolbox = Cute.Toolbox;
using System;
using BestHTTP.SocketIO;
using LitJson;
using Wizard;
using Wizard.Battle.Recovery;
using UnityEngine;

public class RealTimeNetworkBattleAgent : RealTimeNetworkAgent {
    // Simulation Mode
    private const int DUMMY_CARD_ID             = 100011010;    // ダミーカード
    /// <summary>
    /// Size of the placeholder opponent deck that GetOpponentDeck builds outside two-pick battles.
    /// </summary>
    private const int DUMMY_DECK_CAPACITY       = 40;           // ロテーション40枚
    private const int DUMMY_DECK_CAPACITY_TWOPICK = 30;         // 2pick30枚

    /// <summary>
    /// Places are spaced by tens, and None is 41, between Banish (40) and the next ten.
    /// </summary>
    public enum NetworkCardPlaceState {
        Stock                       = 0     ,
        Hand                        = 1 * 10, // 手札 現状は、実装上必要なので使うが、サーバ送信には使用しない
        Field                       = 2 * 10, // フィールド(Rest/Standingを共通化)
        Cemetery                    = 3 * 10, // 墓地
        Banish                      = 4 * 10, // 除外
        None                        = 41    ,
        /// <summary>
        /// Has the same value as None, so a comparison or switch cannot tell the two apart.
        /// </summary>
        Unkown                      = None  , // place not found (same as None)
    }
    // 通信からのデータ受け取り
    private class ReceiveData {
        public NetworkDataURI       uri         ;
        public int idx                          ;
        public int isSelf                       ;
        public NetworkBattleReceiver.NetworkBattleDataType actionType;
    }

    /// <summary>
    /// Members without an explicit value follow the previous one, so playIdx to result are 0 to 5
    /// and the explicit 6 to 9 continue the sequence without a gap.
    /// </summary>
    public enum NetworkPram{
        playIdx                     = 0     ,
        idx                                 ,
        isSelf                              ,
        targetIdx                           ,
        type                                ,
        result                              ,
        stamp                       = 6     ,
        targetList                  = 7     ,
        playSeq                     = 8     ,
        key                         = 9     ,
    }
    public enum OpponentEnhanceTriggerParameter{
        spellboost              = 0,
        chargeCount                  ,
        targetIdx                    ,
        revenge                      ,
        isSelf  ,
    }
    /// <summary>
    /// Lose and Win take 0 and 1 from their order, and Retire is set apart at 99.
    /// </summary>
    public enum NetworkResultState {
        Lose     ,   // 負け
        Win      ,   // 勝ち
        Retire   = 99,   // リタイア
    }

    /// <summary>
    /// マッチング状態
    /// </summary>
    public enum MatchingStatus {
        OffLine         =  0,
        Idle            = 10,
        Entry           = 20,
        Matched         = 30,
        DataReady       = 35,
        Loaded          = 40,
        Prepared        = 50,
        BattleReady     = 60,
        Play            = 70,
        Disconnected    = 80,
        Room            = 90,
    }

    /// <summary>
    /// EmitMsgPack sends uri.ToString() and PlayReceiveData parses incoming names with Enum.Parse,
    /// so member names are the strings on the wire. Renaming a member breaks that event, and
    /// inserting one shifts the numbers of the members after it.
    /// </summary>
    public enum NetworkDataURI {        // ネットワーク側のイベント系統を表す数値(通信プロトコルで定義された値を参照すること)
        // マッチング関連列挙値は以下
        Resume                      ,
        InitRoom                    ,
        InitBattle                  ,
        Matched                     ,
        Alive                       ,
        Loaded                      ,
        FirstCard                   ,
        Ready                       ,
        TurnStart                   ,   // ターン開始
        TurnEndActions              ,   // ターン終了行動
        TurnEnd                     ,   // ターン終了
        TurnEndOppo                 ,   // ターン終了対戦相手
        AllowTurnEndOppo            ,   // ターン終了対戦相手許可
        PlayHand                    ,   // 手札から出す
        PlayActions                 ,   // 出す相手とカード
        PlayHandActions             ,   // 使用ターンかターン終了時発動する能力がある場合HandActionsにOrderListが入っている
        BattleFinish                ,
        ChatStamp                   ,
        PingStat                    ,
        Echo                        ,
        Retire                      ,       // 棄権
        OppoDisconnect              ,   // 対戦相手のDisconnect報告
        End                         ,
        Judge                       ,
        Touch                       ,
        SpecialWin                  ,   // 特殊勝利 (watching)
        Maintenance                 ,   // メンテナンス (watching)
        BattleStart                 ,   // the room battle begins (watching, replay)
    }

    private Dictionary<string, object> selfInfo = new Dictionary<string, object>();
    private Dictionary<string, object> oppoInfo = new Dictionary<string, object>();
    public List<CardDataModel> selfDeck;
    private List<CardDataModel> oppoDeck;
    [System.NonSerialized]
    public int turnState = -1                   ;
    private ReceiveData receiveData = new ReceiveData();

    /// <summary>
    /// Counts Loaded messages since the last Matched; PlayReceiveData reports loading done once
    /// this reaches 2.
    /// </summary>
    private int loadeadNum;

    private NetworkBattleMgr networkBattleMgr;
    // 2016-08-08 追加
    private bool isBattleWin;       // 勝利時にtrue
    /// <summary>
    /// Set by SetFinishStatus for retire and disconnect results, then passed on to
    /// FinishBattleEffect in ReturnPost.
    /// </summary>
    private bool isBattleFinishClassDead;
    /// <summary>
    /// Decision code from SetResult_decision; ReturnPost branches on 0, 2 and 3 and treats any
    /// other value as a normal finish.
    /// </summary>
    private int result_decision;
    private TaskManager.BattleFinishStatus winStatus;

    // 2016-08-22
    private DialogBase BattleFinishWaitDialog;
    private DialogBase disConnectDialog;
    private DialogBase TurnEndOppoWaitDialog;
    /// <summary>
    /// Once set by EmitStop, EmitMsgPack drops every event except BattleFinish.
    /// </summary>
    private bool isEmitStop;
    private bool dispNotNetwork;
    public  MatchingStatus CurrentMatchingStatus;
    public System.Action OnAck;
    public System.Action OnPingStatAck;

    /// <summary>
    /// Ticks from DateTime.Now taken by StartPreparedStartTimer; GetPreparedStartTimer turns them
    /// into elapsed seconds.
    /// </summary>
    private long battlePreparedStart_Ticks;                     // 対戦開始準備中時間計測用

    // 2016-10-17
    private RealTimeNetworkBattleAgentCoroutine battleAgentCoroutine;
    /// <summary>
    /// While true, IsPlayReceiveDataOk refuses incoming play data. Recovery sets it until
    /// EndRecovery, and StopNetworkBattle sets it for good.
    /// </summary>
    private bool receiveStop;
    /// <summary>
    /// When true, FinsishBattleTask returns at once. Set by StopNetworkBattle or after a failed
    /// recovery.
    /// </summary>
    private bool _notSendFinishTask;

    protected override void Awake() {
        base.Awake();
        Wizard.ToolboxGame.SetRealTimeNetworkBattle( this );
        DontDestroyOnLoad( gameObject );

        // 2016-10-18
        battleAgentCoroutine = new RealTimeNetworkBattleAgentCoroutine( this, networkBattleMgr );
        loadeadNum = 0;
    }

    /// <summary>
    /// Data may be processed only if every gate passes: not Disconnected, at least Loaded, the
    /// battle not in RESULT, effects finished and no echo pending, and receiving not stopped. The
    /// base class has the final say.
    /// </summary>
    public override bool IsPlayReceiveDataOk(Dictionary<string, object> playData = null) {
        if ( CurrentMatchingStatus == MatchingStatus.Disconnected ) {
            return false;
        }

        if( CurrentMatchingStatus < MatchingStatus.Loaded ) {
            return false;
        }

        // 2016-03-22
        if( networkBattleMgr != null ) {
            if( networkBattleMgr.GetState() == BattleMgrBase.STATE_TYPE.RESULT ) {
                return false;
            }
            if( !networkBattleMgr.VfxMgr.IsEnd ) {
                return false;
            }
            if( networkBattleMgr.IsEchoWait() ) {
                return false;
            }
        }

        if ( receiveStop ) {
            return false;
        }

        return base.IsPlayReceiveDataOk();
    }

    public void SetNetworkBattleMgr(NetworkBattleMgr mgr){
        networkBattleMgr = mgr;
        // 2016-10-17
        battleAgentCoroutine = new RealTimeNetworkBattleAgentCoroutine(this, networkBattleMgr);
    }

    protected override void OnAckCallback(Socket socket, Packet originalPacket, params object[] args) {
        base.OnAckCallback(socket,originalPacket,args);
        EventExtension.Call(OnAck);
    }
    protected override void OnAckCallbackPingStat(Socket socket, Packet originalPacket, params object[] args){
        base.OnAckCallbackPingStat(socket,originalPacket,args);
        EventExtension.Call(OnPingStatAck);
        // A ping acknowledgement shows the connection is back, so the not-network window is closed
        // if it is showing.
        if(dispNotNetwork){
            closeDisConnectWindow();
        }
    }
    public void StartPreparedStartTimer(){
        // マッチング終了に到達した時の時刻を取得する
        DateTime startTime = DateTime.Now;
        battlePreparedStart_Ticks = startTime.Ticks;
    }
    public int  GetPreparedStartTimer(){
        // シーン＝対戦開始準備中に到達してからの経過時間を取得する
        return NetworkUtility.GetTimeSpanSecond(battlePreparedStart_Ticks);
    }

    /// <summary>
    /// Before Prepared, messages are handled right away; from Prepared on, the base class decides
    /// how they are handled.
    /// </summary>
    protected override void ProcessingRecivedData(Dictionary<string, object> receivedMessage) {
        // プレイ中以外はノックしない
        if (CurrentMatchingStatus < MatchingStatus.Prepared) { // 2016-09-01 本当はBattleReady
            PlayReceiveData(receivedMessage);
        } else {
            base.ProcessingRecivedData(receivedMessage);
        }
    }
    protected override void PlayReceiveData(Dictionary<string, object> synchronizeData) {
        base.PlayReceiveData(synchronizeData);

        receiveData = new ReceiveData();

        // シンクロデータの解釈

        foreach ( KeyValuePair<string,object> item in synchronizeData ) {
            switch ( item.Key ) {
            case "uri" :
                string recivedUriName = item.Value.ToString();
                // An unknown name is only logged and leaves uri at its default, Resume.
                if (Enum.IsDefined(typeof(NetworkDataURI), recivedUriName)) {
                    receiveData.uri = (NetworkDataURI)Enum.Parse(typeof(NetworkDataURI), recivedUriName);
                } else {
                    Toolbox.DebugManager.LogWarning("Unknown uri " + recivedUriName);
                }
                break;
            case "selfInfo" :
                // The "as" cast gives null if the value is not a dictionary, and a null oppoInfo
                // blocks the dispatch below.
                selfInfo = item.Value as Dictionary<string, object>;
                break;
            case "turnState" :
                turnState = Convert.ToInt32(item.Value);
                break;
            case "oppoInfo" :
                oppoInfo = item.Value as Dictionary<string, object>;
                break;
            case "bid" :
                bid = item.Value.ToString();
                break;
            }
        }
        // A Disconnected client still stores the fields above but dispatches nothing.
        if( CurrentMatchingStatus == MatchingStatus.Disconnected ) {
            return;
        }
        

        // 反映
        if (receiveData.uri == NetworkDataURI.Alive) {
            returnMatching.OnAlive();
        }

        // Nothing is dispatched until opponent info is known and not empty.
        if ( oppoInfo != null && oppoInfo.Count() > 0 ) {
            if (CurrentMatchingStatus < MatchingStatus.Prepared) {
                switch (receiveData.uri) {
                // A new match clears the Loaded count, so Loaded messages from an earlier attempt
                // do not carry over.
                case NetworkDataURI.Matched:
                    loadeadNum = 0;
                    CurrentMatchingStatus = MatchingStatus.Matched;
                    returnMatching.Matched(true);
                    returnMatching.MatchingDataReady();      // 2016/12/21 アバター変更などの情報を受信できるようになったので、受信イベントを呼び出す（今はマッチング中にユーザ情報を受け取ることはない）
                    break;
                case NetworkDataURI.Loaded:
                    // Both sides send Loaded. The first message makes the count 1 and does
                    // nothing; the second makes it 2 and calls Loaded. Any later one calls it
                    // again because the test is >=.
                    loadeadNum++;
                    if(loadeadNum >= 2){
                        returnMatching.Loaded();
                    }
                    break;
                }
            } else {
                // From Prepared on, the uri and the whole raw dictionary go to the battle
                // receiver.
                networkBattleMgr.GetNetworkBattleReceiver().ReceivedMessage(receiveData.uri, synchronizeData);
            }
        }
    }

    private void OnOpponentLost(Socket socket, Packet packet, params object[] args){
        Debug.Log("### OnOpponentLost");
    }
    private void OnDisconnect(Socket socket, Packet packet, params object[] args){
        Debug.Log("### OnDisconnect");
        // Sets the base class's disconnect flag; this handler does not change
        // CurrentMatchingStatus.
        isDisConnect = true;
    }

    /// <summary>
    /// Unhooks the log handler before closing, so messages logged after this point do not reach a
    /// destroyed object.
    /// </summary>
    private void OnDestroy(){
        Application.logMessageReceived -= LogCallbackHandler;
        closeDisConnectWindow();
        if ( Manager != null ) {
            Manager.Close();
        }
    }

    // コネクション接続
    public bool isOpen(){
        // True only when a manager exists and the socket manager reports the Open state.
        if( Manager == null ) {
            return false;
        }
        if(Manager.State == BestHTTP.SocketIO.SocketManager.States.Open){
            return true;
        }
        return false;
    }
    /// <summary>
    /// Disconnected is final through this setter, since later calls are ignored. The public field
    /// itself can still be assigned directly.
    /// </summary>
    public void SetCurrentMatchingStatus(MatchingStatus status){
        if( CurrentMatchingStatus == MatchingStatus.Disconnected ) {
            return;
        }
        CurrentMatchingStatus = status;
    }
    public void EmitMsgPack(NetworkDataURI uri, Dictionary<string, object> info = null, Action onFinishedSend = null, bool isGetableAck = true) {
        // BattleFinish skips the disconnect and emit-stop checks, so the finish message can still
        // go out after EmitStop.
        if( uri != NetworkDataURI.BattleFinish ) {
            if( CurrentMatchingStatus == MatchingStatus.Disconnected ) {
                return;
            }
            if ( isEmitStop ) {
                return;
            }
        }
        // Alive always uses the matching channel. Every other event uses the battle channel from
        // Prepared upward, and that includes Disconnected and Room because of the numeric order.
        if (uri != NetworkDataURI.Alive && // alive以外で
            CurrentMatchingStatus >= MatchingStatus.Prepared) { // 2016-09-01 マッチングメソッドの終端はPreparedだが、本当にはBattleReady
            // 対戦中のイベントの場合
            EmitMsgPack(uri.ToString(), EmitCategory.battle, info, onFinishedSend, isGetableAck);
        } else {
            // マッチング中のイベントの場合
            EmitMsgPack(uri.ToString(), EmitCategory.matching, info, onFinishedSend, isGetableAck);
        }
    }
    /// <summary>
    /// HeartBeat開始
    /// </summary>
    public void StartHeartBeat(){
        // The heartbeat reports on the battle channel; EndRecovery calls this again after a
        // recovery.
        connectionReporter.SetCategory( EmitCategory.battle );
        connectionReporter.StartReporter();
    }
    // A watched or replayed battle's sides come from its watch data (no Matched message tells them); the class is its "charaId".
    public void SetWatchInfo(Dictionary<string, object> self, Dictionary<string, object> oppo, int firstTurnState) {
        selfInfo = self;
        turnState = firstTurnState;
        // The copy adds classId so that GetOpponentClassId works for watched battles. It throws if
        // oppo has no "charaId" or already has a "classId" key.
        oppoInfo = new Dictionary<string, object>(oppo) { { "classId", oppo["charaId"] } };
    }
    public int GetSelfClassId() {
        DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
        return dataMgr.GetClassId();
    }
    public int GetFieldId() {
        // Like the opponent getters below, this throws KeyNotFoundException if the key was never
        // received. Values stored as strings by StartRecovery are parsed by Convert.ToInt32.
        return Convert.ToInt32(selfInfo["fieldId"]);
    }

    public string GetOpponentName() {
        return oppoInfo["userName"].ToString();
    }
    public int GetOpponentBattlePoint() {
        return Convert.ToInt32(oppoInfo["battlePoint"]);
    }
    public int GetOpponentClassId() {
        return Convert.ToInt32(oppoInfo["classId"]);
    }
    public int GetOpponentSleeveId() {
        return Convert.ToInt32(oppoInfo["sleeveId"]);
    }
    public int GetOpponentEmblemId() {
        return Convert.ToInt32(oppoInfo["emblemId"]);
    }
    public int GetOpponentDegreeId() {
        return Convert.ToInt32(oppoInfo["degreeId"]);
    }
    public int GetOpponentRank() {
        return Convert.ToInt32(oppoInfo["rank"]);
    }
    // 2016-02-22 相手の国コードを返す
    public string GetOpponentCountryCode() {
        return oppoInfo["country_code"].ToString();
    }

    /// <summary>
    /// Returns the raw turn state, where 0 means first and any other value, including -1 before it
    /// is set, means second.
    /// </summary>
    public int isFirstPlayer() {
        string turnStateDisplayStr = turnState == 0 ? "先攻" : "後攻";
        Debug.Log(turnStateDisplayStr);
        return turnState;
    }
    public bool GetTurnState() {
        return turnState == 0 ? true : false;
    }

    public List<CardDataModel> GetSelfDeck() {
        // Built once from the current deck data and cached; later deck changes do not rebuild it.
        if (selfDeck == null) {
            DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
            selfDeck = IdListConvertToModelList(dataMgr.GetCurrentDeckData().ToList());
        }
        return selfDeck;
    }
    public List<CardDataModel> GetOpponentDeck() {
        // The opponent's real deck is not known here, so a placeholder of identical card ids
        // stands in, for example 30 entries indexed 1 to 30 in a two-pick battle.
        if (oppoDeck == null) {
            // 2013/06/24	シミュレーションデータ入れておく
            int capacity;
            DataMgr.BattleType pickType = GameMgr.GetIns().GetDataMgrIns().m_BattleType;
            switch(pickType){
                case DataMgr.BattleType.TWO_PICK:
                    capacity = DUMMY_DECK_CAPACITY_TWOPICK;
                break;
                default:
                    capacity = DUMMY_DECK_CAPACITY;
                break;
            }
            oppoDeck = IdListConvertToModelList( Enumerable.Repeat(DUMMY_CARD_ID, capacity ).ToList() ); // ダミーの対戦相手のデッキ
        }
        return oppoDeck;
    }

    public NetworkBattleReceiver.NetworkBattleDataType GetActionType() {
        return receiveData.actionType;
    }

    /// <summary>
    /// マッチング情報からランダムシードを取得
    /// </summary>
    public int GetRandomSeed(){
        // Returns 0 when no seed was received, so callers cannot tell a missing seed from a seed
        // of 0.
        if(selfInfo == null || !selfInfo.ContainsKey("seed"))
        {
            return 0;
        }

        int seed = Convert.ToInt32(selfInfo["seed"]);
        return seed;
    }

    /// <summary>
    /// カードIDリストを通信相手とのシミュレーションを踏まえて、対戦情報として使いやすい形に 
    /// </summary>
    /// <returns>The list convert to model list.</returns>
    /// <param name="idList">Identifier list.</param>
    List<CardDataModel> IdListConvertToModelList(List<int> idList) {
        List<CardDataModel> dataModelList = new List<CardDataModel>(idList.Count);

        // Index is position + 1, so [a, b] becomes models with Index 1 and 2 and CardId a and b.
        for (int index = 0; index < idList.Count; index++) {
            CardDataModel dataModel = new CardDataModel();
            dataModel.Index = index + 1;
            dataModel.CardId = idList[index];

            dataModelList.Add(dataModel);
        }

        return dataModelList;
    }
    // 2016-08-08 勝敗履歴データ送信
    public void SetResult_decision(int result) {
        result_decision = result;
    }

    public void SetFinishStatus(TaskManager.BattleFinishStatus status){
        winStatus = status;
        // Later steps read isBattleWin and isBattleFinishClassDead together with winStatus, so all
        // three are updated here at once.
        isBattleWin = TaskManager.IsWinBattleFinishStatus( status );

        // Reset first, so only the four retire and disconnect results leave it true.
        isBattleFinishClassDead = false;
        switch(winStatus){
        case TaskManager.BattleFinishStatus.Retire_Win:
        case TaskManager.BattleFinishStatus.Retire_Lose:
        case TaskManager.BattleFinishStatus.Disconnecte_Win:
        case TaskManager.BattleFinishStatus.Disconnecte_Lose:
            isBattleFinishClassDead = true;
            break;
        }
    }
    public TaskManager.BattleFinishStatus GetWinStatus(){
        return winStatus;
    }

    // 2016-08-18 勝敗履歴受信（対戦結果画面での送信）
    public void FinsishBattleTask(){
        // Skipped after StopNetworkBattle(false) or a failed recovery.
        if( _notSendFinishTask ) {
            return;
        }

        // Starts the finish-wait display before the request is sent; the display coroutine ignores
        // a second start, so calling this again does not restart it.
        battleAgentCoroutine.Start_FinishToDispOpponentDisConnect();
        // 終了タスク信号送信
        returnMatching.FinishTask(gameObject, GetSelfClassId(), (int)winStatus, networkBattleMgr.TurnCount);
    }

    // 2016-08-02
    void ReturnPost(){
        Debug.Log("### result_decision "+result_decision);
        switch( result_decision ) {
        case 0: // 勝ち
            // A disconnect win rejected by decision 0 is undone: the finish status is cleared, the
            // finish-wait display stops, and the opponent-disconnect checker runs again, so the
            // battle goes on without teardown.
            if( winStatus == TaskManager.BattleFinishStatus.Disconnecte_Win ){
                
                winStatus = TaskManager.BattleFinishStatus.NotFinish;
                networkBattleMgr.InitBattleFinishStatus();
                battleAgentCoroutine.Stop_FinishToDispOpponentDisConnect();
                networkBattleMgr.opponentDisconnectToWinChecker.StartChecker();
                return;
            }
            break;
        case 2:
            // クラスがデッド以外の時はいきなり終了を出さないようにする
            Invoke("FinsishBattleTask", 10.0f);
            return;
        }

        // Teardown order: stop the heartbeat and the manager's checkers and effects, close this
        // object's dialogs, stop both directions of traffic, stop the helper coroutines, close the
        // socket manager, then clear every remaining dialog.
        connectionReporter.StopReporter();

        networkBattleMgr.BattleFinishToStopIntervalChecker();
        networkBattleMgr.BattleFinishToEffectClear();

        CloseBattleFinishWaitDialog();
        closeDisConnectWindow();
        CloseTurnEndOppoWaitDialog();

        networkBattleMgr.ReceiveStop();
        EmitStop();

        battleAgentCoroutine.StopAllCoroutine();
        ManagerClose();
        UIManager.GetInstance().dialogAllClear();

        switch( result_decision ) {
        // 本来エラー判定だが、勝ち負け不利（対戦相手の端末がフラグを戻した、自身のクラスが先N攻で０隻になった）なので、確認ダイアログ表示まで進める
        case 0: // 勝ち
        case 2: // データ作成失敗
        case 3: // データ取得失敗
            CreateGoTitleDialog();
            break;
        default:
            // Any other decision plays the normal finish effect, where the first argument is true
            // for a loss.
            networkBattleMgr.FinishBattleEffect( !isBattleWin, isBattleFinishClassDead );
            break;
        }
    }

    /// <summary>
    /// A dialog that offers only the back-to-title button, at depth 5000, with fading by tapping
    /// turned off.
    /// </summary>
    public void CreateGoTitleDialog(){
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(true);
        dialog.SetSize( DialogBase.Size.M );
        dialog.SetTitleLabel( Wizard.Data.SystemText.Get( "System_0003" ) );
        dialog.SetText( Wizard.Data.SystemText.Get( "System_0005" ) , false );
        dialog.AddButton( DialogBase.ButtonType.BackToTitle, true, null );
        dialog.SetPanelDepth( 5000 );
        dialog.SetFadeButtonEnabled( false );
    }

    public void CloseBattleFinishWaitDialog(){
        if(BattleFinishWaitDialog != null){
            BattleFinishWaitDialog.CloseWithoutSelect();
        }
    }

    public void EmitStop(){
        isEmitStop = true;
    }

    private void closeDisConnectWindow(){
        UIManager.GetInstance().closeInSceneNotNetwork();
        // Cleared first, so a later ping acknowledgement does not close the window again.
        dispNotNetwork = false;
        if(disConnectDialog != null){
            // Other dialogs are shown again before the disconnect dialog closes, undoing the
            // hiding that CreateTurnEndOppoWaitDialog does.
            UIManager.GetInstance().ActiveChangeDialogAll(true);
            disConnectDialog.CloseWithoutSelect();
        }
    }

    protected override void ShowMaintenanceError(){
        // The error is shown only from Prepared up while not Disconnected; CallMaintenanceError
        // calls the base method directly to bypass this check.
        if( CurrentMatchingStatus >= MatchingStatus.Prepared && CurrentMatchingStatus != MatchingStatus.Disconnected ){
            base.ShowMaintenanceError();
        }
    }

    public void SetBattleFinishWaitDialogText(string text){
        // CreateBattleFinishWaitDialog must run first, or this dialog is null.
        BattleFinishWaitDialog.SetText( text, false );
    }

    /// <summary>
    /// A dialog with no buttons at depth 5000 that the finish-wait coroutine updates each second
    /// until it closes the dialog.
    /// </summary>
    public void CreateBattleFinishWaitDialog(){
        UIManager.GetInstance().createInSceneNotNetwork();
        BattleFinishWaitDialog = UIManager.GetInstance().CreateDialogClose(false);
        BattleFinishWaitDialog.SetTitleLabel( Wizard.Data.SystemText.Get( "Battle_0423" ) );
        BattleFinishWaitDialog.SetButtonLayout( DialogBase.ButtonLayout.NONE );
        BattleFinishWaitDialog.SetFadeButtonEnabled( false );
        BattleFinishWaitDialog.SetPanelDepth( 5000 );
    }

    // 2016-10-17 コルーチン系を作成
    public void Start_WaitFinishOpponentDisConnectEffect(){
        battleAgentCoroutine.Start_FinishToDispOpponentDisConnect();
    }

    public void Stop_TurnEndOpponentTimer(){
        battleAgentCoroutine.Stop_AllowTurnEndToVictory();
        CloseTurnEndOppoWaitDialog();
    }
    public void Start_AllowTurnEndOppoToFinish(){
        battleAgentCoroutine.Start_AllowTurnEndToVictory();
    }

    public void CreateTurnEndOppoWaitDialog(){
        // Other dialogs are hidden while waiting. The dialog is created only once and reused on
        // later calls, at depth 1000, below the finish dialogs.
        UIManager.GetInstance().ActiveChangeDialogAll(false);
        UIManager.GetInstance().createInSceneNotNetwork();
        if(TurnEndOppoWaitDialog == null){
            TurnEndOppoWaitDialog = UIManager.GetInstance().CreateDialogClose(false);
            TurnEndOppoWaitDialog.SetTitleLabel( Wizard.Data.SystemText.Get( "Battle_0427" ) );
            TurnEndOppoWaitDialog.SetText( Wizard.Data.SystemText.Get( "Battle_0428" ), false );
            TurnEndOppoWaitDialog.SetButtonLayout( DialogBase.ButtonLayout.NONE );
            TurnEndOppoWaitDialog.SetFadeButtonEnabled( false );
            TurnEndOppoWaitDialog.SetPanelDepth( 1000 );
        }
    }
    /// <summary>
    /// Also closes the not-network scene overlay that CreateTurnEndOppoWaitDialog opened.
    /// </summary>
    private void CloseTurnEndOppoWaitDialog(){
        if(TurnEndOppoWaitDialog != null){
            UIManager.GetInstance().closeInSceneNotNetwork();
            TurnEndOppoWaitDialog.CloseWithoutSelect();
        }
    }

    public override void StartRecovery(string battleId, int maxSequenceNumber, int currentSequenceNumber, int turnState_, JsonData opponentInfoJsonData) {
        base.StartRecovery(battleId, maxSequenceNumber, currentSequenceNumber, turnState_, opponentInfoJsonData);

        // 送信用メンバに設定
        turnState = turnState_;

        // Keys are merged as strings into the existing info, replacing matching ones, so the
        // getters that use Convert.ToInt32 must parse these strings.
        foreach( string key in opponentInfoJsonData.Keys ) {
            string val = opponentInfoJsonData[key].ToString();
            if( oppoInfo.ContainsKey( key ) ) {
                oppoInfo[key] = val;
            }
            else {
                oppoInfo.Add( key, val );
            }
        }
        // Incoming play data is held back until EndRecovery clears the flag.
        SetReceiveStop( true );
    }

    public override void EndRecovery() {
        base.EndRecovery();

        // After a failed recovery the finish task is never sent.
        if( RecoveryManagerBase.failedRecoveryFlag ) {
            _notSendFinishTask = true;
        }

        SetReceiveStop(false);

        // HeartBeat開始
        StartHeartBeat();
    }

    public override void GetRecoveryInfo(out string battleId, out int maxSequenceNumber, out int currentSequenceNumber, out int turnState_) {
        base.GetRecoveryInfo(out battleId, out maxSequenceNumber, out currentSequenceNumber, out turnState_);

        // 送信用メンバ
        turnState_ = turnState;
    }
    public JsonData CreateOpponentInfoRecordJson(){
        JsonData json = new JsonData();

        // Every value is stored as a string, the same form StartRecovery reads back.
        List<string> keyList = new List<string>( oppoInfo.Keys );
        foreach( string key in keyList ) {
            json[key] = oppoInfo[key].ToString();
        }
        
        return json;
    }

    public void StartRecoveryRecording() {
        networkBattleMgr.StartRecoveryRecording();
    }

    // Stops sending and receiving; without isSendFinishTask the finish task is not sent either.
    public void StopNetworkBattle(bool isSendFinishTask) {
        // Setting the field directly means SetReceiveStop(false) could later resume receiving.
        EmitStop();
        receiveStop = true;
        _notSendFinishTask = !isSendFinishTask;
    }

    public void CallMaintenanceError() {
        base.ShowMaintenanceError();
    }

    public void SetReceiveStop( bool flag ) {
        receiveStop = flag;
    }

    /// <summary>
    /// Values follow declaration order from 0, so inserting a member changes the numbers of those
    /// after it; the same holds for the enums below.
    /// </summary>
    public enum OrderListParameter {
        add = 0,
        move,
        change,
        enhance,
        counteract,
        trigger,
        lot,
        condition,
        playerParam,
        halfCost,
        exTurn,
    }
    public enum ClassCaharaParameter {
        addLife = 0,
    }
    public enum LotMoveParamater {
        lotMove                         = 0,
        lotMoveList,
        library,
        from,
        to,
        rand,
    }
    public enum EchoParamater {
        cardIdList,
        from,
        to,
        rand,
        randomList,             // サーバからの受取用
        condition,
    }

    public enum CostCounteractListParameter {
        idx                             = 0,
        element,
        isSelf,
    }
    // 複数ユーザー用
    public enum CommonParameter {
        orderList                       = 0 ,
        battleCode,                         // battle_codeK
        lotLibrary,                         // INFOメッセージ用
        uList,                              // ユーザーリスト
    }

    // change用
    public enum ChangeListParameter {
        idx                             = 0,
        after,              // afterカードId
        card_id,            // 元カードId
        cost,
        char_type,
        isSelf,
        tribe,
        clan,
    }

    // draw用
    public enum DrawParameter {
        addDraw                         = 0,
        setDraw,
    }

    // field all effect用
    public enum FieldAllEffectCardParamater {
        idx                             = 0,
        type,
        add,
        option,
        isSelf,
    }

    // cost増減用
    public enum CostChangeListParameter {
        idx                             = 0,
        addCost,            // 増減分コスト
        setCost,            // 設定値
        isSelf,
    }

    // move用
    public enum MoveListParam {
        idx                             = 0,
        card_id,
        from,
        to,
        isSelf,
        rand,
        condition,
        skillIdx,
        cost,
        cardId,
        vid,
    }
}
