/*
 * When the effect starts, it goes through every Renderer under this object. Each material gets the
 * shader named like its current one plus "(BG)" if that shader can be found; otherwise the current
 * shader name is looked up again.
 */
using UnityEngine;

public class EffectField : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        //背景用Shaderを子オブジェクトのRendererに適用させる。
        ChangeShader();
    }
    /// <summary>
    ///  子オブジェクトの全Rendererに、(BG)版があればそのシェーダーを適用する
    /// </summary>
    private void ChangeShader()
    {
        // Reading Renderer.material makes a material instance for each renderer, so the swap
        // leaves the shared material asset untouched.
        Renderer[] _childRendrer = base.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < _childRendrer.Length; i++)
        {
            if (Shader.Find(_childRendrer[i].material.shader.name + "(BG)") != null)
            {
                _childRendrer[i].material.shader = Shader.Find(_childRendrer[i].material.shader.name + "(BG)");
            }
            else
            {
                _childRendrer[i].material.shader = Shader.Find(_childRendrer[i].material.shader.name);
            }
        }
    }

}
