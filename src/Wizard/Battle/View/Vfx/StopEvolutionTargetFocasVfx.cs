// Puts the card that lost the evolution-target focus back to its normal size.
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class StopEvolutionTargetFocasVfx : VfxBase
	{
		private readonly GameObject _target;

		public StopEvolutionTargetFocasVfx(GameObject target)
		{
			_target = target;
		}

		public override void Play()
		{
			if (_target != null)
			{
				iTween.ScaleTo(_target, iTween.Hash("scale", Vector3.one, "time", StartEvolutionTargetFocasVfx.FocusTime));
			}
			IsEnd = true;
		}
	}
}
