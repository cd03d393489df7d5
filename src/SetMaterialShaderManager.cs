/*
 * Swaps model materials to the Low, Middle or High set that matches the level held by a
 * ShaderLevelMgr, and drives an optional lightmap blend. Start walks the enabled entries and
 * assigns their materials. Every frame, Update compares its cached level with the manager's; on a
 * change, or when bUpdateSetMaterials is set, it caches the new level, reruns Start, then restarts
 * sSetShaderGlobalColorBG. Because the cache starts at None, Unity's own Start call takes the High
 * branch, and the first Update then reapplies Middle if the manager holds Middle.
 */
using UnityEngine;

/// <summary>
/// モデルの端末に合わせたレベルのシェーダーを指定する
/// </summary>
public class SetMaterialShaderManager : MonoBehaviour 
{
    [System.Serializable]
	public	struct SSetMaterial
	{
		public	bool						bEnable;		// 判定を行うか
		public  string						strFindObject;  // モデル取得
		public	Material[]					matSetLowMaterials;  // 設定するマテリアル
        public	Material[]					matSetMiddleMaterials;  // 設定するマテリアル
        public	Material[]					matSetHighMaterials;  // 設定するマテリアル
	};

    public  SetShaderGlobalColorBG              sSetShaderGlobalColorBG;

    //  プライベート変数  
    private ShaderLevelMgr                      sShaderLevelManager = null;

    // この端末のレベル
    private ShaderLevelMgr.EShaderLevel         sEShaderLevel       = ShaderLevelMgr.EShaderLevel.None;

  
    private MeshRenderer                        sMeshRenderer       = null;

    private SkinnedMeshRenderer                 sSkinnedMeshRenderer = null;

    public  bool                                bUseLightmap = false;
    public  GameObject                          goLightmapTop;

    /// <summary>
    /// This blend amount is sent to _ChangeLightMap and also lerps between the two colours;
    /// FixedUpdate keeps it near the 0 to 1 range.
    /// </summary>
    [Range(0, 1)]
    public	float               fChangeLightmap;
    /// <summary>
    /// Holds the last value pushed to the renderers and starts at 0, so a starting blend of 0 is
    /// not pushed until the blend first changes.
    /// </summary>
    private float               fChangeLightmapB = 0.0f;
    public  float               fChangeLightmapAdd = 0.01f;
    /// <summary>
    /// Counts fixed steps since the blend last reached an end; the blend only moves once this count
    /// passes 240.
    /// </summary>
    private int                 iChangeLightmap = 0;
    public  Color               colChangeLightmapColorSource = Color.white;
    public  Color               colChangeLightmapColorDest = Color.white;

    public  bool                bUpdateSetMaterials = false;

    //  外部変数  
	public  SSetMaterial[]      sSSetMaterials;
	
    // Use this for initialization
	public void Start() 
	{
        //  取得開始

        sShaderLevelManager = GameObject.Find("_ShaderLevelMgr").GetComponent<ShaderLevelMgr>();

        foreach( SSetMaterial mSSetMaterial in sSSetMaterials )
		{
			// 判定を行わない場合処理終了
			if( mSSetMaterial.bEnable == false )
			{
				continue;
			}

            // This chid
            sMeshRenderer = null;
            var mChild = TransformUtility.FindWithName(gameObject, mSSetMaterial.strFindObject);
            if( mChild != null )
            {
                sMeshRenderer = mChild.GetComponent<MeshRenderer>();
            }
            if( sMeshRenderer != null )
            {
                if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Low)
                {
                    sMeshRenderer.materials = mSSetMaterial.matSetLowMaterials;
                }
                else if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Middle)
                {
                    sMeshRenderer.materials = mSSetMaterial.matSetMiddleMaterials;
                }
                else
                {
                    sMeshRenderer.materials = mSSetMaterial.matSetHighMaterials;
                }
                continue;
            }

            // Find
            GameObject  mHierarchy = GameObject.Find(mSSetMaterial.strFindObject);
            if (mHierarchy != null)
            {
                sMeshRenderer = mHierarchy.GetComponent<MeshRenderer>();

                if (sMeshRenderer != null)
                {
                    if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Low)
                    {
                        sMeshRenderer.materials = mSSetMaterial.matSetLowMaterials;
                    }
                    else if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Middle)
                    {
                        sMeshRenderer.materials = mSSetMaterial.matSetMiddleMaterials;
                    }
                    else
                    {
                        sMeshRenderer.materials = mSSetMaterial.matSetHighMaterials;
                    }
                    continue;
                }

                sSkinnedMeshRenderer = mHierarchy.GetComponent<SkinnedMeshRenderer>();

                if (sSkinnedMeshRenderer != null)
                {
                    if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Low)
                    {
                        sSkinnedMeshRenderer.materials = mSSetMaterial.matSetLowMaterials;
                    }
                    else if (sEShaderLevel == ShaderLevelMgr.EShaderLevel.Middle)
                    {
                        sSkinnedMeshRenderer.materials = mSSetMaterial.matSetMiddleMaterials;
                    }
                    else
                    {
                        sSkinnedMeshRenderer.materials = mSSetMaterial.matSetHighMaterials;
                    }
                    continue;
                }
            }
		}
	}

    public void FixedUpdate()
    {
        if (bUseLightmap == true)
        {
            iChangeLightmap++;

            // With the blend at 0, the step becomes +0.01. After about 240 idle steps the blend
            // climbs for roughly 100 fixed steps to 1, where the counter resets. It then holds for
            // another 240 steps before the step turns to −0.01.
            if (iChangeLightmap > 240)
            {
                if (fChangeLightmap <= 0) fChangeLightmapAdd = 0.01f;
                if (fChangeLightmap >= 1) fChangeLightmapAdd = -0.01f;

                fChangeLightmap += fChangeLightmapAdd;
                if (fChangeLightmap <= 0 || fChangeLightmap >= 1)
                {
                    iChangeLightmap = 0;
                }
            }
            
        }
    }
    
	public void Update() 
	{
        if( bUseLightmap == true )
        {
            // Comparing against the cached copy keeps unchanged values from touching the materials
            // every frame. Renderer.material gives each renderer its own material instance on
            // first use.
            if (fChangeLightmapB != fChangeLightmap)
			{
				fChangeLightmapB = fChangeLightmap;

				Renderer[] renderers = goLightmapTop.GetComponentsInChildren<Renderer>();
				foreach( Renderer renderer in renderers )
				{
					renderer.material.SetFloat( "_ChangeLightMap", fChangeLightmap );
                    renderer.material.SetColor("_ChangeLightMapColor", Color.Lerp(colChangeLightmapColorSource, colChangeLightmapColorDest, fChangeLightmap));
                }
			}
		}

        //  現在のシェーダレベルが設定済みのシェーダレベルと違うならレベルアップダウンを行う
        if (sShaderLevelManager != null &&
            sEShaderLevel != sShaderLevelManager.ShaderLevel)
        {
            bUpdateSetMaterials = true;
        }

        if (bUpdateSetMaterials == true)
        {
            bUpdateSetMaterials = false;

            //  変更するシェーダNo抽出
            sEShaderLevel = sShaderLevelManager.ShaderLevel;

            //  シェーダー再設定
            Start();
            
            //  グローバルカラー再設定
            sSetShaderGlobalColorBG.Start();
        }
	}
}
