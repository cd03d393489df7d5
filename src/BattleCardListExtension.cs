// Lookups on a player's card lists.
using System.Collections.Generic;
using System.Linq;

public static class BattleCardListExtension
{
	// The card of the list that is the same battle card (same id) as the given one, or null.
	public static BattleCardBase FindFromCardId(this IEnumerable<BattleCardBase> cards, BattleCardBase card)
	{
		return cards.FirstOrDefault(c => c.EquelsID(card));
	}
}
