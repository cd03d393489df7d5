// Stands for the sending side of a network battle: each local action becomes a message (with the card moves it caused) emitted to the battle server.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using NetworkDataURI = RealTimeNetworkBattleAgent.NetworkDataURI;

public class NetworkBattleSender
{
	private readonly BattleMgrBase _battleMgr;
	private readonly List<RegisterActionBase> _registerCardList;
	private readonly List<RegisteUnapproved> _registerUnapprovedList;
	private readonly NetworkBattleData _networkBattleData;
	private readonly NetworkConsistency _networkConsistency;

	public NetworkBattleSender(BattleMgrBase battleMgr, List<RegisterActionBase> registerCardList, List<RegisteUnapproved> registerUnapprovedList, NetworkBattleData networkBattleData, NetworkConsistency networkConsistency)
	{
		_battleMgr = battleMgr;
		_registerCardList = registerCardList;
		_registerUnapprovedList = registerUnapprovedList;
		_networkBattleData = networkBattleData;
		_networkConsistency = networkConsistency;
	}

	// Card moves or unconfirmed cards are waiting to go out with the next message.
	public bool IsExistSendObj()
	{
		return _registerCardList.Count > 0 || _registerUnapprovedList.Count > 0;
	}

	public void SendTurnStart()
	{
		Emit(NetworkDataURI.TurnStart, new Dictionary<string, object>());
	}

	// The moves of the turn's end go first; the plain turn end follows on the server's ack.
	public void SendTurnEndAction()
	{
		Emit(NetworkDataURI.TurnEndActions, WithMoves(new Dictionary<string, object>()));
	}

	public void SendTurnEnd()
	{
		Emit(NetworkDataURI.TurnEnd, WithMoves(new Dictionary<string, object>()));
	}

	// The opponent let its turn run out; the server passes the turn on.
	public void SendTurnEndOppo()
	{
		Emit(NetworkDataURI.TurnEndOppo, new Dictionary<string, object>());
	}

	public void SendTouch(int index, bool isPlayer)
	{
		Emit(NetworkDataURI.Touch, new Dictionary<string, object> { { "idx", index }, { "isSelf", isPlayer ? 1 : 0 } }, false);
	}

	public void SendRetire()
	{
		Emit(NetworkDataURI.Retire, new Dictionary<string, object>());
	}

	// The hand after the mulligan, as card indices.
	public void SendReadyInfo(IList<int> handIndexList)
	{
		Emit(NetworkDataURI.Ready, new Dictionary<string, object> { { "firstCard", handIndexList.Cast<object>().ToList() } });
	}

	public void SendPlayCard(BattleCardBase playCard, BattleCardBase selectCard)
	{
		var info = WithMoves(new Dictionary<string, object> { { "playIdx", playCard.Index } });
		AddTarget(info, selectCard);
		Emit(IsExistSendObj() ? NetworkDataURI.PlayHandActions : NetworkDataURI.PlayHand, info);
	}

	public void SendEvolData(BattleCardBase evolveCard, BattleCardBase selectCard)
	{
		var type = (selectCard == null) ? NetworkBattleReceiver.NetworkBattleDataType.EVOLDATA : NetworkBattleReceiver.NetworkBattleDataType.EVOLDATASEL;
		var info = WithMoves(new Dictionary<string, object> { { "playIdx", evolveCard.Index }, { "type", (int)type } });
		AddTarget(info, selectCard);
		Emit(NetworkDataURI.PlayActions, info);
	}

	public void SendAtkData(BattleCardBase attackCard, BattleCardBase targetCard)
	{
		var info = WithMoves(new Dictionary<string, object> { { "playIdx", attackCard.Index }, { "type", (int)NetworkBattleReceiver.NetworkBattleDataType.ATKDATA } });
		AddTarget(info, targetCard);
		Emit(NetworkDataURI.PlayActions, info);
	}

	// The opponent's play was carried out here: its index goes back and new messages may be taken again.
	public void SendEcho(int playIndex, NetworkBattleReceiver.ReceiveData receiveData)
	{
		var info = new Dictionary<string, object> { { "playIdx", playIndex } };
		if (receiveData != null)
		{
			info["idx"] = receiveData.idx;
		}
		Emit(NetworkDataURI.Echo, info);
		_networkBattleData.isEchoWait = false;
		// the played message leaves the receive stock now that its play is done (else it would be played again)
		if (ToolboxGame.RealTimeNetworkBattle != null)
		{
			ToolboxGame.RealTimeNetworkBattle.UpdateReceiveSequence();
		}
	}

