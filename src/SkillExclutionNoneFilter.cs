/*
 * Exclusion filter that removes nothing: it returns the input cards as given and ignores the
 * players and both option arguments.
 */
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;

public class SkillExclutionNoneFilter : ISkillExclutionFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption checkerOption, SkillOptionValue optionValue)
	{
		return cards;
	}
}
