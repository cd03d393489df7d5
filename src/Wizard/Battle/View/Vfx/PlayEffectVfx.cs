// Shows a loaded effect instance at a transform, plays its particles and removes it when they have run.
using System;
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
	public class PlayEffectVfx : VfxBase
	{
		private const float DefaultLifeTime = 3f;

		/// <summary>
		/// Fetched only in Play, so the effect can come from an earlier load step, as in
		/// LoadAndPlayEffectVfx.
		/// </summary>
		private readonly Func<GameObject> _getEffect;
		private readonly Func<Vector3> _getPosition;
		private readonly Transform _target;

		public PlayEffectVfx(Func<GameObject> getEffect, Transform target)
		{
			_getEffect = getEffect;
			_target = target;
		}

		public PlayEffectVfx(Func<GameObject> getEffect, Func<Vector3> getPosition)
		{
			_getEffect = getEffect;
			_getPosition = getPosition;
		}

		public override void Play()
		{
			var effect = _getEffect();
			if (effect != null)
			{
				// The target wins over the position function; with neither, the effect stays where
				// it is.
				if (_target != null)
				{
					effect.transform.position = _target.position;
					effect.transform.rotation = _target.rotation;
				}
				else if (_getPosition != null)
				{
					effect.transform.position = _getPosition();
				}
				effect.SetActive(true);
				float lifeTime = 0f;
				foreach (var particle in effect.GetComponentsInChildren<ParticleSystem>())
				{
					particle.Play();
					// The longest particle duration sets the lifetime: durations 1.2 and 2 give 2
					// s; with no particles, or all zero, DefaultLifeTime (3 s) is used.
					lifeTime = Mathf.Max(lifeTime, particle.duration);
				}
				OnPlayed(effect);
				UnityEngine.Object.Destroy(effect, lifeTime > 0f ? lifeTime : DefaultLifeTime);
			}
			// Play ends in one call, even with a null effect.
			IsEnd = true;
		}

		protected virtual void OnPlayed(GameObject effect) {}
	}
}
