// Replays one received action of a watched network battle (attack, evolution, evolution with a target, a target choice) through the operation manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;

public class ReceiverPlayActions
{
	private readonly OperateMgr _operateMgr;
	private readonly BattleMgrBase _battleMgr;
	/// <summary>
	/// The keys are the names of RealTimeNetworkBattleAgent.NetworkPram values, such as targetIdx
	/// and isSelf.
	/// </summary>
	private readonly Dictionary<string, object> _actions;
	private readonly int _playCardIndex;
	private readonly NetworkBattleReceiver.NetworkBattleDataType _actionType;

	public ReceiverPlayActions(OperateMgr operateMgr, BattleMgrBase battleMgr, Dictionary<string, object> actions, int playCardIndex, NetworkBattleReceiver.NetworkBattleDataType actionType)
	{
		_operateMgr = operateMgr;
		_battleMgr = battleMgr;
		// A null map becomes an empty one, so FindTarget finds no target instead of throwing.
		_actions = actions ?? new Dictionary<string, object>();
		_playCardIndex = playCardIndex;
		_actionType = actionType;
	}

	public void Play(bool isPlayer)
	{
		// The acting card is looked up by its Index on the acting side; if no card matches,
		// nothing is played or registered.
		var actor = FindCard(isPlayer, _playCardIndex);
		if (actor == null)
		{
			return;
		}
		// The target can be null, either because there is no targetIdx or because no card matches
		// it, and it is passed on as null.
		var target = FindTarget(isPlayer);
		VfxBase vfx;
		switch (_actionType)
		{
		case NetworkBattleReceiver.NetworkBattleDataType.ATKDATA:
			vfx = _operateMgr.Attack(actor, target, isPlayer);
			break;
		case NetworkBattleReceiver.NetworkBattleDataType.EVOLDATA:
			vfx = _operateMgr.Evolution(actor, isPlayer, false);
			break;
		case NetworkBattleReceiver.NetworkBattleDataType.EVOLDATASEL:
			// The evolution and then the target choice are chained, so the choice plays after the
			// evolution Vfx.
			vfx = SequentialVfxPlayer.Create(_operateMgr.Evolution(actor, isPlayer, false), _operateMgr.BattleCardSelect(actor, target, isPlayer));
			break;
		// Every other action type is played as a target choice.
		default:
			vfx = _operateMgr.BattleCardSelect(actor, target, isPlayer);
			break;
		}
		_battleMgr.VfxMgr.RegisterSequentialVfx(vfx);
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
		// A missing isSelf means the opposing side; for example, with isPlayer false and isSelf 1
		// the search is on side false, while with isSelf 0 it is on side true.
		bool onActingSide = _actions.TryGetValue(RealTimeNetworkBattleAgent.NetworkPram.isSelf.ToString(), out isSelf) && Convert.ToInt32(isSelf) == 1;
		return FindCard(onActingSide ? isPlayer : !isPlayer, Convert.ToInt32(index));
	}

	private BattleCardBase FindCard(bool isPlayer, int index)
	{
		// Returns the first card with a matching Index, or null if there is none.
		return _battleMgr.GetBattlePlayer(isPlayer).AllCards.FirstOrDefault(c => c.Index == index);
	}
}
