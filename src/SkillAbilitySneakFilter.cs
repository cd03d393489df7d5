/*
 * Lazily yields, in input order, only the cards flagged as sneak, ignoring the option.
 */
using System.Collections.Generic;
using Wizard.Battle;

public class SkillAbilitySneakFilter : ISkillCardFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IReadOnlyBattleCardInfo> cards, SkillOptionValue option)
	{
		foreach (IReadOnlyBattleCardInfo card in cards)
		{
			if (card.IsSneak)
			{
				yield return card;
			}
		}
		yield break;
	}
}
