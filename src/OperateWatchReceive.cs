/*
 * Turns one received watch update into board actions and effects. StartOperate reads the current
 * receive data and dispatches on its URI to mulligan, turn, card-play, action, result, chat stamp
 * and shutdown handling for the side given by isPlayer. Effects are collected into one sequential
 * player that it returns, while some steps run immediately instead. The registered card list is
 * cleared after every update. Mulligan handling applies at most once per side, guarded by end
 * flags on the shared network battle data.
 */
using System.Collections.Generic;

using Wizard;
using Wizard.Battle.View.Vfx;

/// <summary>
/// 観戦用ネットワーク対戦での受信
/// </summary>
public class OperateWatchReceive : OperateReceive
{
	public OperateWatchReceive(NetworkBattleManagerBase mgr, List<RegisterActionBase> registerCardList, OperateMgr operate, NetworkBattleData managementReceive) : base(mgr, registerCardList, operate, managementReceive){}

	public override VfxBase StartOperate(bool isPlayer = false)
	{
		NetworkBattleReceiver.ReceiveData data = this.networkBattleData.GetReceiveData();
		SequentialVfxPlayer seqVfx = SequentialVfxPlayer.Create();
		switch(data.dataUri)
		{
			case RealTimeNetworkBattleAgent.NetworkDataURI.FirstCard: // 最初のマリガン
				if(isPlayer)
				{
					seqVfx.Register(this.OperatePlayerMulligan(data));
				}
				else
				{
					seqVfx.Register(this.OperateOppoMulligan(data));
				}

				break;
			// Ready runs the same mulligan step, which does nothing for a side already marked
			// done, and then queues the mulligan end call.
			case RealTimeNetworkBattleAgent.NetworkDataURI.Ready:
				if(isPlayer)
				{
					seqVfx.Register(this.OperatePlayerMulligan(data));
				}
				else
				{
					seqVfx.Register(this.OperateOppoMulligan(data));
				}
                seqVfx.Register(this.OnEndMulliganCall());
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnStart: // ターン開始
				if(isPlayer)
				{
					battleMgr.NetworkControlTurnStart();
				}
				else
				{
					battleMgr.NetworkControlTurnStartOpponent();
				}
				break;
			// Running the turn-end operation here sets a flag so the following TurnEnd does not
			// run it a second time; TurnEnd clears the flag either way.
			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnEndActions:
				networkBattleData.isReceiveTurnEndAction = true;
				this.operateMgr.TurnEndOperation(isPlayer);
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnEnd: // ターン終了
				if(!networkBattleData.isReceiveTurnEndAction)
				{
					this.operateMgr.TurnEndOperation(isPlayer);
				}
				networkBattleData.isReceiveTurnEndAction = false;
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.TurnEndOppo: // ターン終了
				operateMgr.PlayerTurnEnd(false);
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand: // カード使用
			case RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions: // カード使用
				// The card index and actions are prepared at once, but the play itself is wrapped
				// in an InstantVfx so it runs in order with the other queued effects.
				int playCardIndex = networkBattleData.GetPlayCardIndex();
				if(isPlayer)
				{
					receiver.ReadySetting(playCardIndex, data.playActions);
                    // PlayHand plays the card from the given battle player, while PlayHandActions
                    // only plays the prepared actions.
                    if(data.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand)
                    {
                        seqVfx.Register(InstantVfx.Create(()=>
                        {
      						receiver.Play(battleMgr.BattlePlayer, isPlayer);
                        }));
                    }
                    else if(data.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions)
                    {
                        seqVfx.Register(InstantVfx.Create(()=>
                        {
                            receiver.PlayAction(isPlayer);
                        }));
                    }
				}
				else
				{
					receiver.ReadySetting(playCardIndex, data.oppoActions);
                    if(data.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand)
                    {
                        seqVfx.Register(InstantVfx.Create(()=>
                        {
                            receiver.Play(battleMgr.BattleEnemy, isPlayer);
                        }));
                    }
                    else if(data.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions)
                    {
                        seqVfx.Register(InstantVfx.Create(()=>
                        {
                            receiver.PlayAction(isPlayer);
                        }));
                    }
				}
				break;
			// Actions run at once here rather than through the returned sequence.
			case RealTimeNetworkBattleAgent.NetworkDataURI.PlayActions: // アクション使用
				ReceiverPlayActions rpa = null;
				if(isPlayer)
				{
					rpa = new ReceiverPlayActions(operateMgr, battleMgr, data.playActions, data.playCardIndex, data.actionType);
				}
				else
				{
					rpa = new ReceiverPlayActions(operateMgr, battleMgr, data.oppoActions, data.playCardIndex, data.actionType);
				}
				rpa.Play(isPlayer);
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.SpecialWin: // 相手による勝敗確定
				// isWin is inverted for the opponent side, e.g. isWin true gives
				// ReceiveSpecialWin(false).
				bool win = data.isWin;
				if(isPlayer)
				{
					battleMgr.ReceiveSpecialWin(win);
				}
				else
				{
					battleMgr.ReceiveSpecialWin(!win);
				}
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.Retire: // 相手が降参
				battleMgr.ReceiveRetire( isPlayer);
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.ChatStamp:
				if(isPlayer)
				{
					ClassCharaPrm.EmotionType type = (ClassCharaPrm.EmotionType)data.playChatStamp;
					// Evolution emotion types are not shown; any other stamp plays for 1.5 seconds
					// through the immediate effect manager, outside the returned sequence.
					if(ClassCharaPrm.IsEvolutionEmotionType(type)==false)
					{
						VfxBase vfx = battleMgr.BattlePlayer.Emotion.PlayEmotion(type, 1.5f);
						ImmediateVfxMgr.GetInstance().Register(vfx);
					}
				}
				else
				{
					ClassCharaPrm.EmotionType type = (ClassCharaPrm.EmotionType)data.oppoChatStamp;
					if(ClassCharaPrm.IsEvolutionEmotionType(type)==false)
					{
						VfxBase vfx = battleMgr.BattleEnemy.Emotion.PlayEmotion(type, 1.5f);
						ImmediateVfxMgr.GetInstance().Register(vfx);
					}
				}
				break;
			case RealTimeNetworkBattleAgent.NetworkDataURI.End:
				JudgeEndTypeToLose(data.judgeEndType);
				break;
            case RealTimeNetworkBattleAgent.NetworkDataURI.Touch:
                // タッチ 通信維持用通信
                break;
            case RealTimeNetworkBattleAgent.NetworkDataURI.BattleFinish:
                battleMgr.FinishBattleSend( string.Empty, isPlayer);
                break;
            case RealTimeNetworkBattleAgent.NetworkDataURI.Maintenance:
                // メンテナンス
                Wizard.ToolboxGame.RealTimeNetworkBattle.StopNetworkBattle(false);
                Wizard.ToolboxGame.RealTimeNetworkBattle.CallMaintenanceError();
                Wizard.ToolboxGame.RealTimeNetworkBattle.DestroyObj();
                break;
			default:
				break;
		}

		// Runs for every URI, including unhandled ones, before the sequence is returned.
		battleMgr.ClearRegisterCardList();
		return seqVfx;
	}

