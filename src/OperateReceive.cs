// Stands for carrying out received network messages: the opponent's turns, plays, attacks and evolutions, the mulligan exchange, emotes and the end of the battle.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle.View.Vfx;
using NetworkDataURI = RealTimeNetworkBattleAgent.NetworkDataURI;
using DataType = NetworkBattleReceiver.NetworkBattleDataType;

public class OperateReceive
{
	protected readonly NetworkBattleManagerBase battleMgr;
	protected readonly OperateMgr operateMgr;
	protected readonly NetworkBattleData networkBattleData;
	protected readonly List<RegisterActionBase> registerCardList;
	private readonly BattleMgrBase _battleMgr;
	private readonly NetworkBattleMgr _networkBattleMgr;
	protected readonly ReceiverPlayHand receiver;

	public event Func<VfxBase> OnEndMulligan;
	public event Func<List<int>, VfxBase> OnReceiveOpponentMulligan;
	public event Func<List<int>, VfxBase> OnReceivePlayerMulligan;

	public OperateReceive(NetworkBattleMgr mgr, OperateMgr operate, NetworkBattleData managementReceive)
	{
		_battleMgr = mgr;
		_networkBattleMgr = mgr;
		operateMgr = operate;
		networkBattleData = managementReceive;
		registerCardList = new List<RegisterActionBase>();
	}

	public OperateReceive(NetworkBattleManagerBase mgr, List<RegisterActionBase> registerCardList, OperateMgr operate, NetworkBattleData managementReceive)
	{
		_battleMgr = mgr;
		battleMgr = mgr;
		operateMgr = operate;
		networkBattleData = managementReceive;
		this.registerCardList = registerCardList;
		receiver = new ReceiverPlayHand(operate, mgr, managementReceive);
	}

	// Carries out the message held by the battle data; isPlayer tells a message about the local player's own actions (watching).
	public virtual VfxBase StartOperate(bool isPlayer = false)
	{
		NetworkBattleReceiver.ReceiveData data = networkBattleData.GetReceiveData();
		var seq = SequentialVfxPlayer.Create();
		bool actorIsPlayer = isPlayer;
		switch (data.dataUri)
		{
		case NetworkDataURI.FirstCard:
			seq.Register(OperateOppoMulligan(data));
			break;
		case NetworkDataURI.Ready:
			seq.Register(OperateOppoMulligan(data));
			seq.Register(OnEndMulliganCall());
			break;
		case NetworkDataURI.TurnStart:
			// The opponent's turn starts from its message, unless this side started it already: the battle's start, or a resumed
			// battle's replayed turn end (the message came after the quit).
			if (actorIsPlayer || !_battleMgr.BattleEnemy.IsSelfTurn)
			{
				seq.Register(actorIsPlayer ? _battleMgr.ControlTurnStart() : _battleMgr.ControlTurnStartOpponent());
			}
			break;
		case NetworkDataURI.TurnEndActions:
			networkBattleData.isReceiveTurnEndAction = true;
			operateMgr.TurnEndOperation(actorIsPlayer);
			break;
		case NetworkDataURI.TurnEnd:
			if (!networkBattleData.isReceiveTurnEndAction)
			{
				operateMgr.TurnEndOperation(actorIsPlayer);
			}
			networkBattleData.isReceiveTurnEndAction = false;
			break;
		case NetworkDataURI.TurnEndOppo:
			operateMgr.PlayerTurnEnd(true);
			break;
		case NetworkDataURI.PlayHand:
		case NetworkDataURI.PlayHandActions:
			seq.Register(OperatePlay(data, actorIsPlayer));
			break;
		case NetworkDataURI.PlayActions:
			seq.Register(OperateAction(data, actorIsPlayer));
			break;
		case NetworkDataURI.ChatStamp:
			BattlePlayerBase stamper = _battleMgr.GetBattlePlayer(actorIsPlayer);
			var type = (ClassCharaPrm.EmotionType)data.oppoChatStamp;
			if (stamper.Emotion != null && !ClassCharaPrm.IsEvolutionEmotionType(type))
			{
				ImmediateVfxMgr.GetInstance().Register(stamper.Emotion.PlayEmotion(type, 1.5f));
			}
			break;
		case NetworkDataURI.Retire:
			ReceiveRetire(data.retireWin);
			break;
		case NetworkDataURI.BattleFinish:
			if (battleMgr != null)
			{
				battleMgr.FinishBattleSend(string.Empty, data.retireWin);
			}
			else
			{
				_networkBattleMgr.FinishBattleSend();
			}
			break;
		}
		return seq;
	}

