// Stand-in for UnityEngine.Animator: holds parameters and speed; with no controller data, a trigger or Play enters the state of that name (length 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_Name;
		internal float m_Length;

		public float length { get { return m_Length; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_Name; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
		int m_State = StringToHash(string.Empty);

		public float speed { get; set; } = 1f;

		// A CRC-32 of the name, so ids are the same on every run.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { object v; return m_Params.TryGetValue(StringToHash(name), out v) && v is bool && (bool)v; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_Params[id] = true; m_State = id; }
		public void Play(string stateName) { m_State = StringToHash(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { AnimatorStateInfo i; i.m_Name = m_State; i.m_Length = 0f; return i; }
	}
}
