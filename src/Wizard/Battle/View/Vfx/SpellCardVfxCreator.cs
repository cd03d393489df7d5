/*
 * Chooses the vfx for spell card events. Picking a spell starts the spell-play vfx, and
 * destruction always uses the action-card destroy vfx, whatever the death type. Destruction from
 * the hand uses that same vfx only when the supplied check says the card is an action card;
 * otherwise it uses the base hand vfx.
 */
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class SpellCardVfxCreator : CardVfxCreatorBase
	{
		/// <summary>
		/// The check runs on each hand destruction, so it reflects the card's state at that moment
		/// rather than at construction.
		/// </summary>
		private System.Func<bool> isActionCard;

		public SpellCardVfxCreator(bool isPlayer, BattleCardView battleCardView, IBattleResourceMgr resourceMgr, System.Func<bool> isActionCard) 
			: base(isPlayer, battleCardView, resourceMgr)
		{
			this.isActionCard = isActionCard;
		}

		public override VfxBase CreatePick()
		{
			return new StartPlaySpellVfx(m_battleCardView);
		}
			
		public override VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
		{
			return new DestroyActionCardVfx(m_battleCardView, battlePlayerBase, m_resourceMgr);
		}

		public override VfxBase CreateDestroyHand(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
		{
			if (isActionCard()) {
				return CreateDestroy(deathTypes, battlePlayerBase);
			}
			return base.CreateDestroyHand(deathTypes, battlePlayerBase);
		}
	}
}
