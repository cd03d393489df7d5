// The drag-to-attack mode of an AttackSelectControl (the touch code's calls the class doesn't offer): the attacker and target chosen while dragging, kept per control.
using System.Runtime.CompilerServices;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public static class AttackSelectControlExtension
{
	private class AttackSelectState
	{
		public BattleCardBase Initiator;
		public BattleCardView Target;
		public BattlePlayerBase Enemy;
	}

	private static readonly ConditionalWeakTable<AttackSelectControl, AttackSelectState> _states = new ConditionalWeakTable<AttackSelectControl, AttackSelectState>();

	// The card the player started dragging from; the enemy side is the one it may attack.
	public static void RegisterAttackInitiator(this AttackSelectControl control, BattleCardBase attackInitiator, BattlePlayerBase enemy)
	{
		var state = _states.GetOrCreateValue(control);
		state.Initiator = attackInitiator;
		state.Target = null;
		state.Enemy = enemy;
	}

	// The valid target under the finger, or null when there is none.
	public static void RegisterAttackTarget(this AttackSelectControl control, BattleCardView attackTarget)
	{
		var state = _states.GetOrCreateValue(control);
		state.Target = (state.Initiator == null) ? null : attackTarget;
	}

	// Per frame while dragging: the mode ends by itself when the attacker is gone or the chosen target left the enemy's field.
	public static void Update(this AttackSelectControl control)
	{
		AttackSelectState state;
		if (!_states.TryGetValue(control, out state) || state.Initiator == null)
		{
			return;
		}
		if (!state.Initiator.IsOnField || state.Initiator.IsDead)
		{
			CancelAttackSelect(control, false, state.Enemy);
			return;
		}
		if (state.Target != null && state.Enemy != null && !state.Enemy.ClassAndInPlayCardList.Exists(c => c.BattleCardView == state.Target))
		{
			state.Target = null;
		}
	}

	// Ends the mode. With isAttacked the pair is kept until its attack plays (RemoveAttackPairVfx); otherwise the attacker settles back at once.
	public static void CancelAttackSelect(this AttackSelectControl control, bool isAttacked, BattlePlayerBase enemy)
	{
		AttackSelectState state;
		if (!_states.TryGetValue(control, out state) || state.Initiator == null)
		{
			return;
		}
		var initiatorView = state.Initiator.BattleCardView;
		if (isAttacked && initiatorView != null && state.Target != null)
		{
			control.RegisterAttackPair(new AttackSelectControl.AttackPair(initiatorView, state.Target));
		}
		else if (initiatorView != null && BattleMgrBase.GetIns() != null)
		{
			BattleMgrBase.GetIns().VfxMgr.RegisterImmediateVfx(control.ResetCardAfterAttack(initiatorView));
		}
		state.Initiator = null;
		state.Target = null;
		state.Enemy = enemy;
	}
}
