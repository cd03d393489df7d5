/// <summary>
/// Returns the input sequence itself, not a copy, and ignores the option.
/// </summary>
public class SkillAllCardFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return cards;
	}
}
