/// <summary>
/// Keeps field cards whose IsChantField flag is clear, so every result also passes SkillFieldFilter
/// but never passes SkillChantFieldFilter.
/// </summary>
public class SkillNotChantFieldFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => c.IsField && !c.IsChantField);
	}
}
