/*
 * Times two battle waits with Unity coroutines that run on the battle agent, checking once a
 * second. One tracks the wait after the opponent disconnects: it shows a countdown dialog, sends
 * the finish task once and finally offers a return to title. The other declares the
 * opponent-disconnect victory if the wait for the opponent's turn-end permission lasts too long.
 * The agent starts and stops each through this class's methods, and StopAllCoroutine stops both at
 * teardown.
 */
using UnityEngine;
using System.Collections;
using Wizard;

/// <summary>
/// 2016-10-17 対戦相手と通信可能時の処理一式
/// </summary>
public class RealTimeNetworkBattleAgentCoroutine {

    // ここからネットワーク系のコルーチンを記述
    public class NetworkCoroutine{
        protected RealTimeNetworkBattleAgent battleAgent;
        protected long startTick;    // 時刻測定用
        protected RealTimeNetworkBattleAgentCoroutine battleAgentCoroutine;
        protected NetworkBattleMgr battleMgr;
        /// <summary>
        /// Holds the running enumerator. It is null when idle and is used both to stop the
        /// coroutine and as the is-started test.
        /// </summary>
        private IEnumerator coroutine;

        private WaitForSeconds secondWait;

        public NetworkCoroutine () {
        }
        // コンストラクタWaitForSecond用
        public void FirstSetting (RealTimeNetworkBattleAgent battle, RealTimeNetworkBattleAgentCoroutine battleCoroutine , NetworkBattleMgr mgr, float second ){
            battleAgent = battle;
            battleAgentCoroutine = battleCoroutine;
            battleMgr = mgr;
            
            secondWait = new WaitForSeconds( second );
        }
        public virtual void StartCoroutine() {
            // A start while already running changes nothing and keeps the first start time.
            if (coroutine == null 
                && battleAgent != null) {

                // 時刻測定スタート
                System.DateTime nowTime = System.DateTime.Now;
                // Subclasses measure elapsed seconds from this tick.
                startTick = nowTime.Ticks;

                // コルーチン開始
                coroutine = LoopCoroutine();
                battleAgent.StartCoroutine( coroutine );
            }
        }
        public void StopCoroutine() {
            if (coroutine != null
               && battleAgent != null) {
                battleAgent.StopCoroutine( coroutine );
                coroutine = null;           // コルーチンリセット
            }
        }
        public bool isStart(){
            // When ActionCoroutine ends the loop by returning false, coroutine is not cleared, so
            // this stays true and StartCoroutine does nothing until StopCoroutine is called.
            if(coroutine == null){
                return false;
            }
            return true;
        }

        protected virtual bool ActionCoroutine(){
            return false;
        }

        IEnumerator LoopCoroutine() {
            while( true ) {
                // The first check runs at once, then once after each wait; returning false ends
                // the loop.
                if( !ActionCoroutine() ) {
                    break;
                }
                yield return secondWait;
            }
        }

    }


    // 対戦相手キャンセル後のフィニッシュ通信までの時間を計り表示
    public class FinishToDispOpponentDisConnect : NetworkCoroutine{
        const int disp_Wait = 0;
        const int window_Update = 1;
        private bool finishOpponentDisconnectFlag;
        private int dispScene;
        bool isFinishTaskSend;

        public FinishToDispOpponentDisConnect () {
        }

        public override void StartCoroutine () {
            // This flag is never reset in this class, so each instance runs only once even after
            // StopCoroutine.
            if( finishOpponentDisconnectFlag ) {
                return;
            }
            finishOpponentDisconnectFlag = true;
            base.StartCoroutine();
        }

