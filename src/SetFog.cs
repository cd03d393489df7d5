/*
 * Switches scene fog on while this component is enabled, and back to fixed defaults (clear colour,
 * 0 to 1000) when it is disabled or destroyed. Awake applies the off state before OnEnable applies
 * this object's values. Each switch writes the same values to RenderSettings and to shader
 * globals, along with a pair of precomputed linear-fog coefficients, and toggles the WIZARD_FOG_ON
 * keyword.
 */
using UnityEngine;

public class SetFog : MonoBehaviour {

    private static readonly Color kFogColor = Color.clear;
    private const  float kFogStartDistance = 0;
    private const  float kFogEndDistance   = 1000;

    public float fogStartDistance;
    public Color fogColor = kFogColor;     /// フォグカラー.
    public float fogEndDistance = 1000;

    void Awake()
    {
        fogOnOff(false);
    }

    void OnEnable()
    {
        fogOnOff(true);
    }

    void OnDisable()
    {
        fogOnOff(false);
    }

    void OnDestroy()
    {
        fogOnOff(false);
    }

    /// <summary>
    /// フォグのON/OFF状態を反映.
    /// FogModeはLinearであること(ShaderがLinearの式を使用しています).
    /// </summary>
    /// <param name="on">フォグをON状態にする場合はtrue.</param>
    private void fogOnOff(bool on)
    {
        Color infoFogColor;
        float infoFogStartDistance;
        float infoFogEndDistance;
        if( on ) 
        {
            Shader.EnableKeyword("WIZARD_FOG_ON");
            infoFogColor         = this.fogColor;
            infoFogStartDistance = this.fogStartDistance;
            infoFogEndDistance   = this.fogEndDistance;
        }
        else
        {
            Shader.DisableKeyword("WIZARD_FOG_ON");
            infoFogColor         = kFogColor;
            infoFogStartDistance = kFogStartDistance;
            infoFogEndDistance   = kFogEndDistance;
        }
        // Linear mode is set in both branches because the coefficients computed below only fit the
        // linear formula.
        RenderSettings.fogMode          = FogMode.Linear;
        RenderSettings.fogColor         = infoFogColor;
        RenderSettings.fogStartDistance = infoFogStartDistance;
        RenderSettings.fogEndDistance   = infoFogEndDistance;
        Shader.SetGlobalColor("_ColorFog",          infoFogColor);
        Shader.SetGlobalFloat("_DistFogStart",      infoFogStartDistance);
        Shader.SetGlobalFloat("_DistFogEnd",        infoFogEndDistance);

        // フォグ処理に使用するシェーダ向け変数を変更.
        float fogParam0 = -1.0f / (infoFogEndDistance - infoFogStartDistance);
        float fogParam1 = (infoFogEndDistance / (infoFogEndDistance - infoFogStartDistance));
        Shader.SetGlobalFloat("_FogParam0",         fogParam0);
        Shader.SetGlobalFloat("_FogParam1",         fogParam1);
    }
}
