// Stand-in for UnityEngine.Animation and AnimationState: Play runs the clip for its length (over |speed|) by the engine clock, then it stops.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; private set; }
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationClip m_Clip;
		AnimationState m_Playing;
		float m_End;

		// With no animation data, the default clip is a blank one named after the object.
		public AnimationClip clip
		{
			get { if (m_Clip == null) m_Clip = new AnimationClip { name = gameObject != null ? gameObject.name : string.Empty }; return m_Clip; }
			set { m_Clip = value; }
		}

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_States.TryGetValue(name, out s))
			{
				if (name != clip.name) return null;
				s = new AnimationState(clip);
				m_States[name] = s;
			}
			return s;
		}

		public bool isPlaying { get { return m_Playing != null && Time.time <= m_End; } }
		public bool IsPlaying(string name) { return isPlaying && m_Playing.name == name; }

		public bool Play() { return Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			m_Playing = s;
			m_End = s.speed == 0f ? (s.length > 0f ? float.PositiveInfinity : Time.time) : Time.time + s.length / Mathf.Abs(s.speed);
			return true;
		}
		public void Stop() { m_Playing = null; }
	}
}
