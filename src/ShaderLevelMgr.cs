/*
 * Holds the device's shader level, Middle by default, plus a scene-started flag; other components
 * find this object and read both fields every frame.
 */
using UnityEngine;

public class ShaderLevelMgr : MonoBehaviour
{
    [System.Serializable]
    public enum EShaderLevel
    {
        None    = -1,

        Low     = 0,
        
        Middle  = 1,
        
        High    = 2,
    }

	public  bool        bStartScene = false;                // シーンが開始しているか

    //  外部変数  
	public	EShaderLevel	ShaderLevel            = EShaderLevel.Middle;    // シェーダーレベル

    public void StartScene(bool bFlag)
    {
        bStartScene = bFlag;
    }
}
