// The player's drawn cards come from the deck and turn face up one after another, spread in front of the camera.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class PlayerDrawCardVfx : SequentialVfxPlayer
	{
		private const float Spacing = 0.12f;
		private const float Distance = 3f;

		public PlayerDrawCardVfx(IEnumerable<BattleCardBase> drawCards)
		{
			var cards = drawCards.ToList();
			for (int i = 0; i < cards.Count; i++)
			{
				var card = cards[i];
				var viewportX = 0.5f + (i - (cards.Count - 1) * 0.5f) * Spacing;
				Register(card.Draw(GetShowPosition(viewportX)));
			}
		}

		private static Vector3 GetShowPosition(float viewportX)
		{
			var battleMgr = BattleMgrBase.GetIns();
			var camera = (battleMgr != null && battleMgr.m_BattleCamera != null) ? battleMgr.m_BattleCamera.m_Camera : null;
			return (camera != null) ? camera.ViewportToWorldPoint(new Vector3(viewportX, 0.5f, Distance)) : new Vector3(viewportX, 0.5f, Distance);
		}
	}
}
