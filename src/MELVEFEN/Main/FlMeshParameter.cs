/*
 * Holds a list of mesh-info groups and forwards each request, whether initialization, mesh
 * creation, material lookup by texture name, destruction or a mesh search, to those groups in list
 * order. For lookups the first group that reports success supplies the result through the ref
 * arguments and ends the search, so list order sets priority when several groups know the same
 * texture name. Each method returns false when no group matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
	/// <summary>
	/// メッシュパラメータ
	/// </summary>
	public class FlMeshParameter : FlScriptableObject
	{
		/// <summary>
		/// メッシュパラメータグループリスト
		/// </summary>
		public List<FlMeshInfoParameterGroup> _meshParameterGroupList;

		/// <summary>
		/// メッシュパラメータグループリスト
		/// </summary>
		public List<FlMeshInfoParameterGroup> MeshParameterGroupList {
			get { return _meshParameterGroupList; }
			set { _meshParameterGroupList = value; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			// Every group is initialized in list order; a null list throws here and in every other
			// method.
			for(int i=0; i<_meshParameterGroupList.Count; i++) {
				_meshParameterGroupList[i].Initialize();
			}
		}

		/// <summary>
		/// メッシュの作成
		/// </summary>
		/// <param name="textureName">テクスチャ名</param>
		/// <param name="meshList">メッシュリスト</param>
		/// <param name="meshInfo">メッシュ情報</param>
		/// <param name="mesh">メッシュ</param>
		public bool CreateMesh(string textureName, List<Mesh> meshList, ref FlMeshInfoParameter meshInfo, ref Mesh mesh)
		{
			foreach(FlMeshInfoParameterGroup paramGroup in _meshParameterGroupList) {
				// The result comes back through the ref arguments, and later groups are not asked
				// once one succeeds.
				if(paramGroup.CreateMesh(textureName, meshList, ref meshInfo, ref mesh)) return true;
			}
			return false;
		}

		/// <summary>
		/// マテリアルの取得
		/// </summary>
		/// <param name="textureName">テクスチャ名</param>
		/// <param name="shaderType">シェーダ型</param>
		/// <param name="material">マテリアル</param>
		/// <returns>有無</returns>
		public bool GetMaterial(string textureName, FlShaderTypes shaderType, ref Material material)
		{
			foreach(FlMeshInfoParameterGroup paramGroup in _meshParameterGroupList) {
				// With no match, false is returned and material is left as the groups set it,
				// possibly unchanged from the caller's value.
				if(paramGroup.GetMaterial(textureName, shaderType, ref material)) return true;
			}
			return false;
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			// Every group is destroyed, not just those that were used.
			foreach(FlMeshInfoParameterGroup paramGroup in _meshParameterGroupList) {
				paramGroup.Destroy();
			}
		}
		
		/// <summary>
		/// テクスチャ名でメッシュを検索する
		/// </summary>
		/// <param name="textureName">テクスチャ名</param>
		/// <param name="meshInfoParamGroup">メッシュ情報パラメータグループ</param>
		/// <param name="meshInfoParam">メッシュ情報パラメータ</param>
		/// <returns>有無</returns>
		public bool SearchMesh(string textureName, ref FlMeshInfoParameterGroup meshInfoParamGroup, ref FlMeshInfoParameter meshInfoParam)
		{
			foreach(FlMeshInfoParameterGroup paramGroup in _meshParameterGroupList) {
				if(paramGroup.SearchMesh(textureName, ref meshInfoParam)) {
					// The group is assigned only on a match; otherwise meshInfoParamGroup keeps
					// the caller's value.
					meshInfoParamGroup = paramGroup;
					return true;
				}
			}
			return false;
		}
	}
}
