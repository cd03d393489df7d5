/*
 * Reassigns the shaders on a list of materials by looking each one up again with Shader.Find, once
 * in Start. Mode 0 refetches every material's current shader by its own name. Mode 1 handles card
 * materials by their main texture name: sleeve_1 gets its own shader refetched, and sleeve_2 to
 * sleeve_6 are forced to Custom/Card/Unlit Diffuse. Other modes and other texture names change
 * nothing. OnUpdate does work only when it is passed true.
 */
using static Cute.Toolbox;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モデルの端末に合わせたレベルのシェーダーを指定する
/// </summary>
public class SetResetShader : MonoBehaviour
{
    //  外部変数  
    public Material[]                           matResetMaterials;
    public int                                  iMode;
    static Dictionary<string, int> bgm;
    // Use this for initialization
    public void Start()
    {
        OnUpdate(true);
    }

    public void OnUpdate(bool bReset)
    {
        //  リセット開始
        if (bReset == true)
        {
            bReset = false;

            //  リセット
            switch (iMode)
            {
                case 0:        //  Reset
                    foreach (Material sResetMaterial in matResetMaterials)
                    {
                        // An exception while handling one material is logged, and the remaining
                        // materials are still processed.
                        try
                        {
                            //  シェーダー再設定
                            string strShaderName = sResetMaterial.shader.ToString().Replace(" (UnityEngine.Shader)", string.Empty);
                            sResetMaterial.shader = Shader.Find(strShaderName);


                        }
                        catch
                        {
                            DebugManager.Log("Object attached no shader");
                        }

                    }
                    break;

                case 1:        //  Card
                    foreach (Material sResetMaterial in matResetMaterials)
                    {
                        // Card mode skips null entries before reading their texture.
                        if (sResetMaterial == null)
                        {
                            continue;
                        }

                        Texture2D t = sResetMaterial.GetTexture("_MainTex") as Texture2D;
                        string strTextureName = t.name.ToString().Replace(" (UnityEngine.Shader)", string.Empty);

                        switch (strTextureName)
                        {
                            //  表
                            case "sleeve_1":
                                //  シェーダー再設定
                                string strShaderName = sResetMaterial.shader.ToString().Replace(" (UnityEngine.Shader)", string.Empty);
                                sResetMaterial.shader = Shader.Find(strShaderName);
                                break;

                            //  裏
                            case "sleeve_2":
                            case "sleeve_3":
                            case "sleeve_4":
                            case "sleeve_5":
                            case "sleeve_6":
                                //  シェーダー再設定
                                sResetMaterial.shader = Shader.Find("Custom/Card/Unlit Diffuse");
                                break;
                        }
                    }
                    break;
            }
        }
    }
}
