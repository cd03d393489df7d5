// Stand-in for UnityEngine.ParticleSystem: holds its start settings; Play/Stop/Pause drive isPlaying by the engine clock (a non-looping system ends after duration + startLifetime); emitted particles are held.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public Vector3 axisOfRotation;
			public float rotation;
			public float angularVelocity;
			public float size;
			public Color32 color;
			public uint randomSeed;
			public float lifetime;
			public float startLifetime;
		}

		readonly List<Particle> m_Particles = new List<Particle>();
		bool m_Playing;
		bool m_Paused;
		float m_Start;
		float m_Time;

		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		/// <summary>
		/// The emission settings are only held: nothing here spawns particles over time, whereas
		/// Unity emits at this rate while the system plays.
		/// </summary>
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public int particleCount { get { return m_Particles.Count; } }

		// Seconds into the current run (held while paused or stopped); setting it restarts the run from there.
		public float time
		{
			get { return m_Playing && !m_Paused ? (Time.time - m_Start) * playbackSpeed : m_Time; }
			set { m_Time = value; m_Start = Time.time - (playbackSpeed == 0f ? 0f : value / playbackSpeed); }
		}

		public bool isPlaying { get { return m_Playing && !m_Paused && (loop || time < startDelay + duration + startLifetime); } }
		public bool isPaused { get { return m_Playing && m_Paused; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.m_Paused) p.m_Start = Time.time - (p.playbackSpeed == 0f ? 0f : p.m_Time / p.playbackSpeed);
				else if (!p.isPlaying) { p.m_Start = Time.time; p.m_Time = 0f; }
				p.m_Playing = true; p.m_Paused = false;
			}
		}
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.isPlaying) { p.m_Time = p.time; p.m_Paused = true; } }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Time = 0f; p.m_Playing = false; p.m_Paused = false; } }
		public void Clear(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.m_Particles.Clear(); }
		public bool IsAlive(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.isPlaying || p.isPaused) return true; return false; }
		/// <summary>
		/// Emitted particles are only stored. They never move, age or die here, and particleCount
		/// counts each one until Clear, unlike Unity, which simulates and removes them.
		/// </summary>
		public void Emit(Particle particle) { m_Particles.Add(particle); }
	}
}
