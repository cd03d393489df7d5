// Stand-in for UnityEngine.Renderer and its kinds (Mesh, SkinnedMesh, Sprite, Line, Trail, ParticleSystem renderers): they hold materials and settings and draw nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, this renderer has no bounds or isVisible, and enabled is a plain flag that
	/// affects nothing else.
	/// </summary>
	public class Renderer : Component
	{
		Material[] m_Materials;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;

		// A renderer whose material art is missing gets one blank placeholder material.
		Material[] Held() { if (m_Materials == null) m_Materials = new Material[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } }; return m_Materials; }

		public Material[] sharedMaterials { get { return (Material[])Held().Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_Instanced = false; } }
		public Material sharedMaterial { get { Material[] m = Held(); return m.Length > 0 ? m[0] : null; } set { sharedMaterials = new Material[] { value }; } }

		// As in the engine, reading material(s) gives this renderer its own copies of the shared materials, once.
		public Material[] materials
		{
			get
			{
				Material[] m = Held();
				if (!m_Instanced)
				{
					for (int i = 0; i < m.Length; i++) if (m[i] != null) m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
					m_Instanced = true;
				}
				return (Material[])m.Clone();
			}
			set { sharedMaterials = value; m_Instanced = true; }
		}
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set { materials = new Material[] { value }; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}

	/// <summary>
	/// Only the base renderer settings exist here; Unity's trail settings, such as time and width,
	/// are absent.
	/// </summary>
	public sealed class TrailRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }
}
