/*
 * Drives the local player's side of a room match, turning each room action into either a server
 * API task (through ConnectAPI) or a realtime room message (through EmitNotify). The base
 * PlayerController behaviour runs only inside the completion callback of that task or message. The
 * constructor copies the signed-in user's profile from PlayerStaticData into the Player.
 * IsEnableEmit decides whether most messages are really sent; when it is false the callback runs
 * at once, so the local flow still advances. Completion is reported by writing Result on the
 * shared RoomConnectController, whose wait loops also read IsTaskExe and IsServerError to decide
 * when to time out or abort.
 */
using System;
using System.Collections.Generic;
using Cute;

namespace Wizard.RoomMatch
{
	/// <summary>
	/// ルームマッチプレイヤークラス.
	/// </summary>
	public class PlayerControllerForOwn : PlayerController
	{
		/// <summary>
		/// Run when the first button of the server error dialog is pressed; RoomConnectController
		/// points it at going home while it reconnects and clears it afterwards.
		/// </summary>
		public Action OnErrorDialogOk;

		/// <summary>
		/// True from Init until the INIT message's callback runs; RoomConnectController.Create
		/// polls it to wait for room init.
		/// </summary>
		public bool _isInitFlg = false;

		/// タスク中であるかどうか.
		public bool IsTaskExe = false;

		/// サーバーエラー中であるかどうか.
		public bool IsServerError = false;

		/// <summary>
		/// False until the first successful EnterRoomServer response, so that first success only
		/// sets it and skips base.EnterRoomServer; every later success (for example a visitor
		/// re-entering while reconnecting) does call the base.
		/// </summary>
		bool isEmitEnterRoom = false;

		/// <summary>
		/// コンストラクタです.
		/// </summary>
		/// <param name="target">ターゲットプレイヤー.</param>
		/// <param name="room">ルームロジックのポインタ.</param>
		public PlayerControllerForOwn(Player target, RoomConnectController room) : base(target, room)
		{
			// The local Player is filled from the signed-in user's static data, whereas the
			// opponent's fields come from the enter-room response.
			target.Emblem = PlayerStaticData.UserEmblemID;
			target.Degree = PlayerStaticData.UserDegreeID;
			target.Country = PlayerStaticData.UserCountryCode;
			target.Name = PlayerStaticData.UserName;
			target.BattlePoint = PlayerStaticData.UserBattlePoint;
			target.MasterPoint = PlayerStaticData.UserMasterPoint;
			target.Rank = PlayerStaticData.UserRank;
		}

