/*
 * Runs the spectator side of a room match for one watched player; the room holds two of these,
 * OwnCtrl and OppoCtrl, and each reads its own viewer's state from the same server messages. On
 * connect only the owner-side controller polls, emitting InitWatch and then Watch every two
 * seconds, while both controllers handle replies in OnReceived. Once both reach MAX_STATE with
 * battle info, the owner side waits for the battle scene, requests opening hands with ReqWatch,
 * starts the battle and passes later messages to a WatchDataHandler. Two 30-second timers guard
 * battle start and the result wait, ending in a dialog or a scene change.
 */
using Cute;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.ErrorDialog;

namespace Wizard.RoomMatch
{
    public class PlayerControllerForWatching : PlayerController
    {
        /// <summary>
        /// Highest per-player state read from roomInfo. Battle entry needs both controllers at this
        /// state, and on result timeout both at or above it sends the view to MyPage instead of
        /// Room.
        /// </summary>
        public const int MAX_STATE = 4;
        /// <summary>
        /// Seconds between polls in StartWatch; with 2, a Watch message goes out at most once every
        /// two seconds.
        /// </summary>
        protected const int WATCH_INTERVAL = 2;
        /// <summary>
        /// Names are sent with ToString() and parsed back from the uri field in OnReceived, so they
        /// must match the server's strings exactly. users and wSeq are only used as payload keys,
        /// and a uri parsing to them falls through the switch.
        /// </summary>
        private enum SEND_PARAMETER
        {
            InitWatch,
            Watch,
            users,
            wSeq,
        }

        /// <summary>
        /// Seconds allowed for both the pre-battle timeout and the result timeout.
        /// </summary>
        private const int LOADING_TIMER = 30;
        /// <summary>
        /// Only this error number, away from MyPage, gets a dialog whose button returns to MyPage.
        /// </summary>
        private const int ERROR_NO_WINNER_PROCESS_ERROR = 1751;
        private const int ROOM_MENU_INDEX = 2;
        private const int SIMPLE_FIELD_ID = 9;
        /// <summary>
        /// Watch states at or above this let ParseWatchData read uinfoList and fill battle setup.
        /// </summary>
        private const int STATE_READY = 2;
        /// <summary>
        /// Set once ParseWatchData has built both players' battle info; states 3 and 4 only move
        /// toward battle when it is true.
        /// </summary>
        private bool isExistBattle = false;
        /// <summary>
        /// Stays false through the first successful EnterRoomServer, so base.EnterRoomServer runs
        /// only from the second success on.
        /// </summary>
        private bool isEmitEnterRoom = false;
        /// <summary>
        /// Releases StartWatch from waiting after InitWatch; cleared on each connect.
        /// </summary>
        private bool isReceivedInitWatch = false;
        /// <summary>
        /// Releases WaitTillBattleCreate once ParseReqWatchData has stored both opening hands.
        /// </summary>
        private bool isReceivedReqWatch = false;

        private NetworkWatchBattleMgr _networkBattleMgr;
        /// <summary>
        /// Non-null during battle. While set, OnReceived ignores every message and StartWatch sends
        /// wSeq polls instead of Watch.
        /// </summary>
        private WatchDataHandler _watchDataHandler;
        private Coroutine _coroutineBeforeBattle;
        /// <summary>
        /// waitTime from InitWatch, handed to WatchDataHandler; stays 0 if the key is absent.
        /// </summary>
        private float _constWaitTime = 0;
        /// <summary>
        /// Pre-battle and result timeouts share StartTimeOutCorutine; on expiry, whether
        /// _timeOutResultCoroutine is set decides between an error dialog and a scene change.
        /// </summary>
        private Coroutine _timeOutCoroutine;
        private Coroutine _timeOutResultCoroutine;
        /// <summary>
        /// -1 until the first Watch message; the sibling controller reads it through
        /// GetCurrentState.
        /// </summary>
        private int _currentState = -1;

        /// <summary>
        /// Registers a handler that runs on every connect. It resets the flags and tears down any
        /// earlier polling coroutine and watch handler before a new StartWatch begins, so a
        /// reconnect does not leave two loops polling. Only the owner-side controller polls, but
        /// both subscribe OnReceived.
        /// </summary>
        public PlayerControllerForWatching(Player target, RoomConnectController room) : base(target, room)
        {
            // 通信成立後
            m_room.OnConnect += () =>
            {
                // フラグを初期化
                this.isExistBattle = false;
                this.isReceivedInitWatch = false;
                this.isReceivedReqWatch = false;

                if (Target.IsOwner)
                {
                    if(_coroutineBeforeBattle != null)
                    {
                        m_room.NetworkAgent.StopCoroutine(_coroutineBeforeBattle);
                        _coroutineBeforeBattle = null;
                    }
                    if (_watchDataHandler != null)
                    {
                        _watchDataHandler.Stop();
                        // Unsubscribing matters as well as stopping, since the old handler would
                        // otherwise keep getting battle messages.
                        m_room.NetworkAgent.OnReceivedEvent -= this._watchDataHandler.OnBattleReceived;
                        _watchDataHandler = null;
                    }
                    //同期開始
                    _coroutineBeforeBattle = m_room.NetworkAgent.StartCoroutine(StartWatch(WATCH_INTERVAL));
                }
                // Added on every connect; ResetReceiveEvent and battle entry remove it again.
                m_room.NetworkAgent.OnReceivedEvent += OnReceived;
            };
        }

