// Maps cards to one number each (cost, life, offense…) for comparisons in card filters.
using System.Collections.Generic;
using Wizard.Battle;

public interface ISkillParameterSelectFilter
{
	IEnumerable<int> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cardInfos);
}
