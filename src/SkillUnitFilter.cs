/// <summary>
/// Keeps only the cards whose IsUnit flag is set, lazily through Enumerable.Where, and ignores the
/// option argument.
/// </summary>
public class SkillUnitFilter : ISkillCardFilter
{
	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, new System.Func<Wizard.Battle.IReadOnlyBattleCardInfo, bool>(IsUnit));
	}

	/// <summary>
	/// Public and static, so the same check can also be passed as a method group.
	/// </summary>
	public static bool IsUnit(Wizard.Battle.IReadOnlyBattleCardInfo card)
	{
		return card.IsUnit;
	}
}