        /// <summary>
        /// 試合後処理
        /// </summary>
        public void ResetWatchHandler()
        {
            // Called after a battle. Clearing the handler lets OnReceived process messages again
            // and makes StartWatch go back to Watch polls with both viewer ids. OnReceived is
            // re-added because battle entry removed it.
            this._watchDataHandler = null;
            this.isExistBattle = false;
            m_room.NetworkAgent.OnReceivedEvent += OnReceived;

            // 結果取得待機中にエラーになった場合のタイムアウト
            if (Target.IsOwner)
            {
                // 30秒以上結果が帰ってこなかったらTimeaOut
                StartResultTimeOut(LOADING_TIMER);
            }
        }

        /// <summary>
        /// Counterpart to ResetWatchHandler: ending the owner's result timeout before expiry keeps
        /// its scene change from firing, and this controller stops handling messages.
        /// </summary>
        public void ResetReceiveEvent()
        {
            if (Target.IsOwner)
            {
                // 結果取得待機のタイムアウト終了
                StopResultTimeOut();
            }
            m_room.NetworkAgent.OnReceivedEvent -= OnReceived;
        }

        public int GetCurrentState()
        {
            return _currentState;
        }

        /// <summary>
        /// Runs only on the owner side. It waits for RoomUI, emits InitWatch once and waits for its
        /// reply, then checks every frame and acts at most once per interval seconds. It ends when
        /// the network agent is gone, and the interval clock restarts at each check even when the
        /// battle branch sends nothing.
        /// </summary>
        private IEnumerator StartWatch(int interval)
        {
            //対表示面で無い時はボタンがないので待ち
            while (RoomUI.GetInstance() == null)
            {
                yield return null;
            }
            //最初はinitWatchをする
            m_room.NetworkAgent.EmitMsgPack(SEND_PARAMETER.InitWatch.ToString(), RealTimeNetworkAgent.EmitCategory.watch, null, null, true);

            while (!isReceivedInitWatch)
            {
                yield return null;
            }
            // Ticks of the absolute time mark the last check; GetTimeSpanSecond measures from it.
            DateTime nowTimer = TimeUtil.GetAbsoluteTime();
            long aliveSendTimer = nowTimer.Ticks;

            // 試合直前状態でonly watchの時
            while (true)
            {
                if (m_room.NetworkAgent == null)
                {
                    // 破棄済み
                    break;
                }
                if (NetworkUtility.GetTimeSpanSecond(aliveSendTimer) >= interval)
                {
                    nowTimer = TimeUtil.GetAbsoluteTime();
                    aliveSendTimer = nowTimer.Ticks;

                    // 送信用Handleを作る。
                    if (_watchDataHandler == null)
                    {
                        // No battle yet, so it asks for room state for both viewer ids, own first.
                        List<int> users = new List<int>();
                        users.Add(m_room.OwnCtrl.Target.ViewerId);
                        users.Add(m_room.OppoCtrl.Target.ViewerId);
                        Dictionary<string, object> emitData = new Dictionary<string, object>()
                    {
                        {SEND_PARAMETER.users.ToString(), users.ToArray()},
                    };
                        m_room.NetworkAgent.EmitMsgPack(SEND_PARAMETER.Watch.ToString(), RealTimeNetworkAgent.EmitCategory.watch, emitData, null, false);
                    }
                    // 送信用Handleを作る。
                    else if (ToolboxGame.RealTimeNetworkBattle.IsPlayReceiveDataOk() && _watchDataHandler.GetCurrentSequenceNumber() == _watchDataHandler.receivedMaxSequenceNum)
                    {
                        // In battle, it asks for the next sequence only when the battle side
                        // reports it can play received data and the handler has reached the
                        // highest sequence number received so far.
                        Dictionary<string, object> emitData = new Dictionary<string, object>()
                        {
                            {SEND_PARAMETER.wSeq.ToString(), _watchDataHandler.GetWatchSequenceNum()},
                        };
                        m_room.NetworkAgent.EmitMsgPack(SEND_PARAMETER.Watch.ToString(), RealTimeNetworkAgent.EmitCategory.watch, emitData, null, false);
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// These three overrides make no server call and only mark the result SUCCESS.
        /// </summary>
        public override void Init()
        {
            m_room.Result = RoomConnectController.eRESULT.SUCCESS;
        }

        public override void EnterRoomBattleServer()
        {
            m_room.Result = RoomConnectController.eRESULT.SUCCESS;
        }

        public override void InitilizeRoomBattleServer(int roomId)
        {
            this.m_room.RoomID = roomId;
            m_room.Result = RoomConnectController.eRESULT.SUCCESS;
        }

        /// <summary>
        /// Opens the watch session through OpenRoomBattleWatchTask, and a failing reason is left in
        /// m_room.Result with nothing else changed. On success both players are filled from
        /// owner_info and visitor_info, and the node server URL is switched before any base call.
        /// </summary>
        public override void EnterRoomServer(int roomId)
        {
            this.m_room.RoomID = roomId;
            OpenRoomBattleWatchTask task = new OpenRoomBattleWatchTask();
            task.SetParameter(roomId);

            ConnectAPI(task, () =>
            {
                // result_reason is cast straight to eRESULT, so server reason codes map onto the
                // enum values one to one.
                m_room.Result = (RoomConnectController.eRESULT)task.result_reason;
                if (m_room.Result != RoomConnectController.eRESULT.SUCCESS)
                {
                    return;
                }
                SetupUserInfo(task.owner_info, m_room.OwnCtrl.Target);
                SetupUserInfo(task.visitor_info, m_room.OppoCtrl.Target);
                // サーバーのIPアドレスを変更
                CustomPreference.SetNodeServerURL(task.node_server_url);

                if (this.isEmitEnterRoom)
                {
                    base.EnterRoomServer(roomId);
                }
                // 2回ストリームを取った時のための記録
                this.isEmitEnterRoom = true;
            });

        }

        /// <summary>
        /// ViewerId is zeroed first, so null data leaves the player with id 0 and its other fields
        /// unchanged; ReceivedWatch uses this to clear a departed guest.
        /// </summary>
        private void SetupUserInfo(OpenRoomBattleWatchTask.UserInfo receiveData, Player player)
        {
            player.ViewerId = 0;

            if (receiveData == null)
            {
                return;
            }

            player.ViewerId = receiveData.viewerId;
            player.IsFriend = false;
            player.Name = receiveData.userName;
            player.Emblem = receiveData.emblemId;
            player.Degree = receiveData.degreeId;
            player.Country = receiveData.countryCode;
            player.BattlePoint = receiveData.battlePoint;
            player.Rank = receiveData.rank;
        }

        // APIコールの決定
        private void ConnectAPI(BaseTask task, Action callback)
        {
            // The result code is ignored, and callers read the task's own result fields instead.
            // Error popups are skipped so ServerError decides what to show.
            Action<NetworkTask.ResultCode> ConnectCallback = delegate (NetworkTask.ResultCode code)
            {
                callback.Call();
            };
            task.SkipAllCuteResultCodeCheckErrorPopup();
            BattleCoroutine.GetInstance().StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, ConnectCallback, null, ServerError, true));
        }

        // エラーコード100のエラーダイアログを出し
        // マイルームへ遷移する
        private void ServerError(int in_ErrorNo)
        {
            // 閉じた時点でScene移動に伴う、OBJ削除なので関係なし
            m_room.Result = RoomConnectController.eRESULT.ERROR;

            // ERROR is already set above for any number. Only this number off MyPage gets a button
            // leading to MyPage, everything else gets a plain dialog, and loading is closed after
            // either.
            if (in_ErrorNo == ERROR_NO_WINNER_PROCESS_ERROR && UIManager.GetInstance().GetCurrentScene() != UIManager.ViewScene.MyPage)
            {
                // マイルーム画面へ遷移
                var dialog = ErrorDialog.Dialog.Create(in_ErrorNo);
                dialog.SetButtonText(Data.SystemText.Get("System_0010"), null, null);
                dialog.onPushButton1 = delegate
                {
                    UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, null);
                };
            }
            else
            {
                // エラーダイアログを表示
                ErrorDialog.Dialog.Create(in_ErrorNo);
            }

            UIManager.GetInstance().closeInSceneCenterLoading(true);
        }

        /// <summary>
        /// Ignored entirely while a watch handler exists. A missing uri key or a uri not named in
        /// SEND_PARAMETER throws.
        /// </summary>
        private void OnReceived(Dictionary<string, object> received)
        {
            if (_watchDataHandler != null)
            {
                return;
            }

            var enm = (SEND_PARAMETER)Enum.Parse(typeof(SEND_PARAMETER), received["uri"].ToString());
            switch (enm)
            {
                case SEND_PARAMETER.InitWatch:
                    ReceivedInitWatch(received);
                    // Set after parsing, so StartWatch only continues once wait time and battle
                    // count are stored.
                    this.isReceivedInitWatch = true;
                    break;
                case SEND_PARAMETER.Watch:
                    ReceivedWatch(received);
                    break;
            }
        }

        /// <summary>
        /// Every key is optional. battleNum sets both the total and the watched total, while
        /// ParseWatchData later updates only the total. RoomUI is expected to exist, which
        /// StartWatch waits for before emitting InitWatch.
        /// </summary>
        private void ReceivedInitWatch(Dictionary<string, object> received)
        {
            object waitTime;
            if (received.TryGetValue("waitTime", out waitTime))
            {
                _constWaitTime = Convert.ToInt32(waitTime);
            }

            object battle;
            if (received.TryGetValue("battleNum", out battle))
            {
                m_room.TotalBattleNum = Convert.ToInt32(battle);
                m_room.TotalWatchBattleNum = m_room.TotalBattleNum;
            }

            object ownerWin;
            if (received.TryGetValue("ownerWin", out ownerWin))
            {
                RoomUI.GetInstance().m_playerInfo.UpdateWinNum(Convert.ToInt32(ownerWin));
            }

            object guestWin;
            if (received.TryGetValue("guestWin", out guestWin))
            {
                RoomUI.GetInstance().m_enemyInfo.UpdateWinNum(Convert.ToInt32(guestWin));
            }
        }

        /// <summary>
        /// Applies this viewer's state. A -1 comes either from the server or from ParseWatchData's
        /// default, which covers a guest release and a message lacking this viewer, and it makes a
        /// valid player leave. User info, when present, is applied after the switch.
        /// </summary>
        private void ReceivedWatch(Dictionary<string, object> received)
        {
            int state;
            OpenRoomBattleWatchTask.UserInfo info;
            // データを抜きとる
            ParseWatchData(received, out state, out info);
            _currentState = state;

            switch (state)
            {
                case -1:
                    if (Target.IsValid)
                    {
                        Target.ExitRoom();
                        if (Target.IsOwner)
                        {
                            RoomUI.GetInstance().m_playerInfo.UpdateWinNum(0);
                        }
                        else
                        {
                            SetupUserInfo(null, Target);
                            RoomUI.GetInstance().m_enemyInfo.UpdateWinNum(0);
                        }
                    }
                    break;
                case 0:
                    Target.CancelReady();
                    break;
                case 1:
                    Target.Ready();
                    break;
                case 2:
                    Target.Ready();
                    break;
                // States 3 and 4 act alike here, and only 4 on both sides with battle info present
                // moves to battle. Example: own at 4 and opponent still at 3 gives ReadyRoom and
                // the owner's timeout but no battle yet.
                case 3:
                case MAX_STATE:
                    Target.Ready();
                    if (isExistBattle)
                    {

                        Target.ReadyRoom();
                        // 準備中状態で待っているのでTimeOutが無い場合、それを動かす。
                        if (Target.IsOwner && this._timeOutCoroutine == null)
                        {
                            // 30秒以上開始しない時Timeout
                            StartTimeOut(LOADING_TIMER);
                        }
                        // 戦闘に入場できる準備が入っている状態であり、かつ両者が最終状態の場合、戦闘画面へ移る
                        PlayerControllerForWatching own = (PlayerControllerForWatching)(PlayerController)m_room.OwnCtrl;
                        PlayerControllerForWatching oppo = (PlayerControllerForWatching)(PlayerController)m_room.OppoCtrl;
                        if (own.GetCurrentState() == MAX_STATE && oppo.GetCurrentState() == MAX_STATE)
                        {
                            // Unsubscribed so later messages no longer change state; only the
                            // owner side waits for the battle scene.
                            m_room.NetworkAgent.OnReceivedEvent -= OnReceived;
                            if (Target.IsOwner)
                            {
                                m_room.NetworkAgent.StartCoroutine(WaitTillBattleCreate());
                            }
                        }
                    }
                    break;
            }

            if (info != null)
            {
                // マッチング時
                SetupUserInfo(info, Target);
                Target.EnterRoom();
            }
        }

        /// <summary>
        /// Stopping first keeps at most one pre-battle timeout running; StartResultTimeOut does the
        /// same for its own field.
        /// </summary>
        private void StartTimeOut(int timer)
        {
            StopTimeOut();
            _timeOutCoroutine = m_room.NetworkAgent.StartCoroutine(StartTimeOutCorutine(timer));
        }

        private void StopTimeOut()
        {
            if (this._timeOutCoroutine != null)
            {
                m_room.NetworkAgent.StopCoroutine(_timeOutCoroutine);
                _timeOutCoroutine = null;
            }
        }

        private void StartResultTimeOut(int timer)
        {
            StopResultTimeOut();
            _timeOutResultCoroutine = m_room.NetworkAgent.StartCoroutine(StartTimeOutCorutine(timer));
        }

        private void StopResultTimeOut()
        {
            if (this._timeOutResultCoroutine != null)
            {
                m_room.NetworkAgent.StopCoroutine(_timeOutResultCoroutine);
                _timeOutResultCoroutine = null;
            }
        }

        /// <summary>
        /// Waits until timer seconds have passed since it started (30 for both callers), then drops
        /// the network agent. The pre-battle case shows ShowErrorDialog. The result case goes to
        /// MyPage if both players were at MAX_STATE or above, else back to Room, ending the battle
        /// first if a battle controller exists.
        /// </summary>
        private IEnumerator StartTimeOutCorutine(int timer)
        {
            DateTime nowTimer = TimeUtil.GetAbsoluteTime();
            long oldTimer = nowTimer.Ticks;

            // 指定秒数の間連絡が無ければtimeOut
            while (timer - NetworkUtility.GetTimeSpanSecond(oldTimer) > 0)
            {
                yield return null;
            }

            // TimeOutコルーチン終了
            StopTimeOut();

            // StopTimeOut goes through the agent, so it must run before this.
            ToolboxGame.DestroyNetworkAgent();

            // エラー処理
            if (_timeOutResultCoroutine == null)
            {
                ShowErrorDialog();
            }
            else
            {
                Action changeScene = () =>
                {
                    var param = new UIManager.ChangeViewSceneParam();
                    param.OnChange = () =>
                    {
                        // ローディングを消す
                        UIManager.GetInstance().closeInSceneLoadingBattle();
                    };

                    PlayerControllerForWatching own = (PlayerControllerForWatching)(PlayerController)m_room.OwnCtrl;
                    PlayerControllerForWatching oppo = (PlayerControllerForWatching)(PlayerController)m_room.OppoCtrl;
                    // time outした段階で両者とも結果受信待ちならばマイルームへ戻る
                    if (own.GetCurrentState() >= MAX_STATE && oppo.GetCurrentState() >= MAX_STATE)
                    {
                        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, param);
                    }
                    else
                    {
                        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room, param);
                    }
                };
                if (GameMgr.GetIns().GetBattleCtrlIns() != null)
                {
                    UIManager.GetInstance().StartCoroutine(BattleEndCoroutin(changeScene));
                }
                else
                {
                    UIManager.GetInstance().closeInSceneLoadingBattle();
                    changeScene();
                }
            }
        }

