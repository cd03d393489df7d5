/// <summary>
/// Keeps cards that are units or classes; the test is an OR, so a card with both flags still
/// appears once.
/// </summary>
public class SkillUnitAndClassFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => c.IsUnit || c.IsClass);
	}
}
