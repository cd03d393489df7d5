/*
 * Drops every candidate card that the last-target filter picks from the given players, returning
 * the remaining cards as a new list in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillExclutionLastTargetFilter : ISkillExclutionFilter
{
	public SkillExclutionLastTargetFilter()
	{
		this._filter = new SkillTargetLastTargetFilter();
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption checkerOption, SkillOptionValue optionValue)
	{
		List<IReadOnlyBattleCardInfo> filteredCards = new List<IReadOnlyBattleCardInfo>();
		List<IReadOnlyBattleCardInfo> list = new List<IReadOnlyBattleCardInfo>();
		// The excluded cards are gathered into a list once, so the last-target filter runs a
		// single time per call.
		list = this._filter.Filtering(battlePlayerInfos, checkerOption).ToList<IReadOnlyBattleCardInfo>();
		// Matching uses ==, and the cost is candidates times excluded cards; an empty exclusion
		// list keeps every card.
		filteredCards = (from c in cards
		where !list.Any((IReadOnlyBattleCardInfo e) => e == c)
		select c).ToList<IReadOnlyBattleCardInfo>();
		return filteredCards;
	}

	private SkillTargetLastTargetFilter _filter;
}