        protected override bool ActionCoroutine () {
            switch(dispScene){
            case disp_Wait:
                // The clock keeps restarting while effects play, so the dialog appears only after
                // 8 quiet seconds.
                if(!battleMgr.VfxMgr.IsEnd){
                    System.DateTime nowTime = System.DateTime.Now;
                    startTick = nowTime.Ticks;
                }
                if(NetworkUtility.GetTimeSpanSecond(startTick) >= 8){
                    battleAgent.CreateBattleFinishWaitDialog();
                    dispScene++;
                }
                break;
            case window_Update:
                Wizard.SystemText systemText = Wizard.Data.SystemText;
                // startTick is not reset when the dialog appears, so the count includes those 8
                // seconds. For example, after 30 s the dialog shows 60; from 90 s to 119 s it
                // shows the final text; at 120 s the time is -30, and the dialog closes and the
                // title dialog opens.
                int time = 90 - NetworkUtility.GetTimeSpanSecond(startTick);
                if( time > 0 ) {
                    // The countdown text depends on whether this client is itself the one
                    // disconnected.
                    if( battleMgr.disconnectToLoseChecker.IsDisconnect() ) {
                        battleAgent.SetBattleFinishWaitDialogText( systemText.Get( "Battle_0450", "" + time ) );
                    } else {
                        battleAgent.SetBattleFinishWaitDialogText( systemText.Get( "Battle_0425", "" + time ) );
                    }
                } else if( time > -30 ) {
                    battleAgent.SetBattleFinishWaitDialogText( systemText.Get( "Battle_0426" ) );
                } else {
                    battleAgent.CloseBattleFinishWaitDialog();
                    battleAgent.CreateGoTitleDialog();
                    return false;
                }
                // 2017-01-18 制限時間を減らす
                if(!isFinishTaskSend && NetworkUtility.GetTimeSpanSecond( startTick ) >= RealTimeNetworkBattleAgentCoroutine.FINISH_OPPONENT_DISCONNECT_END_TIME ) {
                    battleAgent.FinsishBattleTask();
                    isFinishTaskSend = true;
                }
                break;
            }
            return true;
        }
    }

    /// <summary>
    /// 最後の自分語訳が終わった時に相手が回線キャンセルすると勝ち確定させる
    /// </summary>
    public class AllowTurnEndToVictory :  NetworkCoroutine{

        public AllowTurnEndToVictory () {
        }

        protected override bool ActionCoroutine () {
            // Checked every second from the start; after 90 s the opponent-disconnect victory is
            // declared and the loop ends.
            if(NetworkUtility.GetTimeSpanSecond( startTick ) >= ALLOW_TURNEND_VISTORY_INTERVAL){
                battleMgr.OppoDisconnectVictory();
                return false;
            }
            return true;
        }
    }


    public const float FINISH_OPPONENT_DISCONNECT_END_TIME = 95;       // 2017-01-24 8秒伸ばす     2017-01-18 キャンセル時に更新を止める（１０秒程度の誤差）SE,キャラボイスに対応できるように8秒後にダイアログ表記を出す。
    private const float FINISH_OPPONENT_DISCONNECT_INTERVAL = 8;       // 2017-01-24 3秒伸ばす     2017-01-18 止めていた更新をこの秒数間だけ休止させる。

    private const float ALLOW_TURNEND_VISTORY_INTERVAL = 90;     // 2017-02-04 勝ち確定後さらに20秒伸ばす（演出が終わらないので）

    private NetworkBattleMgr battleMgr;

    // 対戦相手キャンセル演出を監視する処理のインスタンスを格納
    private FinishToDispOpponentDisConnect finishToDispOpponentDisConnect;
    // 最後の自分語訳が終わった時に相手からのターンエンド許可をもらわずにずっと処理が止まっていたら、相手キャンセルみなし勝ち判定をする。
    private AllowTurnEndToVictory allowTurnEndToVictory;

    public RealTimeNetworkBattleAgentCoroutine( RealTimeNetworkBattleAgent main, NetworkBattleMgr mgr) {
        battleMgr = mgr;

        // 対戦相手キャンセル演出を監視する処理を初期化
        finishToDispOpponentDisConnect = new FinishToDispOpponentDisConnect();
        // Both waits check once a second, and both use the agent to run their coroutines.
        finishToDispOpponentDisConnect.FirstSetting( main, this, mgr, 1f );

        //2016-12-23
        allowTurnEndToVictory = new AllowTurnEndToVictory();
        allowTurnEndToVictory.FirstSetting( main, this, mgr, 1f );
    }

    public void StopAllCoroutine(){
        finishToDispOpponentDisConnect.StopCoroutine();
        allowTurnEndToVictory.StopCoroutine();
    }

    public void Start_FinishToDispOpponentDisConnect(){
        finishToDispOpponentDisConnect.StartCoroutine();
    }
    public void Stop_FinishToDispOpponentDisConnect(){
        finishToDispOpponentDisConnect.StopCoroutine();
    }

    public void Start_AllowTurnEndToVictory(){
        allowTurnEndToVictory.StartCoroutine();
    }
    public void Stop_AllowTurnEndToVictory(){
        allowTurnEndToVictory.StopCoroutine();
    }
}
