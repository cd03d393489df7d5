// Loads a named effect and its SE, plays them at the target transform, then waits waitTime seconds.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class LoadAndPlayEffectVfx : SequentialVfxPlayer
	{
		public LoadAndPlayEffectVfx(string effectFileName, string seFileName, Transform target, float waitTime = 0f)
		{
			GameObject effect = null;
			Register(new WaitLoadEffectAndSetSeVfx(effectFileName, seFileName, e => effect = e));
			Register(new PlayEffectAndSeVfx(() => effect, target));
			if (waitTime > 0f)
			{
				Register(WaitVfx.Create(waitTime));
			}
		}
	}
}
