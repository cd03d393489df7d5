/// <summary>
/// Keeps cards whose IsEvolution equals the flag given at construction, so one class serves both
/// the evolved and the unevolved case.
/// </summary>
public class SkillEvolutionCardFilter : ISkillCardFilter
{
	public SkillEvolutionCardFilter(bool isEvolution)
	{
		this.m_isEvolution = isEvolution;
	}

	public System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		return System.Linq.Enumerable.Where<Wizard.Battle.IReadOnlyBattleCardInfo>(cards, (Wizard.Battle.IReadOnlyBattleCardInfo c) => c.IsEvolution == this.m_isEvolution);
	}

	/// <summary>
	/// Set only in the constructor: true keeps evolved cards, and false keeps the rest.
	/// </summary>
	private readonly bool m_isEvolution;
}
