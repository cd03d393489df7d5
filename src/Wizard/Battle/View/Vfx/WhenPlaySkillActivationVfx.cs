/*
 * Plays the STT_ACT_PLAY_1 effect at the card's position, passing its object, then waits 0.5
 * seconds.
 */
using UnityEngine;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
	public class WhenPlaySkillActivationVfx : SequentialVfxPlayer
	{
		public WhenPlaySkillActivationVfx(IBattleCardView cardView)
		{
			Register(InstantVfx.Create(() =>
			{
				GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.STT_ACT_PLAY_1, cardView.Transform.position, cardView.GameObject);
			}));
			Register(WaitVfx.Create(0.5f));
		}
	}
}
