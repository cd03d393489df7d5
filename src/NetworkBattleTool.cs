// Stands for the network battle helpers that map a card index to its card and to the zone it is in, as the messages name them.
using System.Collections.Generic;
using System.Linq;
using PlaceState = RealTimeNetworkBattleAgent.NetworkCardPlaceState;

public static class NetworkBattleTool
{
	// The zone of the side's card with this index; None when the side has no such card (e.g. a card just created).
	public static PlaceState GetCardPlaceState(BattlePlayerBase player, int index)
	{
		if (Contains(player.HandCardList, index))
		{
			return PlaceState.Hand;
		}
		if (Contains(player.ClassAndInPlayCardList, index))
		{
			return PlaceState.Field;
		}
		if (Contains(player.DeckCardList, index))
		{
			return PlaceState.Stock;
		}
		if (Contains(player.CemetaryList, index))
		{
			return PlaceState.Cemetery;
		}
		if (Contains(player.BanishList, index))
		{
			return PlaceState.Banish;
		}
		return PlaceState.None;
	}

	public static BattleCardBase GetIndexToCardBase(BattleMgrBase battleMgr, BattlePlayerBase player, int index)
	{
		return player.AllCards.FirstOrDefault(c => c.Index == index);
	}

	private static bool Contains(List<BattleCardBase> cards, int index)
	{
		return cards.Any(c => c.Index == index);
	}
}
