/*
 * Counts the cards, enumerating the whole sequence, so any deferred filters run here.
 */
using System.Linq;

public class SkillCardCountFilter
{
	public int Filtering(System.Collections.Generic.IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> cards)
	{
		return cards.Count<Wizard.Battle.IReadOnlyBattleCardInfo>();
	}
}
