/*
 * Runs the room match connection. Create and ReSetConnectCoroutine are coroutines that go step by
 * step through the realtime connection, the room API, room init and the battle room, each time
 * waiting until Result leaves IDLE. InitResultCheck starts every step by resetting Result and
 * restarting a 10-second TimeMeasurement that may write TIMEOUT, while PlayerControllerForOwn
 * callbacks write SUCCESS or the server's result. When _ResultCheck fails, a dialog is shown and
 * the coroutine destroys the network agent and stops.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Collections;
using Cute;

namespace Wizard.RoomMatch
{
	/// <summary>ルームロジック.</summary>
	public class RoomConnectController
	{
		/// ルームマッチ処理のタイムアウト.
		private const float				TIMEOUT_SEC	= 10.0f;
		/// ルームマッチ処理のタイムアウトコルーチン.
		private Coroutine				timeOutCoroutine	= null;

		public enum eRESULT {
			IDLE	 = -1,		/// 待機中.
			TIMEOUT	 = -2,		/// タイムアウトしている.
			SUCCESS	 =  0,		/// 成功しています.
			ERROR	 = -3,		/// server error.
		}
		public enum eRule { Normal, TwoPick }
		public enum eMODE { OWNER, VISITOR, WATCHER }
		/// <summary>
		/// Constants that mirror three eRESULT values.
		/// </summary>
		public static class JudgeResult { public const eRESULT IDLE = eRESULT.IDLE, TIMEOUT = eRESULT.TIMEOUT, SUCCESS = eRESULT.SUCCESS; }
		///	処理結果.
		public eRESULT					Result		{ get; set; }

		///	ルームID.
		public int						RoomID		{ get; set; }

		///  灰 Viewクラス.
		public RoomUI					LobbyUIClass	{ get; set; }

		///	リアルタイム通信代理人.
		public RealTimeNetworkBattleAgent networkAgent { get; private set; }
		public RealTimeNetworkBattleAgent NetworkAgent { get { return networkAgent; } }
		/// Room rule (normal / 2Pick) and whether this client only watches.
		public eRule Rule { get; set; }
		public bool IsWatch { get; set; }
		/// Raised once connected with the players set up (the watchers start watching).
		public Action OnConnect;
		/// Battles of the room so far, as the watch data tells them.
		public int TotalBattleNum { get; set; }
		public int TotalWatchBattleNum { get; set; }

		///	プレイヤーコントローラ(自分).
		public PlayerControllerForOwn OwnCtrl;

		///	プレイヤーコントローラ(相手).
		public PlayerControllerForOpponent OppoCtrl;

		///	存在確認中コルーチン管理
		private Coroutine AliveCoroutine = null;

		/// 自分が部屋作成者であるかどうか.
		public bool IsOwner { get; private set; }

		/// <summary>コンストラクタです.</summary>
		/// <param name="roomId">ルームID.</param>
		/// <param name="in_isOwner">自分が部屋作成者であるかどうか.</param>
		public RoomConnectController(int roomId, bool in_isOwner)
		{
			// Result starts at IDLE, which every wait loop treats as "not finished yet".
			this.Result = eRESULT.IDLE;
			this.RoomID = roomId;
			this.IsOwner = in_isOwner;
			RoomUI.Room = this;
		}

		//	プレイヤーの初期化.
		public void InitPlayerController() {
			Player ownPlayer, oppoPlayer;
			// The roles are mirrored: the owner's own player is a RoomOwner and its opponent a
			// RoomVisitor, and a visitor gets the reverse.
			if(this.IsOwner) {
				ownPlayer	= new RoomOwner();
				oppoPlayer	= new RoomVisitor();
			} else {
				ownPlayer	= new RoomVisitor();
				oppoPlayer	= new RoomOwner();
			}
			this.OwnCtrl  = new PlayerControllerForOwn(ownPlayer, this);
			// Create calls this only after the realtime agent is connected, so the opponent
			// controller gets the live agent.
			this.OppoCtrl = new PlayerControllerForOpponent(oppoPlayer, ToolboxGame.RealTimeNetworkBattle, this);
		}

		//	ルーム作成.
		public IEnumerator Create() {
			RoomUI.DestroyMyRoomInfo();

			// Starts the timeout for the connection step.
			InitResultCheck();

			//	リアルタイム通信への接続.
			yield return this.ConnectRealTimeNetworkAgent();
			// The loop ends either when the socket opens (SUCCESS) or when TimeMeasurement writes
			// TIMEOUT.
			while(true) {
				if (this.networkAgent.isOpen()) {
					this.Result = RoomConnectController.eRESULT.SUCCESS;
					break;
				}
				if (this.Result != RoomConnectController.eRESULT.IDLE)
				{
					break;
				}
				yield return null;
			}
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result))
			{
				this.DestroyRealTimeNetwork();
				yield break;
			}

			//	プレイヤーの生成.
			this.InitPlayerController();
			// OnConnect is raised once both controllers exist and before any room API call.
			this.OnConnect.Call();

			InitResultCheck();
			//	自分が部屋ホストであればサーバートランザクションを発生させる.
			if(this.IsOwner) {
				// The owner creates the room and the visitor enters it; both requests finish by
				// writing Result.
				this.OwnCtrl.CreateRoomServer(this);
			} else {
				this.OwnCtrl.EnterRoomServer(this.RoomID);
			}
			// レスポンスを待つ.
			while (true)
			{
				if (this.Result != RoomConnectController.eRESULT.IDLE)
				{
					break;
				}
				// A server error already shows its own dialog, so this exit skips _ResultCheck.
				if (this.OwnCtrl.IsServerError)
				{
					this.DestroyRealTimeNetwork();	// 念のため通信を切る.
					yield break;
				}
				yield return null;
			}
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result))
			{
				this.DestroyRealTimeNetwork();
				yield break;
			}

			// Init's callback clears _isInitFlg and sets SUCCESS together, so the loop that
			// follows normally ends as soon as init is done.
			InitResultCheck();
			//	MQTTスタート.
			this.OwnCtrl.Init();
			// 初期化待ち
			while (this.OwnCtrl._isInitFlg)
			{
				yield return null;
			}

			// 相手検索待ち
			while (true)
			{
				if (this.Result != RoomConnectController.eRESULT.IDLE)
				{
					break;
				}
				yield return null;
			}
			// Battle側のキックされるパターンを想定.
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result))
			{
				this.DestroyRealTimeNetwork();
				yield break;
			}

			// Last step: the owner sends RoomCreate and the visitor sends RoomEntry, and each
			// callback sets SUCCESS.
			InitResultCheck();
			//	自分が部屋ホストであればサーバートランザクションを発生させる.
			if (this.IsOwner)
			{
				// Room作成
				this.OwnCtrl.CreateRoomBattleServer(this);
			}
			else
			{
				// Room参加
				this.OwnCtrl.EnterRoomBattleServer();
			}
			// レスポンスを待つ.
			while (true)
			{
				if (this.Result != RoomConnectController.eRESULT.IDLE) {
					break;
				}
				yield return null;
			}

			// Battle側のキックされるパターンを想定.
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result))
			{
				this.DestroyRealTimeNetwork();
				yield break;
			}

			// 完了！
			BattleCoroutine.GetInstance().StopCoroutine(this.timeOutCoroutine);
			// 最終的にマイルームに行く時に使用.
			RoomUI.Room = this;
		}

		//	処理結果をチェックのリセットです.
		private void InitResultCheck()
		{
			// Resetting to IDLE and restarting the timer means each step gets its own full 10
			// seconds.
			this.Result = RoomConnectController.eRESULT.IDLE;
			if (this.timeOutCoroutine != null)
			{
				BattleCoroutine.GetInstance().StopCoroutine(this.timeOutCoroutine);
			}
			// The timer runs on the BattleCoroutine instance, so it keeps running no matter how
			// this coroutine steps.
			this.timeOutCoroutine = BattleCoroutine.GetInstance().StartCoroutine(TimeMeasurement(TIMEOUT_SEC));
		}

		//	コルーチン.
		public IEnumerator ReSetConnectCoroutine() {
			// Reconnection uses the same step order but skips room creation, and an error dialog
			// here returns home.
			this.OppoCtrl.stopReceive = false;

			InitResultCheck();

			//	リアルタイム通信への接続.
			yield return this.ConnectRealTimeNetworkAgent();
			while (true)
			{
				if (this.networkAgent.isOpen())
				{
					this.Result = RoomConnectController.eRESULT.SUCCESS;
					break;
				}
				if (this.Result != RoomConnectController.eRESULT.IDLE)
				{
					break;
				}
				yield return null;
			}
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result, true))
			{
				// タイムアウトした可能性有り
				this.DestroyRealTimeNetwork();
				yield break;
			}
			// Stopped here and then restarted by the next InitResultCheck.
			BattleCoroutine.GetInstance().StopCoroutine(this.timeOutCoroutine);

			InitResultCheck();
			// 通信を頭から作り直すと接続情報が1つになるので
			// 元々のエージェントを新しい分に代入して使い回す.
			this.OppoCtrl.SetNetworkAgent(this.networkAgent);

			// During reconnection, pressing OK on a server error dialog leaves the room and goes
			// home; the handler is cleared once reconnection succeeds.
			this.OwnCtrl.OnErrorDialogOk = () =>
			{
				this._GoHome();
			};

			//	自分がビジターであればサーバートランザクションを発生させる.
			if (!this.IsOwner) {
				// Only a visitor re-enters the room; the owner goes straight to Init.
				this.OwnCtrl.EnterRoomServer(this.RoomID);
				// レスポンスを待つ.
				while (true)
				{
					if (this.Result != RoomConnectController.eRESULT.IDLE) {
						break;
					}
					yield return null;
				}
				// タイムアウト直後は通信を削除してしまう.
				if (!this._ResultCheck(this.Result))
				{
					// タイムアウトした可能性有り
					this.DestroyRealTimeNetwork();
					yield break;
				}
			}

			InitResultCheck();
			//	MQTTスタート.
			this.OwnCtrl.Init();

			// 初期化待ち
			while (true)
			{
				// Init's callback sets SUCCESS, which ends this wait.
				if (this.Result != RoomConnectController.eRESULT.IDLE)
				{
					break;
				}
				yield return null;
			}
			// タイムアウト直後は通信を削除してしまう.
			if (!this._ResultCheck(this.Result))
			{
				this.DestroyRealTimeNetwork();
				yield break;
			}
			this.OwnCtrl.OnErrorDialogOk = null;
			BattleCoroutine.GetInstance().StopCoroutine(this.timeOutCoroutine);
		}

		/// <summary>相手の存在確認がタイムアウトした場合の処理.</summary>
		public void OpponenAliveTimeOut() {
			// When the opponent stops responding, the owner kicks them from the room, while a
			// visitor leaves and goes home.
			if(this.IsOwner) {
				this.OppoCtrl.KickRoom();
			} else {
				this._GoHome();
			}
		}

		/// <summary>Times the measurement.</summary>
		/// <returns>The measurement.</returns>
		/// <param name="timeout">Timeout.</param>
		private IEnumerator TimeMeasurement(float timeout) {
			// Waits out the timeout, then keeps waiting while a task is still running, and writes
			// TIMEOUT only if no server error was reported. With no controller yet (during the
			// connection step) it writes TIMEOUT directly.
			Stopwatch sw = new Stopwatch();
			sw.Start();
			while (sw.Elapsed.TotalSeconds < timeout) {
				yield return null;
			}
			// サーバーエラー中はスルー.
			if (this.OwnCtrl != null)
			{
				while (this.OwnCtrl.IsTaskExe)
				{
					yield return null;
				}
				if (!this.OwnCtrl.IsServerError)
				{
					this.Result = eRESULT.TIMEOUT;
				}
			} else
			{
				this.Result = eRESULT.TIMEOUT;
			}
		}

		//	リアルタイム通信のインスタンスを破棄する.
		public void DestroyRealTimeNetwork() {
			// Setting the field to null lets a later connect create a new agent.
			if (this.networkAgent != null) {
				this.networkAgent.DestroyObj();
				this.networkAgent = null;
			}
		}

		//	リアルタイム通信の代理人の接続.
		private IEnumerator ConnectRealTimeNetworkAgent() {
			// The agent is created and told to connect here, but the connection finishes later;
			// the callers learn of it by polling isOpen.
			yield return ToolboxGame.CreateRealtTimeNetworkBattleAgent();
			this.networkAgent = ToolboxGame.RealTimeNetworkBattle;
			this.networkAgent.Connect(CustomPreference.GetNodeServerURL(), PlayerStaticData.UserViewerID, null);
		}

		#region CheckParts

		/// <summary>エラー表示のハンドリング.</summary>
		/// <returns><c>true</c>, if no error, <c>false</c> otherwise.</returns>
		/// <param name="result">Result.</param>
		/// <param name="in_ReturnHome">In return home.</param>
		bool _ResultCheck(eRESULT result, bool in_ReturnHome = false) {

			// Builds a one-button dialog; when in_ReturnHome is set, closing it goes home and the
			// scene is blacked out.
			Action<string, string> viewError = (head, body) => {
				var dialog = UIManager.GetInstance().CreateDialogClose(false);
				dialog.SetTitleLabel(head);
				dialog.SetText(body, false);
				dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

				if (in_ReturnHome)
				{
					// ホームへ戻る
					dialog.OnClose = () =>
					{
						this._GoHome();
					};
					// ダイアログが出ている間はルームロジックの処理が行われないように黒幕.
					UIManager.GetInstance().OnReadyViewScene(true, null, null);
				}
			};

			SystemText systemText = Data.SystemText;
			// Only IDLE and TIMEOUT count as failure; SUCCESS, ERROR and any other value return
			// true.
			switch (result) {
				case eRESULT.IDLE:
					viewError(systemText.Get("ErrorHeader_0012"), systemText.Get("Error_0012"));
					return false;
				case eRESULT.TIMEOUT:
					viewError(systemText.Get("ErrorHeader_0006"), systemText.Get("Error_0006"));
					return false;
				default:
					// 成功
					return true;
			}
		}

		// ホームへ戻る
		private void _GoHome()
		{
			// The owner closes the room and a visitor leaves it; either way _MoveView then
			// switches to MyPage.
			if (this.IsOwner)
			{
				// ホストは部屋を作成しているので、部屋を閉じてあげる.
				OpenRoomBattleCloseRoomTask task = new OpenRoomBattleCloseRoomTask();
				LobbyUIClass.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, _MoveView, null, null, true));
			}
			else
			{
				// ビジターは部屋から出てあげる.
				OpenRoomBattleLeaveRoomTask Task = new OpenRoomBattleLeaveRoomTask();
				Task.SetParameter(this.RoomID);
				LobbyUIClass.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(Task, _MoveView, null, null, true));
			}
		}

		// Viewの画面を遠移
		private void _MoveView(NetworkTask.ResultCode in_ResultCode)
		{
			// Runs whatever result code the request returned.
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, null);
		}

		#endregion
	}
}
