// Plays a loaded effect at a position together with the SE set on it by WaitLoadEffectAndSetSeVfx.
using System;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class PlayEffectAndSeVfx : PlayEffectVfx
	{
		public PlayEffectAndSeVfx(Func<GameObject> getEffect, Func<Vector3> getPosition) : base(getEffect, getPosition) {}

		public PlayEffectAndSeVfx(Func<GameObject> getEffect, Transform target) : base(getEffect, target) {}

		protected override void OnPlayed(GameObject effect)
		{
			var se = WaitLoadEffectAndSetSeVfx.TakeSe(effect);
			if (!string.IsNullOrEmpty(se))
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(se);
			}
		}
	}
}