	public void SendChatStamp(string stamp)
	{
		Emit(NetworkDataURI.ChatStamp, new Dictionary<string, object> { { "chatStamp", new Dictionary<string, object> { { "stamp", int.Parse(stamp) } } } });
	}

	public void SendBattleFinish()
	{
		var networkBattleMgr = _battleMgr as NetworkBattleMgr;
		int status = (networkBattleMgr != null) ? networkBattleMgr.GetbattleFinishStatus() : (int)TaskManager.BattleFinishStatus.NotFinish;
		Emit(NetworkDataURI.BattleFinish, new Dictionary<string, object> { { "battleFinish", new Dictionary<string, object> { { "result", status } } } });
	}

	// The state both clients must agree on at the end, from the consistency data.
	public void SendJudge()
	{
		Emit(NetworkDataURI.Judge, _networkConsistency.MakeJudgeData());
	}

	private static void AddTarget(Dictionary<string, object> info, BattleCardBase target)
	{
		if (target == null)
		{
			return;
		}
		var entry = new Dictionary<string, object>
		{
			{ RealTimeNetworkBattleAgent.NetworkPram.targetIdx.ToString(), target.Index },
			{ RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), target.IsPlayer ? 1 : 0 },
		};
		info["oppoTargetList"] = new List<object> { entry };
	}

	// The queued card moves and unconfirmed cards go into the message and are cleared.
	private Dictionary<string, object> WithMoves(Dictionary<string, object> info)
	{
		AddKnownList(info); // needed by NetworkBattleReceiver ("knownList"): the opponent learns the ids of the cards revealed
		if (_registerCardList.Count > 0)
		{
			info["moveList"] = _registerCardList.Select(r => (object)r.MakeSendData()).ToList();
			_registerCardList.Clear();
		}
		if (_registerUnapprovedList.Count > 0)
		{
			info["uList"] = _registerUnapprovedList.Select(r => (object)r.MakeSendData()).ToList();
			_registerUnapprovedList.Clear();
		}
		return info;
	}

	// needed by NetworkBattleReceiver: the played card and the own cards moved from hand or deck into public zones,
	// with card id and cost, keyed like the receiver reads them; isSelf 1 marks the sender's own card.
	private void AddKnownList(Dictionary<string, object> info)
	{
		var cards = new List<BattleCardBase>();
		object playIdx;
		if (!info.ContainsKey("type") && info.TryGetValue("playIdx", out playIdx))
		{
			BattleCardBase played = NetworkBattleTool.GetIndexToCardBase(_battleMgr, _battleMgr.BattlePlayer, (int)playIdx);
			if (played != null)
			{
				cards.Add(played);
			}
		}
		foreach (var move in _registerCardList.OfType<RegisterStateChangeCard>())
		{
			bool fromHidden = move.fromPlaceState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand || move.fromPlaceState == RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock;
			bool toPublic = move.toPlaceState != RealTimeNetworkBattleAgent.NetworkCardPlaceState.Hand && move.toPlaceState != RealTimeNetworkBattleAgent.NetworkCardPlaceState.Stock;
			if (move.stateCard != null && move.stateCard.IsPlayer && fromHidden && toPublic && !cards.Contains(move.stateCard))
			{
				cards.Add(move.stateCard);
			}
		}
		if (cards.Count == 0)
		{
			return;
		}
		info["knownList"] = cards.Select(c => (object)new Dictionary<string, object>
		{
			{ RealTimeNetworkBattleAgent.MoveListParam.idx.ToString(), c.Index },
			{ RealTimeNetworkBattleAgent.MoveListParam.card_id.ToString(), c.CardId },
			{ RealTimeNetworkBattleAgent.MoveListParam.to.ToString(), (int)NetworkBattleTool.GetCardPlaceState(_battleMgr.BattlePlayer, c.Index) },
			{ RealTimeNetworkBattleAgent.MoveListParam.isSelf.ToString(), 1 },
			{ RealTimeNetworkBattleAgent.MoveListParam.cost.ToString(), c.Cost },
		}).ToList();
	}

	// Each sent message moves the own timers and trace log (SendIntervalTrigger), as each received one does the opponent's.
	private void Emit(NetworkDataURI uri, Dictionary<string, object> info, bool isGetableAck = true)
	{
		if (ToolboxGame.RealTimeNetworkBattle != null)
		{
			ToolboxGame.RealTimeNetworkBattle.EmitMsgPack(uri, info, null, isGetableAck);
			var networkBattleMgr = _battleMgr as NetworkBattleMgr;
			if (networkBattleMgr != null)
			{
				SendIntervalTrigger.SendDataCheck(networkBattleMgr, uri);
			}
		}
	}
}
