/// <summary>
/// Lazily keeps only the cards whose IsClass flag is set; the option argument is unused, and empty
/// input gives an empty result.
/// </summary>
public class SkillClassFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => c.IsClass);
	}
}
