/*
 * Unit-specific card Vfx factory. Destruction uses the in-play destroy Vfx and masking uses the
 * normal unit mask. Damage adds a fixed pause after the base damage Vfx.
 */
using Cute;
using iTween = Cute.iTween;
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx.CardParameterChangeVfxCreator;

namespace Wizard.Battle.View.Vfx
{
	/// <summary>
	/// カードVfx生成のユニット用
	/// </summary>
    public class UnitCardVfxCreator : CardVfxCreatorBase
    {
		public UnitCardVfxCreator(
			bool isPlayer,
			BattleCardView battleCardView,
			IBattleResourceMgr resourceMgr)
			: base(isPlayer, battleCardView, resourceMgr)
		{

		}

		public override VfxBase CreateDestroy(BattleCardBase.DeathTypes deathTypes, BattlePlayerBase battlePlayerBase)
        {
			return new DestroyInPlayCardVfx(
				m_battleCardView,
				deathTypes,
				battlePlayerBase,
				m_resourceMgr);
		}

		public override VfxBase CreateDamage(
			int damage,
			int currentHealth,
			int maxHealth,
			int baseHealth)
		{
			VfxBase baseVfx = base.CreateDamage(damage, currentHealth, maxHealth, baseHealth);
			var waitVfx = WaitVfx.Create(0.5f);
			// The 0.5-second wait runs after the base damage Vfx, so whatever is sequenced after
			// this result starts later.
			return SequentialVfxPlayer.Create(baseVfx, waitVfx);
		}

		public override VfxBase CreateMaskCardInPlay()
		{
			return new NormalUnitMaskCardInPlayVfx(m_battleCardView);
		}
	}
}