        /// <summary>
        /// Offers two ways out: the first button re-enters the Room scene, while every other
        /// delegate slot runs ReturnScene to the MyPage room menu. Either path ends the battle
        /// first when a battle controller exists.
        /// </summary>
        private void ShowErrorDialog()
        {
            var dialog = UIManager.GetInstance().CreateDialogClose(false);
            dialog.SetSize(DialogBase.Size.M);
            dialog.SetTitleLabel(Data.SystemText.Get("ErrorHeader_0006"));
            dialog.SetText(Data.SystemText.Get("Error_0006"), false);
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            dialog.SetButtonText(Data.SystemText.Get("Battle_0434"), Data.SystemText.Get("Battle_0202"));
            dialog.SetFadeButtonEnabled(false);
            dialog.SetPanelDepth(5400);
            dialog.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
            var d = new EventDelegate(() =>
            {
                Action changeScene = () =>
                {
                    var param = new UIManager.ChangeViewSceneParam();
                    param.OnChange = () =>
                    {
                        // ローディングを消す
                        UIManager.GetInstance().closeInSceneLoadingBattle();
                    };
                    // 部屋へ入る
                    UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Room, param);
                };
                if (GameMgr.GetIns().GetBattleCtrlIns() != null)
                {
                    UIManager.GetInstance().StartCoroutine(BattleEndCoroutin(changeScene));
                }
                else
                {
                    UIManager.GetInstance().closeInSceneLoadingBattle();
                    changeScene();
                }
            });
            var del = new EventDelegate(ReturnScene);
            dialog.SetButtonDelegate(d, del, del, del);
        }

        /// <summary>
        /// Hides all views, then goes to the MyPage room menu, ending a running battle first. With
        /// no battle the matching loading is closed here, and ChangeScene closes both loadings
        /// again.
        /// </summary>
        private void ReturnScene()
        {
            UIManager.GetInstance().OffViewAll();

            if (GameMgr.GetIns().GetBattleCtrlIns() != null)
            {
                UIManager.GetInstance().StartCoroutine(BattleEndCoroutin(ChangeScene));
            }
            else
            {
                UIManager.GetInstance().closeInSceneLoadingMatching();
                ChangeScene();
            }
        }

        /// <summary>
        /// Menu index 2 is set both in the parameter and again after the view change finishes.
        /// </summary>
        private void ChangeScene()
        {
            var param = new UIManager.ChangeViewSceneParam();
            param.MyPageMenuIndex = ROOM_MENU_INDEX;
            param.OnFinishChangeView = () =>
            {
                UIManager.GetInstance().closeInSceneLoadingMatching();
                UIManager.GetInstance().closeInSceneLoadingBattle();
                MyPageUINew.GetInstance().ChangeMenu(ROOM_MENU_INDEX, false);
            };
            // マッチング画面へ入る
            UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, param);
        }

        /// <summary>
        /// 終了処理が終わる直前に呼び出されるコールバック（View遷移のために使う）
        /// </summary>
        private IEnumerator BattleEndCoroutin(Action callback)
        {
            // Yields one frame before reading the load object; the callback runs only after
            // BattleEnd completes.
            yield return null;
            // SBattleLoadはバトル終了時に破棄されているため、
            // 事前にSBattleLoadは取得しておく
            var battleLoad = BattleMgrBase.GetIns().m_SBattleLoad;

            // ロードが完了するまで待つ
            while (!battleLoad.isLoadEnd)
            {
                yield return null;
            }

            var battleCtrl = GameMgr.GetIns().GetBattleCtrlIns();
            yield return battleCtrl.BattleEnd(null);

            callback();
        }
        /// <summary>
        /// Runs on the owner side once both players reach MAX_STATE. It waits for the battle
        /// manager and its load, requests opening hands and waits for them, then stops the
        /// pre-battle timeout, stores the first cards, starts the battle, and creates the watch
        /// handler when the opening begins.
        /// </summary>
        private IEnumerator WaitTillBattleCreate()
        {
            // 戦闘が開始してからオールマリガンをするため、ここで待つ
            while (BattleMgrBase.GetIns() == null || BattleMgrBase.GetIns().m_SBattleLoad == null || !BattleMgrBase.GetIns().m_SBattleLoad.isLoadEnd)
            {
                yield return null;
            }

            // Plain assignment replaces every subscriber, the other controller's OnReceived
            // included, so until the opening only ParseReqWatchData hears messages.
            m_room.NetworkAgent.OnReceivedEvent = ParseReqWatchData;
            // サーバーにオールマリガンを要請する
            EmitReqWatch();

            // 結果を待つ
            while (!isReceivedReqWatch)
            {
                yield return null;
            }

            // タイムアウトを止める
            StopTimeOut();

            GameMgr.GetIns().GetNetworkUserInfoData().SetFirstCardData();
            Target.StartBattle();
            // From here the handler is non-null, so OnReceived ignores messages and StartWatch
            // switches to wSeq polls.
            BattleMgrBase.GetIns().OnStartOpening += (flag) =>
            {
                _networkBattleMgr = BattleMgrBase.GetIns() as NetworkWatchBattleMgr;
                _watchDataHandler = new WatchDataHandler(_networkBattleMgr, m_room, this._constWaitTime);
                m_room.NetworkAgent.OnReceivedEvent += this._watchDataHandler.OnBattleReceived;
            };
        }

        // OurCtrlとぶOppoCtrlが準備中になった時に実行(ルーム管理者のみ実行)
        private void EmitReqWatch()
        {
            // Seeded from the shared random seed, so the same seed always gives the same index
            // lists. Both lists draw from this one generator, so the order of the two calls below
            // decides which list gets which numbers; TurnState 0 draws the own side first.
            var rand = new System.Random(GameMgr.GetIns().GetNetworkUserInfoData().GetRandomSeed());

            List<int> ownIndex = new List<int>();
            List<int> oppoIndex = new List<int>();

            var battleMgr = BattleMgrBase.GetIns();
            // どちらが先行かによって準備で引くカードが変わるため、距離先行決める
            if (GameMgr.GetIns().GetNetworkUserInfoData().TurnState == 0)
            {
                ownIndex = GetMulliganIndex(rand, battleMgr.BattlePlayer.DeckCardList.Count);
                oppoIndex = GetMulliganIndex(rand, battleMgr.BattleEnemy.DeckCardList.Count);
            }
            else
            {

                oppoIndex = GetMulliganIndex(rand, battleMgr.BattleEnemy.DeckCardList.Count);
                ownIndex = GetMulliganIndex(rand, battleMgr.BattlePlayer.DeckCardList.Count);
            }

            // Each side sends its viewer id with exactly six 1-based deck positions.
            List<object> sendMulliganIndex = new List<object>();
            //自分のカード引く場所
            sendMulliganIndex.Add(new Dictionary<string, object>
            {
                {"vid",m_room.OwnCtrl.Target.ViewerId},
                {"idxList",new List<int> () {ownIndex[0], ownIndex[1], ownIndex[2],ownIndex[3], ownIndex[4], ownIndex[5]} }
            });
            //相手のカード引く場所
            sendMulliganIndex.Add(new Dictionary<string, object>
            {
                {"vid",m_room.OppoCtrl.Target.ViewerId},
                {"idxList",new List<int> () {oppoIndex[0], oppoIndex[1], oppoIndex[2],oppoIndex[3], oppoIndex[4], oppoIndex[5]} }
            });
            var emitData = new Dictionary<string, object>()
            {
                {"cards", sendMulliganIndex.ToArray() },
            };
            m_room.NetworkAgent.EmitMsgPack("ReqWatch", RealTimeNetworkAgent.EmitCategory.watch, emitData, null, false);
        }

        // デッキから6枚引くインデックスを決めて返す
        private List<int> GetMulliganIndex(System.Random random, int maxNum)
        {
            // Draws six distinct 1-based positions from 1..maxNum without replacement. Example:
            // maxNum 40 starts with 40 candidates, and each draw removes the picked value, leaving
            // 34 after six. maxNum must be at least six, or random.Next on an empty list returns 0
            // and indexing it throws.
            List<int> returnIndex = new List<int>();

            List<int> tempIndex = new List<int>();
            for (int i = 0; i < maxNum; ++i)
            {
                tempIndex.Add(1 + i);
            }
            for (int i = 0; i < 6; ++i)
            {
                int index = random.Next(tempIndex.Count);
                returnIndex.Add(tempIndex[index]);
                tempIndex.Remove(tempIndex[index]);
            }
            return returnIndex;
        }

        /// <summary>
        /// Expects cards as a list of dictionaries with vid, idx and cardId. Each card goes to the
        /// self list when vid is the owner's viewer id, otherwise to the opponent list. If cards is
        /// missing or not a list, the flag stays false and WaitTillBattleCreate keeps waiting until
        /// the timeout ends it.
        /// </summary>
        private void ParseReqWatchData(Dictionary<string, object> received)
        {
            object obj;
            if (received.TryGetValue("cards", out obj))
            {
                List<object> datas = obj as List<object>;
                if (datas != null)
                {
                    List<CardDataModel> selfCardData = new List<CardDataModel>(6);
                    List<CardDataModel> oppoCardData = new List<CardDataModel>(6);

                    for (int i = 0; i < datas.Count; ++i)
                    {
                        CardDataModel card = new CardDataModel();
                        Dictionary<string, object> cardInfo = datas[i] as Dictionary<string, object>;
                        var own = isOwner(Convert.ToInt32(cardInfo["vid"]));
                        var index = Convert.ToInt32(cardInfo["idx"]);
                        var cardId = Convert.ToInt32(cardInfo["cardId"]);

                        card.Index = index;
                        card.CardId = cardId;
                        if (own)
                        {
                            selfCardData.Add(card);
                        }
                        else
                        {
                            oppoCardData.Add(card);
                        }
                    }
                    GameMgr.GetIns().GetNetworkUserInfoData()._selfFirstCards = selfCardData;
                    GameMgr.GetIns().GetNetworkUserInfoData()._oppoFirstCards = oppoCardData;
                    this.isReceivedReqWatch = true;
                }
            }
        }

        /// <summary>
        /// Returns 0 for the owner's viewer id and 1 otherwise; stored as TurnState, where 0 makes
        /// EmitReqWatch draw the owner's hand first.
        /// </summary>
        private int DecideFirstUser(int id)
        {
            if (id == m_room.OwnCtrl.Target.ViewerId)
            {
                // 先攻
                return 0;
            }
            // 後攻
            return 1;
        }

        private bool isOwner(int id)
        {
            if (id == m_room.OwnCtrl.Target.ViewerId)
            {
                // 自分
                return true;
            }
            // 相手
            return false;
        }

        /// <summary>
        /// Pulls state, guest profile and battle setup out of one Watch message. state defaults to
        /// -1 and info to null. A release for the guest side clears every subscriber, raises
        /// OnCloseRoom and returns with those defaults.
        /// </summary>
        private void ParseWatchData(Dictionary<string, object> received, out int state, out OpenRoomBattleWatchTask.UserInfo info)
        {
            state = -1;
            info = null;

            if (!Target.IsOwner)
            {
                object disactive;
                if (received.TryGetValue("release", out disactive))
                {
                    this.m_room.NetworkAgent.OnReceivedEvent = null;
                    Target.OnCloseRoom.Call();
                    return;
                }
            }

            object obj;
            if (received.TryGetValue("roomInfo", out obj))
            {
                Dictionary<string, object> roomInfo = obj as Dictionary<string, object>;
                if (roomInfo != null)
                {
                    foreach (string key in roomInfo.Keys)
                    {
                        // roomInfo keys are viewer ids as strings. Only the key equal to this
                        // Target's id sets state, and a non-numeric key throws.
                        int viewerId = Convert.ToInt32(key);
                        if (Target.ViewerId == viewerId)
                        {
                            state = Convert.ToInt32(roomInfo[key]);
                        }
                    }
                }
            }

            if (!Target.IsOwner)
            {
                object value;
                if (received.TryGetValue("userInfo", out value))
                {
                    // Only the guest side reads userInfo; every listed key must exist or indexing
                    // throws.
                    Dictionary<string, object> userInfo = value as Dictionary<string, object>;
                    if (userInfo != null)
                    {
                        info = new OpenRoomBattleWatchTask.UserInfo();
                        info.viewerId = Convert.ToInt32(userInfo["viewerId"]);
                        info.countryCode = userInfo["country_code"].ToString();
                        info.userName = userInfo["userName"].ToString();
                        info.rank = Convert.ToInt32(userInfo["rank"]);
                        info.battlePoint = Convert.ToInt32(userInfo["battlePoint"]);
                        info.emblemId = Convert.ToInt32(userInfo["emblemId"]);
                        info.degreeId = Convert.ToInt32(userInfo["degreeId"]);
                    }
                }
            }

            object battleNum;
            if (received.TryGetValue("battleNum", out battleNum))
            {
                m_room.TotalBattleNum = Convert.ToInt32(battleNum);
            }

            object firstTurn;
            // Only the owner side sets TurnState, so the value is written once per message.
            if (Target.IsOwner && received.TryGetValue("firstTurn", out firstTurn))
            {
                int pickedViewerId = Convert.ToInt32(firstTurn);
                GameMgr.GetIns().GetNetworkUserInfoData().TurnState = DecideFirstUser(pickedViewerId);
            }

            object uinfoList;
            // From STATE_READY on, each player's uinfoList entry is completed and handed to
            // GameMgr. Example: state 2 with uinfoList present fills both and sets isExistBattle,
            // while state 1 skips it all.
            if (state >= STATE_READY && received.TryGetValue("uinfoList", out uinfoList))
            {
                var data = uinfoList as List<object>;
                if (data != null)
                {
                    var addFieldId = new Func<Player, Dictionary<string, object>>(player =>
                    {
                        // Matched by comparing viewer ids as strings; with no match the lambda
                        // returns null and that null is passed on to GameMgr.
                        var value = data.Find(entry => (entry as Dictionary<string, object>)["viewerId"].ToString() == player.ViewerId.ToString()) as Dictionary<string, object>;
                        if (value == null)
                        {
                            return null;
                        }
                        object fieldId;
                        // Values already in the entry win. fieldId and seed come from the top of
                        // the message, and profile fields come from the Player.
                        if (received.TryGetValue("fieldId", out fieldId) && !(value.ContainsKey("fieldId")))
                        {
                            if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SIMPLE_STAGE))
                            {
                                // デバッグ機能中の簡易フィールドは強制上書き
                                fieldId = SIMPLE_FIELD_ID;
                            }
                            value.Add("fieldId", fieldId);
                        }

                        object seed;
                        if (received.TryGetValue("seed", out seed) && !(value.ContainsKey("seed")))
                        {
                            value.Add("seed", seed);
                        }

                        if (!value.ContainsKey("rank"))
                        {
                            value.Add("rank", player.Rank);
                        }
                        if (!value.ContainsKey("degreeId"))
                        {
                            value.Add("degreeId", player.Degree);
                        }
                        if (!value.ContainsKey("emblemId"))
                        {
                            value.Add("emblemId", player.Emblem);
                        }
                        if (!value.ContainsKey("country_code"))
                        {
                            value.Add("country_code", player.Country);
                        }
                        if (!value.ContainsKey("userName"))
                        {
                            value.Add("userName", player.Name);
                        }
                        if (!value.ContainsKey("battlePoint"))
                        {
                            value.Add("battlePoint", player.BattlePoint);
                        }

                        return value;
                    });

                    Dictionary<string, object> ownInfo = addFieldId(m_room.OwnCtrl.Target);
                    Dictionary<string, object> oppInfo = addFieldId(m_room.OppoCtrl.Target);
                    GameMgr.GetIns().SettingSelfInfo(ownInfo);
                    GameMgr.GetIns().SettingOpponentInfo(oppInfo);
                    // Set even when an entry was not found, since only the list's presence is
                    // checked.
                    this.isExistBattle = true;
                }
            }
        }
    }
}
