/*
 * Drives the opponent's Player from messages that arrive on the real-time connection. The "uri"
 * value in each message selects the action. A message that also has a "retry" key instead means
 * this client's own request failed, and the Retry coroutine waits about a second and then resends
 * that request through the room's own controller. After BattleStart, stopReceive drops every later
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Wizard.RoomMatch
{
	public class PlayerControllerForOpponent : PlayerController
	{
		private const float RETRY_INTERVAL = 1f;

		protected RealTimeNetworkAgent m_roomNetwork;

		/// <summary>
		/// Once this is true, OnReceived ignores all input. BattleStart sets it, and other code can
		/// also set it because it is public.
		/// </summary>
		public bool stopReceive = false;

		public PlayerControllerForOpponent(Player target, RealTimeNetworkAgent roomNetwork, RoomConnectController room) : base(target, room)
		{
			this.m_roomNetwork = roomNetwork;
			// Plain assignment replaces any earlier handler, so only this controller receives the
			// agent's events.
			this.m_roomNetwork.OnReceivedEvent = OnReceived;
		}

		public void SetNetworkAgent(RealTimeNetworkAgent in_Agent)
		{
			this.m_roomNetwork = in_Agent;
			this.m_roomNetwork.OnReceivedEvent = OnReceived;
		}

		public void OnReceived(Dictionary<string, object> received)
		{
			if (stopReceive == true)
			{
				return;
			}

			// Every message must have "uri". Uris not listed here are ignored.
			switch (received["uri"].ToString())
			{
				case "RoomEntry":
					// A retry marker means this client's own entry failed, not that the opponent
					// entered.
					if (received.ContainsKey("retry") == true)
					{
						UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
					}
					else
					{
						// Values are read through ToString, and numbers go through Int32.Parse, so
						// a missing key or non-numeric text throws. isFriend 1 becomes true and
						// any other number becomes false.
						this.Target.Name = received["userName"].ToString();
						this.Target.Emblem = Int32.Parse(received["emblemId"].ToString());
						this.Target.Degree = Int32.Parse(received["degreeId"].ToString());
						this.Target.Country = received["countryCode"].ToString();
						this.Target.Rank = Int32.Parse(received["rank"].ToString());
						this.Target.IsFriend = Int32.Parse(received["isFriend"].ToString()) == 1 ? true : false;
						this.Target.ViewerId = Int32.Parse(received["oppoId"].ToString());
						// base calls skip any override and only update Target, which raises its
						// callback. The room id of 0 is never read.
						base.EnterRoomServer(0);
					}
					break;
				case "DeckSelect":
					// Deck open and close messages never carry a retry branch.
					base.SelectDeckOpen();
					break;
				case "DeckConfirm":
					base.SelectDeckClose();
					break;
				case "SetupComplete":
					if (received.ContainsKey("retry") == true)
					{
						UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
					}
					else
					{
						base.Ready();
					}
                    break;
				case "SetupCancel":
					if (received.ContainsKey("retry") == true)
					{
						UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
					}
					else
					{
						base.CancelReady();
					}
					break;
				case "BattleStart":
					base.StartBattle();
					// The flag is set after the event, so handlers run first; later messages,
					// emotes included, are dropped.
					this.stopReceive = true;
					break;
				case "Kick":
					if (received.ContainsKey("retry") == true)
					{
						UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
					}
					else
					{
						base.KickRoom();
					}
					break;
                case "Leave":
                    if (received.ContainsKey("retry") == true)
                    {
                        UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
                    }
                    else
                    {
                        base.ExitRoom(0);
                    }
					break;
				case "Release":
					if (received.ContainsKey("retry") == true)
					{
						UIManager.GetInstance().StartCoroutine(Retry(received["uri"].ToString()));
					}
					else
					{
						base.CloseRoom();
					}
					break;
				case EMOTE_URI:
					// For {"chatStamp":{"stamp":"3"}}, id becomes 3. If chatStamp is not a
					// dictionary, stamp is null and the next line throws.
					var stamp = received[EMOTE_RECEIVE_KEY] as Dictionary<string, object>;
					var id = Int32.Parse(stamp[EMOTE_ID_KEY].ToString());
					// The id is stored before the event, so listeners can read LastEmoteId.
					this.Target.LastEmoteId = id;
					base.Emote(id);
					break;
			}
		}
		
		#region リトライ処理

		/// <summary>
		/// Retry用コルーチン
		/// </summary>
		/// <param name="inRetryUrl">接続失敗したURIを渡してください</param>
		/// <returns></returns>
		private IEnumerator Retry(string inRetryUrl)
		{
			// Time is summed from frame deltas. At 60 fps, about 60 frames pass before the total
			// reaches 1.
			float time = 0;

			// The loop yields once per frame, resends once when the interval is reached, then
			// ends. Each retry message starts its own coroutine.
			while (true)
			{
				// 時間計測
				time += UnityEngine.Time.deltaTime;

				// 指定のインターバル以上溜まったらリトライ
				if (time >= RETRY_INTERVAL)
				{
					switch(inRetryUrl)
					{
						// The resend goes through the room's own controller (OwnCtrl), not this
						// opponent controller, and RoomID is read when the resend happens. Uris
						// not listed here are never resent.
						case "RoomEntry": this.m_room.OwnCtrl.EnterRoomServer(this.m_room.RoomID); break;
						case "SetupComplete": this.m_room.OwnCtrl.Ready(); break;
						case "SetupCancel": this.m_room.OwnCtrl.CancelReady(); break;
						case "Kick": this.m_room.OwnCtrl.KickRoom(); break;
						case "Leave": this.m_room.OwnCtrl.ExitRoom(0); break;
						case "Release": this.m_room.OwnCtrl.CloseRoom(); break;
					}
					break;
				}
				else
				{
					yield return null;
				}
			}
		}

		#endregion
	}
}
