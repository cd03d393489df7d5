// Stand-in for UnityEngine.LOD and LODGroup: the group holds its levels (each a transition height and renderers).
namespace UnityEngine
{
	public struct LOD
	{
		public float screenRelativeTransitionHeight;
		public Renderer[] renderers;

		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
	}

	public sealed class LODGroup : Component
	{
		// Kept as plain arrays so that Instantiate maps the renderers to the clone's own.
		float[] m_Heights = new float[0];
		Renderer[][] m_Renderers = new Renderer[0][];

		// A disabled group no longer switches levels; the renderers keep their state.
		public bool enabled { get; set; } = true;
		public int lodCount { get { return m_Heights.Length; } }
		public LOD[] GetLODs()
		{
			LOD[] lods = new LOD[m_Heights.Length];
			for (int i = 0; i < lods.Length; i++) lods[i] = new LOD(m_Heights[i], m_Renderers[i] == null ? new Renderer[0] : (Renderer[])m_Renderers[i].Clone());
			return lods;
		}
		public void SetLODs(LOD[] lods)
		{
			lods = lods ?? new LOD[0];
			m_Heights = new float[lods.Length];
			m_Renderers = new Renderer[lods.Length][];
			for (int i = 0; i < lods.Length; i++) { m_Heights[i] = lods[i].screenRelativeTransitionHeight; m_Renderers[i] = lods[i].renderers == null ? new Renderer[0] : (Renderer[])lods[i].renderers.Clone(); }
		}
	}
}
