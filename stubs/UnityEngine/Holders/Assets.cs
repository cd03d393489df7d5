// Stand-in for the engine's plain asset types the code names: Mesh (vertex data held), AnimationClip, AudioClip, Font, ScriptableObject.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		public Mesh() { name = string.Empty; }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public Vector2[] uv2 { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { name = string.Empty; }
		public float length { get; set; }
	}

	public sealed class AudioClip : Object
	{
		AudioClip() { }
	}

	public sealed class Font : Object
	{
		public Font() { name = string.Empty; }
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }
	}
}