		/// <summary>
		/// 通知を送ることが出来るかのフラグ.
		/// </summary>
		public bool IsEnableEmit
		{
			get;
			set;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void Init() {
			// Set before emitting so Create's wait loop sees it; INIT is sent whether or not emits
			// are enabled, and its callback both clears the flag and reports SUCCESS.
			this._isInitFlg = true;
			this.EmitNotify(PlayerController.eNOTIFY.INIT, () => {
				this._isInitFlg = false;
				m_room.Result = RoomConnectController.eRESULT.SUCCESS;
			});
		}

		/// <summary>
		/// バトル開始.
		/// </summary>
		public override void StartBattle()
		{
			// GO_BATTLE sends no message; EmitNotify just runs the callback, so the base battle
			// start happens at once.
			this.EmitNotify(PlayerController.eNOTIFY.GO_BATTLE, ()=>{
				base.StartBattle();
			});
		}

		/// <summary>Ready.</summary>
		public override void Ready()
		{
			this.EmitNotify(PlayerController.eNOTIFY.READY, ()=>{
				base.Ready();
			});
		}

		/// <summary>Cancel Ready.</summary>
		public override void CancelReady()
		{
			this.EmitNotify(PlayerController.eNOTIFY.CANCEL_READY, ()=>{
				base.CancelReady();
			});
		}

		/// <summary>Select the deck.</summary>
		/// <param name="deck">Deck.</param>
		/// <param name="isDefaultDeck">isDefaultDeck.</param>
		public override void SelectDeck(DeckData deck, bool isDefaultDeck)
		{
			var task = new OpenRoomBattleSetDeckTask();
			// A default deck is sent as its class ID plus 90, while any other deck is sent by its
			// deck ID; for example, class ID 3 is sent as 93.
			task.SetParameter(isDefaultDeck ? (deck.GetDeckClassID() + 90) : deck.GetDeckID());
			this.ConnectAPI(task, ()=>{
				base.SelectDeck(deck, isDefaultDeck);
			});
		}

		/// <summary>Opens Select the deck.</summary>
		public override void SelectDeckOpen()
		{
			this.EmitNotify(PlayerController.eNOTIFY.DECK_OPEN, ()=>{
				base.SelectDeckOpen();
			});
		}

		/// <summary>Closes Select the deck.</summary>
		public override void SelectDeckClose()
		{
			this.EmitNotify(PlayerController.eNOTIFY.DECK_CLOSE, ()=>{
				base.SelectDeckClose();
			});
		}

		/// <summary>Create the room server.</summary>
		/// <param name="room">room information.</param>
		public override void CreateRoomServer(RoomConnectController room)
		{
			// Emits stay off while the room is being created and are turned back on in the
			// completion callback; IsTaskExe keeps TimeMeasurement from reporting a timeout while
			// the request is still running.
			this.IsEnableEmit = false;
			var task = new OpenRoomBattleCreateRoomTask(room);
			this.IsTaskExe = true;
			this.ConnectAPI(task, ()=>{
				m_room.Result = RoomConnectController.eRESULT.SUCCESS;
				this.IsEnableEmit = true;
				this.IsTaskExe = false;
			});
		}

		/// <summary>Create the room server by battle.</summary>
		/// <param name="room">room information.</param>
		public override void CreateRoomBattleServer(RoomConnectController room)
		{
			this.EmitNotify(PlayerController.eNOTIFY.CREATE, ()=>{
				m_room.Result = RoomConnectController.eRESULT.SUCCESS;
				base.CreateRoomBattleServer(room);
			});
		}

		/// <summary>Enter the room server.</summary>
		/// <param name="roomId">room id.</param>
		public override void EnterRoomServer(int roomId)
		{
			// A visitor enables emits before the request, unlike CreateRoomServer, which enables
			// them only on completion.
			this.IsEnableEmit = true;
			m_room.RoomID = roomId;
			OpenRoomBattleEnterRoomTask task = new OpenRoomBattleEnterRoomTask();
			task.SetParameter(roomId);
			this.IsTaskExe = true;
			this.ConnectAPI(task, ()=>{
				this.IsTaskExe = false;
				// The server's result_reason is cast straight to eRESULT, so any value other than
				// IDLE ends the caller's wait loop, including values the enum does not name.
				m_room.Result = (RoomConnectController.eRESULT)task.result_reason;
				if (m_room.Result == RoomConnectController.eRESULT.SUCCESS)
				{
					// The opponent's profile comes from this response only on SUCCESS; the later
					// RoomEntry message reads IsFriend from here.
					m_room.OppoCtrl.Target.ViewerId	 = task.viewerId;
					m_room.OppoCtrl.Target.IsFriend	 = task.isFriend;
					m_room.OppoCtrl.Target.Name		 = task.userName;
					m_room.OppoCtrl.Target.Emblem	 = task.emblemId;
					m_room.OppoCtrl.Target.Degree	 = task.degreeId;
					m_room.OppoCtrl.Target.Country	 = task.countryCode;
					m_room.OppoCtrl.Target.BattlePoint = task.battlePoint;
					m_room.OppoCtrl.Target.Rank = task.rank;
					if (this.isEmitEnterRoom)
					{
						base.EnterRoomServer(roomId);
					}
					this.isEmitEnterRoom = true;
				}
			});
		}

		/// <summary>Enter the room server by battle.</summary>
		public override void EnterRoomBattleServer()
		{
			this.EmitNotify(PlayerController.eNOTIFY.ENTER, ()=>{
				m_room.Result = RoomConnectController.eRESULT.SUCCESS;
				base.EnterRoomBattleServer();
			});
		}

		/// <summary>Exit the room server.</summary>
		/// <param name="roomId">room id.</param>
		public override void ExitRoom(int roomId)
		{
			// Leaving runs in order: the leave API, then the "Leave" message (when emits are on),
			// then the base exit; IsTaskExe is cleared before the message is sent.
			var task = new OpenRoomBattleLeaveRoomTask();
			task.SetParameter(roomId);
			this.IsTaskExe = true;
			this.ConnectAPI(task, ()=>{
				this.IsTaskExe = false;
				this.EmitNotify(PlayerController.eNOTIFY.EXIT_ROOM, ()=>{
					base.ExitRoom(roomId); } );
				} );
		}

		/// <summary>Getout from the room server.</summary>
		public override void KickRoom()
		{
			// Same sequence as ExitRoom: kick API, then the "Kick" message, then base.KickRoom.
			this.IsTaskExe = true;
			OpenRoomBattleKickRoomTask task = new OpenRoomBattleKickRoomTask();
			task.SetParameter();
			this.ConnectAPI(task, ()=>{
				this.IsTaskExe = false;
				this.EmitNotify(PlayerController.eNOTIFY.KICK_APPLY, ()=>{ base.KickRoom(); } );
			});
		}

		/// <summary>Closes the room server.</summary>
		public override void CloseRoom()
		{
			// Closing runs the close API, then the "Release" message, then base.CloseRoom.
			var task = new OpenRoomBattleCloseRoomTask();
			this.IsTaskExe = true;
			this.ConnectAPI(task, ()=>{
				this.IsTaskExe = false;
				this.EmitNotify(PlayerController.eNOTIFY.CLOSE_ROOM, ()=>{
					base.CloseRoom(); } );
			} );
		}

		/// <summary>Emote.</summary>
		/// <param name="id">Identifier.</param>
		public override void Emote(int id)
		{
			// The emote is sent to the room only while emits are on, but base.Emote runs in every
			// case, so it still shows locally.
			if(this.IsEnableEmit)
			{
				var param = new Dictionary<string, object>() {
					{ EMOTE_ID_KEY, id.ToString()  },
				};
				m_room.networkAgent.EmitMsgPack(EMOTE_URI, RealTimeNetworkAgent.EmitCategory.room, param, null, false);
			}
			base.Emote(id);
		}

		/// <summary>2Pick: resets this player's draft.</summary>
		public void DeckReset(Action callback)
		{
			// The 2Pick methods pass the caller's callback straight to ConnectAPI, with no base
			// call and no IsTaskExe flag.
			var task = new OpenRoom2PickBattleDeckResetTask();
			task.SetParameter();
			this.ConnectAPI(task, callback);
		}

		/// <summary>2Pick: begins the draft (the candidate classes).</summary>
		public void BeginDeckCreate(Action callback)
		{
			var task = new OpenRoom2PickBattleBeginDeckCreateTask();
			task.SetParameter();
			this.ConnectAPI(task, callback);
		}

		/// <summary>2Pick: the chosen class.</summary>
		public void SetSelectClass(int classId, Action callback)
		{
			var task = new OpenRoom2PickBattleSelectClassTask();
			task.SetParameter(classId);
			this.ConnectAPI(task, callback);
		}

		/// <summary>2Pick: the chosen pair of cards.</summary>
		public void SetSelectCard(int selectedId, Action callback)
		{
			var task = new OpenRoom2PickBattleSelectCardTask();
			task.SetParameter(selectedId);
			this.ConnectAPI(task, callback);
		}

		/// <summary>2Pick: tells the opponent how many cards this player's draft holds.</summary>
		public void NotifyDeckCreateNumber(Action callback)
		{
			// With emits off the callback runs at once and nothing is sent.
			if (!this.IsEnableEmit)
			{
				callback.Call();
				return;
			}
			var param = new Dictionary<string, object>() {
				{ "number", this.Target.DeckCreateNumber },
			};
			m_room.networkAgent.EmitMsgPack("DeckCreateNumber", RealTimeNetworkAgent.EmitCategory.room, param, callback, true);
		}

		/// <summary>Emits the notify.</summary>
		/// <param name="id">Identifier.</param>
		/// <param name="callback">Callback.</param>
		void EmitNotify(PlayerController.eNOTIFY id, Action callback) {
			// INIT and CREATE are always sent, because they run before or while emits are being
			// enabled; every other id is sent only while IsEnableEmit is true.
			switch(id) {
			case PlayerController.eNOTIFY.INIT:
				m_room.networkAgent.EmitMsgPack("InitRoom", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
				break;
			case PlayerController.eNOTIFY.CREATE:
				m_room.networkAgent.EmitMsgPack("RoomCreate", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
				break;
			default:
				if (this.IsEnableEmit)
				{
					switch(id)
					{
					case PlayerController.eNOTIFY.ENTER:
						// The opponent's IsFriend, set from the enter-room response, is sent as 1
						// or 0.
						int isFriend = 0;
						if(m_room.OppoCtrl.Target.IsFriend)
						{
							isFriend = 1;
						}
						var param = new Dictionary<string, object>() {
							{ "isFriend", isFriend  },
						};
						m_room.networkAgent.EmitMsgPack("RoomEntry", RealTimeNetworkAgent.EmitCategory.room, param, callback, true);
						break;
					case PlayerController.eNOTIFY.READY:
						m_room.networkAgent.EmitMsgPack("SetupComplete", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.CANCEL_READY:
						m_room.networkAgent.EmitMsgPack("SetupCancel", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.EXIT_ROOM:
						m_room.networkAgent.EmitMsgPack("Leave", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.CLOSE_ROOM:
						m_room.networkAgent.EmitMsgPack("Release", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.DECK_OPEN:
						m_room.networkAgent.EmitMsgPack("DeckSelect", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.DECK_CLOSE:
						m_room.networkAgent.EmitMsgPack("DeckConfirm", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.KICK_APPLY:
						m_room.networkAgent.EmitMsgPack("Kick", RealTimeNetworkAgent.EmitCategory.room, null, callback, true);
						break;
					case PlayerController.eNOTIFY.GO_BATTLE:
						callback.Call();
						break;
					}
				}
				else
				{
					// With emits off, nothing goes out and the caller continues as if the message
					// had been sent.
					callback.Call();
				}
				break;
			}
		}

		/// <summary>Connects API.</summary>
		/// <param name="task">Task.</param>
		/// <param name="callback">Callback.</param>
		void ConnectAPI(BaseTask task, Action callback) {
			// Adapts the callback to the result-code signature the network manager expects; the
			// code itself is ignored.
			Action<NetworkTask.ResultCode> call = (NetworkTask.ResultCode code) => {
				callback.Call();
			};
			// Apiの失敗の場合にダイアログを出さないようにして
			// サーバーからのエラーをもらった時はダイアログを出すようにする.

			this.IsServerError = false;
			// IsServerError is reset for each request. The usual error popups are skipped, so
			// server errors are shown only by ServerError's own dialog, and connection failures
			// only set the flag.
			task.SkipAllCuteResultCodeCheckErrorPopup();
			m_room.networkAgent.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, call, (error) => { this.NetWorkConnectError(error); }, (no) => { this.ServerError(no); }, true));
		}

		/// <summary>
		/// Setting the flag makes Create stop waiting and keeps TimeMeasurement from writing
		/// TIMEOUT; the dialog's button then runs OnErrorDialogOk.
		/// </summary>
		private void ServerError(int in_ErrorNo)
		{
			this.IsServerError = true;
			var dialog = ErrorDialog.Dialog.Create(in_ErrorNo);
			dialog.onPushButton1 = () =>
			{
				OnErrorDialogOk.Call();
			};
			// ローディングアイコンを消す
			UIManager.GetInstance().closeInSceneCenterLoading(true);
		}

		/// <summary>
		/// A connection failure only sets the flag; no dialog is shown here.
		/// </summary>
		private void NetWorkConnectError(NetworkTask.ResultCode error)
		{
			this.IsServerError = true;
		}
	}
}
