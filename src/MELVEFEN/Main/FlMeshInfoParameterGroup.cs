// The images of one atlas texture: finds an image by name, makes (and shares) its mesh and the atlas material per shader type.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main
{
	/// <summary>
	/// The three lookup dictionaries are NonSerialized, so they are null after loading; SearchMesh
	/// builds them on first use, and CreateMesh and GetMaterial both go through it.
	/// </summary>
	[Serializable]
	public class FlMeshInfoParameterGroup
	{
		public Texture _texture;
		public List<FlMeshInfoParameter> _meshInfoList = new List<FlMeshInfoParameter>();

		/// <summary>
		/// Keyed by image name; entries that are null or have no name are skipped, and when two
		/// entries share a name the later one in the list wins.
		/// </summary>
		[NonSerialized] private Dictionary<string, FlMeshInfoParameter> _table;
		[NonSerialized] private Dictionary<string, Mesh> _meshes;
		[NonSerialized] private Dictionary<FlShaderTypes, Material> _materials;

		public void Initialize()
		{
			_table = new Dictionary<string, FlMeshInfoParameter>();
			foreach (var info in _meshInfoList)
			{
				if (info != null && info._textureName != null)
				{
					_table[info._textureName] = info;
				}
			}
			_meshes = new Dictionary<string, Mesh>();
			_materials = new Dictionary<FlShaderTypes, Material>();
		}

		/// <summary>
		/// On failure meshInfo keeps whatever value it had, so callers must check the return value.
		/// </summary>
		public bool SearchMesh(string textureName, ref FlMeshInfoParameter meshInfo)
		{
			if (_table == null)
			{
				Initialize();
			}
			FlMeshInfoParameter found;
			if (textureName == null || !_table.TryGetValue(textureName, out found))
			{
				return false;
			}
			meshInfo = found;
			return true;
		}

		// The mesh of the image (made once and added to meshList).
		public bool CreateMesh(string textureName, List<Mesh> meshList, ref FlMeshInfoParameter meshInfo, ref Mesh mesh)
		{
			if (!SearchMesh(textureName, ref meshInfo))
			{
				return false;
			}
			Mesh made;
			// Each name gets a single mesh instance, so a repeat call returns the cached mesh and
			// does not add it to meshList again.
			if (!_meshes.TryGetValue(textureName, out made))
			{
				made = meshInfo.CreateMesh();
				_meshes.Add(textureName, made);
				if (meshList != null)
				{
					meshList.Add(made);
				}
			}
			mesh = made;
			return true;
		}

		public bool GetMaterial(string textureName, FlShaderTypes shaderType, ref Material material)
		{
			FlMeshInfoParameter info = null;
			if (!SearchMesh(textureName, ref info))
			{
				return false;
			}
			Material made;
			// Keyed by shader type only: every image of the group shares one material per type,
			// since all of them use the same atlas texture. For example, FlShaderTypes.Add looks
			// up the shader "MELVEFEN/Add".
			if (!_materials.TryGetValue(shaderType, out made))
			{
				made = new Material(Shader.Find("MELVEFEN/" + shaderType));
				made.mainTexture = _texture;
				_materials.Add(shaderType, made);
			}
			material = made;
			return true;
		}

		/// <summary>
		/// Destroys every mesh and material the group made, including meshes the caller also holds
		/// in its meshList; the caches stay in place, so later calls make new ones.
		/// </summary>
		public void Destroy()
		{
			if (_meshes != null)
			{
				foreach (var mesh in _meshes.Values)
				{
					UnityEngine.Object.Destroy(mesh);
				}
				_meshes.Clear();
			}
			if (_materials != null)
			{
				foreach (var material in _materials.Values)
				{
					UnityEngine.Object.Destroy(material);
				}
				_materials.Clear();
			}
		}
	}
}
