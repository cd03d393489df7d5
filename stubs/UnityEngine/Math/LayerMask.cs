// Stand-in for UnityEngine.LayerMask: a layer bit mask and the project's layer names (Unity's built-ins plus those the code names).
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>
		/// The layer names are fixed here; Unity reads them from the project's tag and layer
		/// settings, so a layer named only there gives an empty name or -1 in this stub.
		/// </summary>
		static readonly string[] s_Names = new string[32];

		static LayerMask()
		{
			s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
			s_Names[8] = "FrontUI"; s_Names[9] = "SystemUI"; s_Names[11] = "Loading"; s_Names[12] = "MyPage"; s_Names[14] = "Detail";
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? (s_Names[layer] ?? string.Empty) : string.Empty; }
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (s_Names[i] != null && s_Names[i] == layerName) return i;
			return -1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}
}
