/*
 * Maps each card to its base card id, lazily and in input order, keeping duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle;

public class SkillParameterSelectIdFilter : ISkillParameterSelectFilter
{
	public IEnumerable<int> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cardInfos)
	{
		return from c in cardInfos
		select c.BaseParameter.BaseCardId;
	}
}
