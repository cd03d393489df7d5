// Picks the final targets out of the filtered candidates (all, random N, user choice…).
using System.Collections.Generic;

public interface ISkillSelectFilter
{
	int CalcCount(SkillOptionValue option);
	IEnumerable<BattleCardBase> Filtering(IEnumerable<BattleCardBase> cards, SkillOptionValue option);
}
