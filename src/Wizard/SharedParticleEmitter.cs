/*
 * Emits one particle at each child's local position, on a timer the emitter drives itself instead
 * of the particle system's own emission. Start turns automatic emission off, sets the first wait
 * to the system's start delay, and derives the interval from the emission rate. Each Update counts
 * the timer down by frame time; when it runs out, every child is emitted. A child's
 * UniqueParticleParam overrides the system's start values. A looping system re-arms the timer.
 */
using UnityEngine;
using static Cute.Toolbox;

namespace Wizard
{
	/// <summary>
	/// 共有パーティクル用のエミッタ
	/// </summary>
	[RequireComponent(typeof (ParticleSystem))]
	public class SharedParticleEmitter : MonoBehaviour
	{
		private ParticleSystem m_ParticleSystem;
		private float m_Timer;
		private float m_EmissionFrequency = 1.0f;

		void Start ()
		{
			this.m_ParticleSystem = this.gameObject.GetComponent<ParticleSystem>();

			// With no ParticleSystem, this logs the object's name and removes only this component,
			// so Update never runs.
			if (null == this.m_ParticleSystem)
			{
				DebugManager.Log(string.Format("GameObject: {0} has no ParticleSystem component!", this.gameObject.name));
				GameObject.Destroy(this);
				return;
			}

			this.m_ParticleSystem.enableEmission = false;
			this.m_Timer = this.m_ParticleSystem.startDelay;

			Debug.Assert(this.m_ParticleSystem.emissionRate > float.Epsilon);
			// The interval is the inverse of the rate; for example, an emission rate of 4 gives
			// 0.25 seconds between bursts.
			this.m_EmissionFrequency = 1.0f / this.m_ParticleSystem.emissionRate;
		}

		void Update ()
		{
			if ((this.m_Timer -= Time.deltaTime) > 0.0f)
			{
				return;
			}

			for (int i = 0; i < this.gameObject.transform.childCount; ++i)
			{
				GameObject go   = this.gameObject.transform.GetChild(i).gameObject;
				ParticleSystem.Particle p = new ParticleSystem.Particle();

				UniqueParticleParam param = go.GetComponent<UniqueParticleParam>();
				if (null != param)
				{
					p.angularVelocity = param.angularVelocity;
					p.axisOfRotation  = param.axisOfRotation;
					p.color           = param.color;
					p.lifetime        = param.lifeTime;
					p.position        = go.transform.localPosition;
					p.randomSeed      = param.randomSeed;
					p.rotation        = param.rotation;
					p.size            = param.size;
					p.startLifetime   = param.startLifeTime;
					p.velocity        = param.velocity;
				}
				else
				{
					p.position          = go.transform.localPosition;
					p.rotation          = this.m_ParticleSystem.startRotation;
					p.color             = this.m_ParticleSystem.startColor;
					p.startLifetime     = this.m_ParticleSystem.startLifetime;
					p.size              = this.m_ParticleSystem.startSize;
					p.lifetime          = this.m_ParticleSystem.startLifetime;
				}

				this.m_ParticleSystem.Emit(p);
			}

			if (this.m_ParticleSystem.loop)
			{
				this.m_Timer = this.m_EmissionFrequency;
			}
			else
			{
				this.m_Timer = float.PositiveInfinity;
			}
		}
	}
}
