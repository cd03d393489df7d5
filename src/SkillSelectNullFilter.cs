/*
 * Selection filter that always selects no cards and reports a count of -1.
 */
using System.Collections.Generic;
using System.Linq;

public class SkillSelectNullFilter : ISkillSelectFilter
{
	public int CalcCount(SkillOptionValue option)
	{
		return -1;
	}

	public IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option)
	{
		return Enumerable.Empty<BattleCardBase>();
	}
}
