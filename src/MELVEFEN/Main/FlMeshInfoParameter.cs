// One image of a mesh atlas: its texture name, its rectangle in the atlas (uv) and its size.
using System;
using UnityEngine;

namespace MELVEFEN.Main
{
	[Serializable]
	public class FlMeshInfoParameter
	{
		public string _textureName;
		public Rect _uvRect = new Rect(0f, 0f, 1f, 1f);
		public Vector2 _size = Vector2.one;

		public string TextureName { get { return _textureName; } }

		// A quad of the image's size, centred, showing its part of the atlas.
		public Mesh CreateMesh()
		{
			var mesh = new Mesh();
			float w = _size.x * 0.5f, h = _size.y * 0.5f;
			mesh.vertices = new[] { new Vector3(-w, -h, 0f), new Vector3(-w, h, 0f), new Vector3(w, h, 0f), new Vector3(w, -h, 0f) };
			mesh.uv = new[] { new Vector2(_uvRect.xMin, _uvRect.yMin), new Vector2(_uvRect.xMin, _uvRect.yMax), new Vector2(_uvRect.xMax, _uvRect.yMax), new Vector2(_uvRect.xMax, _uvRect.yMin) };
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			mesh.name = _textureName;
			return mesh;
		}
	}
}
