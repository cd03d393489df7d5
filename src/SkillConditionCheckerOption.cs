// Event facts a skill condition or target filter may look at (attacker, attacked card, necromance, healed cards…).
using System.Collections.Generic;
using Wizard.Battle;

public class SkillConditionCheckerOption
{
	public BattleCardBase AttackerCard { get; set; }
	public BattleCardBase AttackTargetCard { get; set; }
	public BattleCardBase InHandCard { get; set; }
	public BattleCardBase NecromanceCard { get; set; }
	public IEnumerable<IReadOnlyBattleCardInfo> EvolutionCards { get; set; }
	public IEnumerable<IReadOnlyBattleCardInfo> HealingCards { get; set; }
}
