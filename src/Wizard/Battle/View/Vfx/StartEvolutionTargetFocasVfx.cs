// Lifts the card focused as evolution target (a little bigger, nearer the camera).
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class StartEvolutionTargetFocasVfx : VfxBase
	{
		public const float FocusScale = 1.15f;
		public const float FocusTime = 0.15f;

		private readonly GameObject _target;

		public StartEvolutionTargetFocasVfx(GameObject target)
		{
			_target = target;
		}

		public override void Play()
		{
			if (_target != null)
			{
				iTween.ScaleTo(_target, iTween.Hash("scale", Vector3.one * FocusScale, "time", FocusTime));
			}
			IsEnd = true;
		}
	}
}
