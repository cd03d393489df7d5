/// <summary>
/// Keeps cards that are units or fields; it checks IsField alone, so chant and non-chant fields
/// both pass.
/// </summary>
public class SkillUnitAndAllFieldFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => c.IsUnit || c.IsField);
	}
}
