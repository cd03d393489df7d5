// Stand-in for UnityEngine.MeshFilter: holds the mesh it is given.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
