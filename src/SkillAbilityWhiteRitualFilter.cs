/*
 * Lazily yields, in input order, only the cards whose tribe is WHITE_RITUAL; the option argument
 * is ignored.
 */
using System.Collections.Generic;
using Wizard.Battle;

public class SkillAbilityWhiteRitualFilter : ISkillCardFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		foreach (IReadOnlyBattleCardInfo card in cards)
		{
			if (card.Tribe == CardBasePrm.TribeType.WHITE_RITUAL)
			{
				yield return card;
			}
		}
		yield break;
	}
}
