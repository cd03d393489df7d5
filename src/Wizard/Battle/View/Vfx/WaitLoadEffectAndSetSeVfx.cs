// Loads a battle effect like WaitLoadEffectVfx and sets the sound effect that plays with it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class WaitLoadEffectAndSetSeVfx : WaitLoadEffectVfx
	{
		// the SE set on each loaded effect instance, read by PlayEffectAndSeVfx
		private static readonly Dictionary<GameObject, string> SeOfEffect = new Dictionary<GameObject, string>();

		private readonly string _seFileName;

		public WaitLoadEffectAndSetSeVfx(string effectFileName, string seFileName, Action<GameObject> onLoaded)
			: base(effectFileName, onLoaded)
		{
			_seFileName = seFileName;
		}

		protected override void OnInstanceCreated(GameObject instance)
		{
			if (!string.IsNullOrEmpty(_seFileName))
			{
				SeOfEffect[instance] = _seFileName;
			}
		}

		// Returns and forgets the SE set on the effect (null when none).
		public static string TakeSe(GameObject effect)
		{
			string se;
			if (effect == null || !SeOfEffect.TryGetValue(effect, out se))
			{
				return null;
			}
			SeOfEffect.Remove(effect);
			return se;
		}
	}
}
