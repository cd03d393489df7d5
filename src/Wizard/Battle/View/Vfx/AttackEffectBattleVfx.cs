// Flies the loaded attack effect from the attacker to the target's position (read when it plays), with its sound.
using System;
using UnityEngine;
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
	public class AttackEffectBattleVfx : EffectVfx
	{
		private const float FlyTime = 0.25f;

		public AttackEffectBattleVfx(EffectBattle effect, BattleCardView attackCardView, Vector3 startPosition, IBattleResourceMgr resourceMgr, Func<Vector3> getTargetPosition, float delay, bool isPlayer)
			: base(() => Fly(effect, startPosition, getTargetPosition, delay), effect, resourceMgr)
		{
		}

		/// <summary>
		/// Runs when the Vfx plays; with a null effect nothing is shown.
		/// </summary>
		private static void Fly(EffectBattle effect, Vector3 startPosition, Func<Vector3> getTargetPosition, float delay)
		{
			if (effect == null)
			{
				return;
			}
			effect.transform.position = startPosition;
			effect.gameObject.SetActive(true);
			if (effect.ECriAtomSource != null)
			{
				effect.ECriAtomSource.Play();
			}
			// The start is fixed at construction but the destination is read from
			// getTargetPosition only now; iTween then flies the effect over FlyTime (0.25 s) after
			// delay seconds, and Fly returns without waiting.
			iTween.MoveTo(effect.gameObject, iTween.Hash("position", getTargetPosition(), "time", FlyTime, "delay", delay));
		}
	}
}
