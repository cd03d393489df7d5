// A skill registered on a battle player that also acts on each card entering or leaving that player's hand.
using Wizard.Battle.View.Vfx;

public interface IBattlePlayerSkill
{
	VfxBase StartBattleHandCard(BattleCardBase card);
	VfxBase StopBattleHandCard(BattleCardBase card);
}