	// The received play: the card is played for its owner, the chosen target is given to its skill, then the echo goes back.
	private VfxBase OperatePlay(NetworkBattleReceiver.ReceiveData data, bool isPlayer)
	{
		BattleCardBase card = FindCard(isPlayer, networkBattleData.GetPlayCardIndex());
		if (card == null)
		{
			return NullVfx.GetInstance();
		}
		int playIndex = card.Index;
		var seq = SequentialVfxPlayer.Create();
		seq.Register(operateMgr.SetCard(card, isPlayer));
		BattleCardBase target = FindTarget(data);
		if (target != null)
		{
			seq.Register(operateMgr.BattleCardSelect(card, target, isPlayer));
		}
		seq.Register(InstantVfx.Create(() =>
		{
			if (_networkBattleMgr != null)
			{
				_networkBattleMgr.SendEcho(playIndex);
			}
			else
			{
				networkBattleData.isEchoWait = false;
			}
		}));
		return seq;
	}

	// The received attack or evolution (with its chosen target).
	private VfxBase OperateAction(NetworkBattleReceiver.ReceiveData data, bool isPlayer)
	{
		BattleCardBase card = FindCard(isPlayer, data.playCardIndex);
		BattleCardBase target = FindTarget(data);
		if (card == null)
		{
			return NullVfx.GetInstance();
		}
		switch (data.actionType)
		{
		case DataType.ATKDATA:
			return operateMgr.Attack(card, target, isPlayer);
		case DataType.EVOLDATA:
			return operateMgr.Evolution(card, isPlayer, false);
		case DataType.EVOLDATASEL:
			return SequentialVfxPlayer.Create(operateMgr.Evolution(card, isPlayer, false), operateMgr.BattleCardSelect(card, target, isPlayer));
		default:
			return NullVfx.GetInstance();
		}
	}

	// The opponent's redraw arrives once; it is replayed by the mulligan phase.
	protected virtual VfxBase OperateOppoMulligan(NetworkBattleReceiver.ReceiveData receiveData)
	{
		if (networkBattleData.isOppoMulliganEnd || receiveData.opponentMulliganAfterCardIndices == null || receiveData.opponentMulliganAfterCardIndices.Count == 0)
		{
			return NullVfx.GetInstance();
		}
		networkBattleData.isOppoMulliganEnd = true;
		return OnReceiveOpponentMulliganCall(receiveData.opponentMulliganAfterCardIndices);
	}

	protected VfxBase OnEndMulliganCall()
	{
		return OnEndMulligan.GetAllFuncVfxResults();
	}

	protected VfxBase OnReceiveOpponentMulliganCall(List<int> mulliganAfterCardIndexes)
	{
		return OnReceiveOpponentMulligan.GetAllFuncVfxResults(mulliganAfterCardIndexes);
	}

	protected VfxBase OnReceivePlayerMulliganCall(List<int> mulliganAfterCardIndexes)
	{
		return OnReceivePlayerMulligan.GetAllFuncVfxResults(mulliganAfterCardIndexes);
	}

	// The server's end judgement: a nonzero type ends the battle as a loss for the local player.
	protected void JudgeEndTypeToLose(int judgeEndType)
	{
		if (judgeEndType != 0 && battleMgr != null)
		{
			battleMgr.FinishBattleSend("JudgeEnd" + judgeEndType, false);
		}
	}

	private void ReceiveRetire(bool isWin)
	{
		if (battleMgr != null)
		{
			battleMgr.ReceiveRetire(isWin);
		}
		else
		{
			_networkBattleMgr.ReceiveRetire(isWin);
		}
	}

	private BattleCardBase FindCard(bool isPlayer, int index)
	{
		return _battleMgr.GetBattlePlayer(isPlayer).AllCards.FirstOrDefault(c => c.Index == index);
	}

	// The chosen target sent with an action: its index and whether it belongs to the sender.
	private BattleCardBase FindTarget(NetworkBattleReceiver.ReceiveData data)
	{
		string indexKey = RealTimeNetworkBattleAgent.NetworkPram.targetIdx.ToString();
		string selfKey = RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString();
		if (data.oppoActions == null || !data.oppoActions.ContainsKey(indexKey))
		{
			return null;
		}
		int index = Convert.ToInt32(data.oppoActions[indexKey]);
		bool senderOwnsTarget = data.oppoActions.ContainsKey(selfKey) && Convert.ToInt32(data.oppoActions[selfKey]) == 1;
		return FindCard(!senderOwnsTarget, index);
	}
}
