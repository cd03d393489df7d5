/*
 * Forwards each room action to one fixed Player, which updates its ready flag and raises the
 * matching callback. Subclasses override these methods to add network work. In this base, the
 * server-named methods only touch the local Player, and CreateRoomServer and Init do nothing at
 * all.
 */
using UnityEngine;
using LitJson;
using Cute;

namespace Wizard.RoomMatch
{
	public class PlayerController
	{
		protected const string IS_NEED_REPLY_KEY = "isNeedReply";			// SetupCompleteリクエストに使用する

		/// <summary>
		/// The same value is the "uri" that the opponent controller matches for emote messages. The
		/// payload holds a nested object under chatStamp, and the id sits under stamp inside it.
		/// </summary>
		protected const string EMOTE_URI = "ChatStamp";						// エモート用リクエストURI
		protected const string EMOTE_ID_KEY = "stamp";						// エモートパラメーターに利用するKey
		protected const string EMOTE_RECEIVE_KEY = "chatStamp";				// エモートレスポンスから取得するKey

		/// <summary>
		/// These are notification kinds for room events; CREATE applies to the owner and ENTER to a
		/// joining member.
		/// </summary>
		protected enum eNOTIFY
		{
			NONE,
			INIT,
			CREATE,			// Owner
			ENTER,			// Member
			DECK_SET,
			READY,
			CANCEL_READY,
			GO_BATTLE,
			KICK_APPLY,
			EXIT_ROOM,
			CLOSE_ROOM,
			DECK_OPEN,
			DECK_CLOSE,
		}

		///	ルームロジック.
		protected RoomConnectController m_room = null;

		public PlayerController(Player target, RoomConnectController room) : this(target)
		{
			m_room = room;
		}

		public PlayerController(Player target)
		{
			// The setter is private, so a controller drives the same Player for its whole life.
			this.Target = target;
		}

		/// <summary>
		/// 対象操作プレイヤー
		/// </summary>
		public Player Target { get; private set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// 対戦開始
		/// </summary>
		public virtual void StartBattle()
		{
			this.Target.StartBattle();
		}

		/// <summary>
		/// Ready処理
		/// </summary>
		public virtual void Ready()
		{
			// Each forward lets the Player set its own state, so the ready flag and callback stay
			// consistent whoever triggers them.
			this.Target.Ready();
		}

		/// <summary>
		/// Ready中止処理
		/// </summary>
		public virtual void CancelReady()
		{
			this.Target.CancelReady();
		}

		/// <summary>
		/// Deck登録
		/// </summary>
		/// <param name="deck">Deck.</param>
		/// <param name="isDefaultDeck">デフォルトデッキフラグ</param>
		public virtual void SelectDeck(DeckData deck, bool isDefaultDeck)
		{
			// The isDefaultDeck flag is meant for overrides; the base passes only the deck on.
			this.Target.SelectDeck(deck);
		}

		/// <summary>
		/// SelectDeckOpen登録
		/// </summary>
		public virtual void SelectDeckOpen()
		{
			this.Target.SelectDeckOpen();
		}

		/// <summary>
		/// SelectDeckClose登録
		/// </summary>
		public virtual void SelectDeckClose()
		{
			this.Target.SelectDeckClose();
		}

		/// <summary>
		/// Roomを作成(サーバー+コールバックを呼ぶ)
		/// </summary>
		public virtual void CreateRoomServer(RoomConnectController room)
		{
		}

		/// <summary>
		/// Roomを作成(対戦テスト用)
		/// </summary>
		/// <param name="room">Room.</param>
		public virtual void CreateRoomBattleServer(RoomConnectController room)
		{
			// The test-battle path creates the room locally and raises OnCreateRoom, unlike the
			// empty CreateRoomServer.
			this.Target.CreateRoom();
		}

		/// <summary>
		/// Roomに入室
		/// </summary>
		/// <param name="roomId">Room identifier.</param>
		public virtual void EnterRoomServer(int roomId)
		{
			// The base never reads roomId, which is why the opponent controller can pass 0.
			this.Target.EnterRoom();
		}

		/// <summary>
		/// ルーム対戦の初期化
		/// </summary>
		public virtual void InitilizeRoomBattleServer(int roomId)
		{
			this.Target.EnterRoom();
		}

		/// <summary>
		/// ルームに入室(対戦テスト用)
		/// </summary>
		public virtual void EnterRoomBattleServer()
		{
			this.Target.EnterRoom();
		}

		/// <summary>
		/// ルームを退出
		/// </summary>
		/// <param name="roomId">Room identifier.</param>
		public virtual void ExitRoom(int roomId)
		{
			// As with entry, roomId is not read here and the Player's exit clears its ready flag.
			this.Target.ExitRoom();
		}

		/// <summary>
		/// ルームを退出(強制)
		/// </summary>
		public virtual void KickRoom()
		{
			this.Target.KickRoom();
		}

		/// <summary>
		/// ルームを終了
		/// </summary>
		public virtual void CloseRoom()
		{
			this.Target.CloseRoom();
		}
		/// <summary>
		/// Emote処理
		/// </summary>
		/// <param name="id">Identifier.</param>
		public virtual void Emote(int id)
		{
			this.Target.Emote(id);
		}
	}
}
