// Card <-> card view lookups: the battle card shown by a scene object, and the views of a card list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View;

public static class BattleCardViewExtension
{
	// The card (of either side of the running battle) whose view object is this one, or null.
	public static BattleCardBase GetBattleCard(this GameObject gameObject)
	{
		var battleMgr = BattleMgrBase.GetIns();
		if (gameObject == null || battleMgr == null)
		{
			return null;
		}
		BattleCardBase card = battleMgr.BattlePlayer == null ? null : battleMgr.BattlePlayer.FindCardFromGameObject(gameObject);
		if (card == null && battleMgr.BattleEnemy != null)
		{
			card = battleMgr.BattleEnemy.FindCardFromGameObject(gameObject);
		}
		return card;
	}

	public static List<BattleCardView> ConvertToViewList(this IEnumerable<BattleCardBase> cards)
	{
		return cards.Select(c => c.BattleCardView).ToList();
	}
}
