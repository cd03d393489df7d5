// Replays a card played from the hand in a received message of a watched battle (with the target sent for it) through the operation manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;

public class ReceiverPlayHand
{
	private readonly OperateMgr _operateMgr;
	private readonly BattleMgrBase _battleMgr;
	private readonly NetworkBattleData _networkBattleData;
	private int _playCardIndex;
	private Dictionary<string, object> _actions = new Dictionary<string, object>();

	public ReceiverPlayHand(OperateMgr operateMgr, BattleMgrBase battleMgr, NetworkBattleData networkBattleData)
	{
		_operateMgr = operateMgr;
		_battleMgr = battleMgr;
		_networkBattleData = networkBattleData;
	}

	public void ReadySetting(int playCardIndex, Dictionary<string, object> actions)
	{
		_playCardIndex = playCardIndex;
		_actions = actions ?? new Dictionary<string, object>();
	}

	// The card is played from the given side, the sent target is chosen, then the echo wait of the message ends.
	public void Play(BattlePlayerBase player, bool isPlayer)
	{
		BattleCardBase card = player.AllCards.FirstOrDefault(c => c.Index == _playCardIndex);
		if (card == null)
		{
			_networkBattleData.isEchoWait = false;
			return;
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(_operateMgr.SetCard(card, isPlayer));
		BattleCardBase target = FindTarget(isPlayer);
		if (target != null)
		{
			seq.Register(_operateMgr.BattleCardSelect(card, target, isPlayer));
		}
		seq.Register(InstantVfx.Create(() => _networkBattleData.isEchoWait = false));
		_battleMgr.VfxMgr.RegisterSequentialVfx(seq);
	}

	// A play that carries actions is played the same way from the acting side.
	public void PlayAction(bool isPlayer)
	{
		Play(_battleMgr.GetBattlePlayer(isPlayer), isPlayer);
	}

	// "targetIdx" names the target card; "isSelf" = 1 puts it on the acting side, anything else on the opponent's.
	private BattleCardBase FindTarget(bool isPlayer)
	{
		object index;
		if (!_actions.TryGetValue(RealTimeNetworkBattleAgent.NetworkPram.targetIdx.ToString(), out index))
		{
			return null;
		}
		object isSelf;
		bool onActingSide = _actions.TryGetValue(RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), out isSelf) && Convert.ToInt32(isSelf) == 1;
		return _battleMgr.GetBattlePlayer(onActingSide ? isPlayer : !isPlayer).AllCards.FirstOrDefault(c => c.Index == Convert.ToInt32(index));
	}
}
