// A card a watcher learns from received data (index, id, cost): it takes the place of the unknown card with that index.
using System.Collections.Generic;
using System.Linq;

public class ReplaceReceiveCard
{
	private readonly BattleMgrBase _battleMgr;
	private readonly int _index;
	private readonly int _cardId;
	private readonly int _cost;

	public ReplaceReceiveCard(BattleMgrBase battleMgr, int index, int cardId, int cost)
	{
		_battleMgr = battleMgr;
		_index = index;
		_cardId = cardId;
		_cost = cost;
	}

	// The card on the watched player's side.
	public BattleCardBase ReplacePlayingCard()
	{
		return Replace(true);
	}

	// The card on the opposing side.
	public BattleCardBase ReplaceOpposingCard()
	{
		return Replace(false);
	}

	private BattleCardBase Replace(bool isPlayer)
	{
		BattlePlayerBase owner = _battleMgr.GetBattlePlayer(isPlayer);
		BattleCardBase original = owner.AllCards.FirstOrDefault(c => c.Index == _index);
		if (original == null)
		{
			return null;
		}
		BattleCardBase card = original;
		if (original.CardId != _cardId)
		{
			card = _battleMgr.DynamicCreateCard(_cardId, isPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, _index, false).Value;
			if (owner.HandCardList.Contains(original))
			{
				owner.ReplaceInHand(original, card);
			}
			else if (owner.ClassAndInPlayCardList.Contains(original))
			{
				owner.ReplaceInPlay(original, card);
			}
			else
			{
				foreach (List<BattleCardBase> zone in new[] { owner.DeckCardList, owner.CemetaryList, owner.BanishList })
				{
					int at = zone.IndexOf(original);
					if (at >= 0)
					{
						zone[at] = card;
					}
				}
			}
		}
		if (card.Cost != _cost)
		{
			card.AddCostModifier(new CostSetModifier(_cost), false);
		}
		return card;
	}
}
