// Shows the loaded summon effect at the card's position with its sound; it is removed once it has played out (EffectVfx).
using System;
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class SummonEffectBattleVfx : EffectVfx
	{
		public SummonEffectBattleVfx(EffectBattle effect, BattleCardView cardView, IBattleResourceMgr resourceMgr, Func<Vector3> getPosition)
			: base(() => Show(effect, cardView, getPosition), effect, resourceMgr)
		{
		}

		private static void Show(EffectBattle effect, BattleCardView cardView, Func<Vector3> getPosition)
		{
			if (effect == null)
			{
				return;
			}
			effect.transform.position = getPosition();
			if (cardView != null && cardView.Transform != null)
			{
				effect.transform.rotation = cardView.Transform.rotation;
			}
			effect.gameObject.SetActive(true);
			if (effect.ECriAtomSource != null)
			{
				effect.ECriAtomSource.Play();
			}
		}
	}
}