	/// <summary>
	/// Returns NullVfx when the opponent mulligan is already done or no result has arrived. The end
	/// flag is set only when a non-empty result is applied, so an empty FirstCard still lets a
	/// later Ready apply it.
	/// </summary>
	protected override VfxBase OperateOppoMulligan(NetworkBattleReceiver.ReceiveData receiveData)
	{
		if(networkBattleData.isOppoMulliganEnd)
		{
			return NullVfx.GetInstance();
		}
		if(receiveData.opponentMulliganAfterCardIndices != null && receiveData.opponentMulliganAfterCardIndices.Count >= 1)
		{
			this.networkBattleData.isOppoMulliganEnd = true;
			return this.OnReceiveOpponentMulliganCall(receiveData.opponentMulliganAfterCardIndices);
		}
		return NullVfx.GetInstance();
	}

	/// <summary>
	/// Player-side counterpart of OperateOppoMulligan, with the same once-only rule under
	/// isPlayerMulliganEnd.
	/// </summary>
	private VfxBase OperatePlayerMulligan(NetworkBattleReceiver.ReceiveData receiveData)
	{
		if(networkBattleData.isPlayerMulliganEnd)
		{
			return NullVfx.GetInstance();
		}
		if(receiveData.playerMulliganAfterCardIndices != null && receiveData.playerMulliganAfterCardIndices.Count >= 1)
		{
			this.networkBattleData.isPlayerMulliganEnd = true;
			return this.OnReceivePlayerMulliganCall(receiveData.playerMulliganAfterCardIndices);
		}
        return NullVfx.GetInstance();
	}
}
