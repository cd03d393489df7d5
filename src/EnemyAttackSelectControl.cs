/*
 * Enemy-side attack selection that records nothing: registering and idling do nothing, and removal
 * always returns the shared no-op effect. A card that can move still falls back to the ground
 * after attacking.
 */
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public class EnemyAttackSelectControl : AttackSelectControl
{
	public override void RegisterAttackPair(AttackSelectControl.AttackPair attackPair)
	{
	}

	public override VfxBase RemoveAttackPairVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
	{
		return NullVfx.GetInstance();
	}

	public override VfxBase ResetCardAfterAttack(BattleCardView cardToReset)
	{
		VfxBase result;
		if (base.IsCardTranslatable(cardToReset))
		{
			result = new FallToGroundVfx(cardToReset.CardWrapObject);
		}
		else
		{
			result = NullVfx.GetInstance();
		}
		return result;
	}

	public override void StartCardIdling(BattleCardView battleCardView)
	{
	}
}
