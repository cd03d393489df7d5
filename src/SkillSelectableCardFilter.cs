/// <summary>
/// Keeps cards whose CantBeFocusedSkill flag is false, dropping those the skill cannot focus on;
/// the option is unused.
/// </summary>
public class SkillSelectableCardFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => !c.CantBeFocusedSkill);
	}
}
