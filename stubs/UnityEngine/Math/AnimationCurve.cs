// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys sorted by time, Evaluate interpolates linearly between them.
namespace UnityEngine
{
	[System.Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); System.Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time)); }
		}
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				// Unity interpolates with each key's tangents; this stub draws straight lines
				// between keys, so only linear curves give the same values.
				if (time <= b.time) return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
