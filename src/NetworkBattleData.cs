// Stands for the state of the received network data: the message being carried out, the opponent's revealed and unconfirmed cards, and the mulligan, turn-end and echo flags.
using System.Collections.Generic;

public class NetworkBattleData
{
	protected readonly BattleMgrBase _battleMgr;
	protected NetworkBattleReceiver.ReceiveData receiveData;

	public ReadDataManager unapprovedReadManager = new ReadDataManager();
	public ReadDataManager knownReadManager = new ReadDataManager();

	// A turn-end-with-actions message came in, so the plain turn-end that follows must not end the turn again.
	public bool isReceiveTurnEndAction;
	public bool isOppoMulliganEnd;
	public bool isPlayerMulliganEnd;

	// True from carrying out the opponent's play until its echo is sent; no new message is taken meanwhile.
	public bool isEchoWait;

	// The local player ends a turn that was an extra turn, so the next turn start is the player's again.
	public bool IsMyExtraTurn { get; private set; }

	public NetworkBattleData(BattleMgrBase battleMgr)
	{
		_battleMgr = battleMgr;
	}

	public NetworkBattleReceiver.ReceiveData GetReceiveData()
	{
		return receiveData;
	}

	public void SetReceiveData(NetworkBattleReceiver.ReceiveData data)
	{
		receiveData = data;
	}

	// The opponent's revealed and unconfirmed cards of this message are listed, so the card events can read them in order.
	public virtual void BeforeSettingReceiveData(bool isPlayer = false)
	{
		ReplaceKnownOpponentCards(); // needed by NetworkBattleSender's "knownList": the opponent's revealed cards get their real ids
		var networkBattleMgr = _battleMgr as NetworkBattleMgr;
		if (networkBattleMgr == null || receiveData == null)
		{
			return;
		}
		if (receiveData.knownCardList.Count > 0)
		{
			knownReadManager.SettingUnapprovedReadManager(networkBattleMgr, receiveData.knownCardList);
		}
		if (receiveData.unapprovedList.Count > 0)
		{
			unapprovedReadManager.SettingUnapprovedReadManager(networkBattleMgr, receiveData.unapprovedList);
		}
		isEchoWait = receiveData.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHand || receiveData.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.PlayHandActions;
	}

	// needed by BeforeSettingReceiveData: the opponent's deck holds stand-in cards until a message names them; each named card
	// still in the opponent's hand or deck is replaced, at the same index, by a card of the received id.
	private void ReplaceKnownOpponentCards()
	{
		if (receiveData == null)
		{
			return;
		}
		BattlePlayerBase opponent = _battleMgr.BattleEnemy;
		foreach (CardDataModel known in receiveData.knownCardList)
		{
			if (known.isSelf || known.CardId <= 0)
			{
				continue;
			}
			BattleCardBase original = NetworkBattleTool.GetIndexToCardBase(_battleMgr, opponent, known.Index);
			if (original == null || original.CardId == known.CardId)
			{
				continue;
			}
			bool inHand = opponent.HandCardList.Contains(original);
			int deckPosition = opponent.DeckCardList.IndexOf(original);
			if (!inHand && deckPosition < 0)
			{
				continue;
			}
			var created = _battleMgr.DynamicCreateCard(known.CardId, false, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, known.Index, true);
			if (inHand)
			{
				opponent.ReplaceInHand(original, created.Value);
				// the stand-in's view leaves the hand for the named card's
				opponent.BattleView.HandView.Replacement(original.BattleCardView, created.Value.BattleCardView, 0f);
				UnityEngine.Object.Destroy(original.BattleCardView.GameObject);
			}
			else
			{
				opponent.DeckCardList[deckPosition] = created.Value;
			}
			_battleMgr.VfxMgr.RegisterSequentialVfx(created.Vfx);
		}
	}

	// The message is done; the extra-turn mark is spent by the turn start it was waiting for.
	public void AfterSettingReceiveData()
	{
		if (receiveData != null && receiveData.dataUri == RealTimeNetworkBattleAgent.NetworkDataURI.TurnStart)
		{
			IsMyExtraTurn = false;
		}
	}

	public void OnMyExtraTurn()
	{
		IsMyExtraTurn = true;
	}

	public int GetPlayCardIndex()
	{
		return (receiveData != null) ? receiveData.playCardIndex : -1;
	}
}
