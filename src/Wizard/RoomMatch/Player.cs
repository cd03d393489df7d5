/*
 * Holds one room participant's profile and ready flag, and turns each room action into a callback
 * that the UI can subscribe to. Subclasses decide whether the player owns the room and which deck
 * it holds. Every action that changes membership, the deck or the room's lifetime clears IsReady
 * before raising its callback, so handlers read the updated flag. Battle start, kick, emote and
 * deck open or close leave the flag unchanged.
 */
using UnityEngine;
using System;
using LitJson;
using Cute;

namespace Wizard.RoomMatch
{
	public abstract class Player
	{
		/// <summary>
		/// Value of LastEmoteId until an emote arrives; real ids are parsed from server messages by
		/// the opponent controller.
		/// </summary>
		public const int EMOTE_NONE_ID = -1;

		/// <summary>
		/// 対戦開始時コールバック
		/// </summary>
		public Action OnBattleStart;

		/// <summary>
		/// Ready時コールバック
		/// </summary>
		public Action OnReady;

		/// <summary>
		/// Cancel Ready時コールバック
		/// </summary>
		public Action OnCancelReady;

		/// <summary>
		/// デッキ選択時のコールバック
		/// </summary>
		public Action OnSelectDeck;

		/// <summary>
		/// デッキ選択時のコールバック
		/// </summary>
		public Action OnSelectDeckOpen;

		/// <summary>
		/// デッキ選択時のコールバック
		/// </summary>
		public Action OnSelectDeckClose;

		/// <summary>
		/// Room入室時のコールバック
		/// </summary>
		public Action OnEnterRoom;

		/// <summary>
		/// Room退出時のコールバック
		/// </summary>
		public Action OnExitRoom;

		/// <summary>
		/// Room強制退出時のコールバック
		/// </summary>
		public Action OnKickRoom;

		/// <summary>
		/// Room作成時のコールバック
		/// </summary>
		public Action OnCreateRoom;

		/// <summary>
		/// Room表示終了時のコールバック
		/// </summary>
		public Action OnCloseRoom;

		/// <summary>
		/// エモート表示時コールバック
		/// </summary>
		public Action<int> OnEmote;


		/// <summary>
		/// オーナーかどうか
		/// </summary>
		public abstract bool IsOwner{ get; }

		/// <summary>
		/// デッキ
		/// </summary>
		public abstract DeckData Deck{ get; }

		/// <summary>
		/// 最後に選択したエモート
		/// </summary>
		public int LastEmoteId = EMOTE_NONE_ID;

		/// <summary>
		/// Ready済みかどうか
		/// </summary>
		public bool IsReady{ get; private set; }

		/// <summary>
		/// Emblem
		/// </summary>
		public int Emblem { get; set; }

		/// <summary>
		/// Degree
		/// </summary>
		public int Degree { get; set; }

		/// <summary>
		/// Country
		/// </summary>
		public string Country { get; set; }

		/// <summary>
		/// 名前
		/// </summary>
		public string Name{ get; set; }

		/// <summary>
		/// バトルポイント
		/// </summary>
		public int BattlePoint{ get; set; }

		/// <summary>
		/// マスター章
		/// </summary>
		public int MasterPoint{ get; set; }

		/// <summary>
		/// ランク
		/// </summary>
		public int Rank{ get; set; }

		/// <summary>
		/// 勝利数
		/// </summary>
		public int Win{ get; set; }

		/// <summary>
		/// 2Pick: cards of the deck drafted so far
		/// </summary>
		public int DeckCreateNumber { get; set; }

		/// <summary>
		/// フレンド判定
		/// </summary>
		public bool IsFriend { get; set; }

		/// <summary>
		/// Opponent ID
		/// </summary>
		public int ViewerId { get; set; }

		/// <summary>
		/// In the room (created or entered, not yet gone)
		/// </summary>
		public bool IsValid { get; private set; }

		/// <summary>
		/// 対戦開始
		/// </summary>
		public virtual void StartBattle()
		{
			// Only the callback is raised; IsReady keeps whatever value the ready step left.
			this.OnBattleStart.Call();
		}

		/// <summary>
		/// Ready完了
		/// </summary>
		public virtual void Ready()
		{
			// The flag is set before the callback, so a handler that reads IsReady already sees
			// true.
			this.IsReady = true;

			this.OnReady.Call();
		}

		/// <summary>
		/// Ready中止
		/// </summary>
		public virtual void CancelReady()
		{
			this.IsReady = false;

			this.OnCancelReady.Call();
		}

		/// <summary>
		/// Deck登録
		/// </summary>
		/// <param name="deck">Deck.</param>
		public virtual void SelectDeck(DeckData deck)
		{
			// Picking a deck cancels an earlier ready, so the player must confirm again with the
			// new deck.
			this.IsReady = false;

			this.OnSelectDeck.Call();
		}

		/// <summary>
		/// SelectDeckOpen登録
		/// </summary>
		public virtual void SelectDeckOpen()
		{
			this.OnSelectDeckOpen.Call();
		}

		/// <summary>
		/// SelectDeckClose登録
		/// </summary>
		public virtual void SelectDeckClose()
		{
			this.OnSelectDeckClose.Call();
		}

		/// <summary>
		/// Ready for the room's battle that is set up (watching): ready, as the room shows it
		/// </summary>
		public virtual void ReadyRoom()
		{
			this.Ready();
		}

		/// <summary>
		/// ルーム入室
		/// </summary>
		public virtual void EnterRoom()
		{
			// A player who has just entered always starts as not ready.
			this.IsReady = false;
			this.IsValid = true;

			this.OnEnterRoom.Call();
		}

		/// <summary>
		/// ルーム退出
		/// </summary>
		public virtual void ExitRoom()
		{
			// Leaving clears the flag, so a later entry cannot inherit an old ready.
			this.IsReady = false;
			this.IsValid = false;

			this.OnExitRoom.Call();
		}

		/// <summary>
		/// ルーム強制退出
		/// </summary>
		public virtual void KickRoom()
		{
			// Unlike exit and close, a kick does not touch IsReady here.
			this.IsValid = false;
			this.OnKickRoom.Call();
		}

		/// <summary>
		/// ルーム作成
		/// </summary>
		public virtual void CreateRoom()
		{
			// A new room starts with its creator not ready.
			this.IsReady = false;
			this.IsValid = true;

			this.OnCreateRoom.Call();
		}
		/// <summary>
		/// 表示終了
		/// </summary>
		public virtual void CloseRoom()
		{
			// Closing clears the flag before listeners tear down the room view.
			this.IsReady = false;
			this.IsValid = false;

			this.OnCloseRoom.Call();
		}

		/// <summary>
		/// Emote
		/// </summary>
		/// <param name="id">Identifier.</param>
		public virtual void Emote(int id)
		{
			// LastEmoteId is not set here; the opponent controller stores the id before it calls
			// this.
			this.OnEmote.Call(id);
		}
	}
}
