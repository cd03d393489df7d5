// Attack-pair bookkeeping of one side (who attacks whom this turn) and the effects that put attackers back after the attack.
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public interface IAttackSelectControl
{
	void RegisterAttackPair(AttackSelectControl.AttackPair attackPair);

	VfxBase RemoveAttackPairVfx(BattleCardView attackInitiator, BattleCardView attackTarget);

	VfxBase ResetCardAfterAttack(BattleCardView cardToReset);

	void StartCardIdling(BattleCardView battleCardView);
}
