/*
 * Plays back a recorded battle message list through the watch-mode receiver, following the replay
 * pause, step and skip controls. Incoming play lists are sorted into a stock buffer. A per-frame
 * coroutine takes the front message only when its sequence number is one past the last one played.
 * It then waits a computed delay, dispatches the message, and records and removes it. Stop ends
 * that coroutine.
 */
using System;
using Cute;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using Wizard.Replay;

namespace Wizard.RoomMatch
{
/*----------------------------------------------------------------*/
/// <summary>
/// リプレイ再生用のデータハンドラ。WatchDataHandlerを継承している
/// </summary>
/*----------------------------------------------------------------*/
	public class ReplayDataHandler : WatchDataHandler
	{
        private NetworkReplayBattleMgr       _networkReplayBattleMgr;

		public ReplayDataHandler( NetworkWatchBattleMgr nBattleMgr, RoomConnectController room, float waitTime ) : base( nBattleMgr, room, waitTime )
		{
			
		}

		protected override void Setup( NetworkWatchBattleMgr nBattleMgr, RoomConnectController room, float waitTime )
		{
			_networkBattleMgr = nBattleMgr;
			this._constWaitTime = waitTime;
            // If the current battle manager is a replay manager, it supplies the pause, step and
            // skip flags; if it is not, those controls are ignored.
            _networkReplayBattleMgr = BattleMgrBase.GetIns() as NetworkReplayBattleMgr;

			// The coroutine handle is kept so that Stop can end it.
			_coroutineInBattle = UIManager.GetInstance().StartCoroutine( this.StockDataPlayer() );
		}

		public override void Stop()
		{
			UIManager.GetInstance().StopCoroutine( _coroutineInBattle );
		}

		protected override void ParseBattleWatchData( Dictionary<string, object> received )
		{
			object receivedMessageValue;
			if ( received.TryGetValue( "playlist", out receivedMessageValue ) )
			{
				var playList = receivedMessageValue as List<object>;

				if ( playList != null )
				{
					for ( int index = 0; index < playList.Count; index++ )
					{
						var data = playList[ index ] as Dictionary<string, object>;

						// receivedMaxSequenceNum tracks the highest seq seen; for example, entries
						// 3, 7 and 5 leave it at 7.
						int seq = int.Parse( data[ "seq" ].ToString() );

						if ( receivedMaxSequenceNum < seq )
						{
							receivedMaxSequenceNum = int.Parse( data[ "seq" ].ToString() );
						}

						// Only entries that CheckStockData accepts enter the buffer.
						if ( stockReceiveMessageMgr.CheckStockData( data ) )
						{
							stockReceiveMessageMgr.StockData( data );
						}
					}
				}

				return;
			}
		}

		/// <summary>
		/// 受信バッファ（リスト）の0番のデータが、順番どおりの
		/// SequenceNumberになるまでWaitする
		/// 
		/// SequenceNumberが順番どおりになっていれば、
		/// リストの0番のデータを取り出し、取り出したデータを
		/// 受信処理に渡す
		/// 
		/// Waitの時間はGetCulculateWaitTimeで算出
		/// </summary>
		protected override IEnumerator StockDataPlayer()
		{
			while ( true )
			{
				// While the agent reports that it cannot play received data, or the battle still plays
				// its effects (the opening before the mulligan, the last move), nothing is taken from the buffer.
				if ( ToolboxGame.RealTimeNetworkBattle && !ToolboxGame.RealTimeNetworkBattle.IsPlayReceiveDataOk( null ) || !_networkBattleMgr.VfxMgr.IsEnd )
				{
					yield return null;
					continue;
				}

				var check = stockReceiveMessageMgr.GetFrontData ();

				if( check != null && _networkReplayBattleMgr != null && _networkReplayBattleMgr.isStopReplay == true )
				{
					// When paused without a step request, it waits one frame and tries again.
					if( _networkReplayBattleMgr.isForwardReplay == false )
					{
						yield return null;
						continue;	
					}
					else
					{
						string keyReplay = check.FirstOrDefault( f => f.Key == DATA_PARAM_URI ).Value.ToString();

		                RealTimeNetworkBattleAgent.NetworkDataURI uriReplay = ( RealTimeNetworkBattleAgent.NetworkDataURI )Enum.Parse( typeof( RealTimeNetworkBattleAgent.NetworkDataURI ), keyReplay );


						// A step clears the forward flag on the first message that is not TurnEnd
						// or BattleStart. One step therefore plays through those markers and then
						// one further action.
						if( uriReplay != RealTimeNetworkBattleAgent.NetworkDataURI.TurnEnd &&	
							uriReplay != RealTimeNetworkBattleAgent.NetworkDataURI.BattleStart	)
						{
							_networkReplayBattleMgr.isForwardReplay = false;
						}
					}
				}
				
				// Messages play strictly in order. With SequenceAlreadyNumber at 4, a front seq of
				// 5 plays, while a front seq of 6 waits frame by frame until 5 is at the front.
				if ( check != null &&
					stockReceiveMessageMgr.GetSequenceNumber( check ) == stockReceiveMessageMgr.SequenceAlreadyNumber + 1 )
				{
					float waittime = GetCulculateWaitTime();

					yield return new WaitForSeconds( waittime );

					bool player = isOwner( check[ DATA_PARAM_VID ].ToString() );

					string key = check.FirstOrDefault( f => f.Key == DATA_PARAM_URI ).Value.ToString();

        			RealTimeNetworkBattleAgent.NetworkDataURI uri = ( RealTimeNetworkBattleAgent.NetworkDataURI )Enum.Parse( typeof( RealTimeNetworkBattleAgent.NetworkDataURI ), key );
					
					// Skip mode ends when a TurnEnd or BattleFinish message is reached, and normal
					// playback resumes after that.
					if( _networkReplayBattleMgr != null && _networkReplayBattleMgr.isSkipReplay == true )
					{
						if (uri == RealTimeNetworkBattleAgent.NetworkDataURI.TurnEnd || 
							uri == RealTimeNetworkBattleAgent.NetworkDataURI.BattleFinish )
						{
							_networkReplayBattleMgr.ResetSkipStatus();
						}
					}

					_networkBattleMgr.GetNetworkBattleReceiver().ReceivedMessage( uri, true, check, player, this );
					// The sequence is recorded before the message is removed, so the next loop
					// accepts the following number.
					stockReceiveMessageMgr.UpdateSequenceAlreadyNumber( check );						
					stockReceiveMessageMgr.RemoveSelectData( check );

				}

				yield return null;
			}
		}

	}
}
