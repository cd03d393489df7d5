/*
 * Sets flat ambient lighting from this object's colour and intensity while it is enabled. On
 * Awake, disable and destroy it restores a fixed grey at intensity 1, so these values last only
 * while the component is active.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SetLighting : MonoBehaviour {

    /// <summary>
    /// This default is applied whenever the component is off, and it is also the inspector default
    /// for lightingAmbientColor.
    /// </summary>
    private static readonly Color kAmbientColor = new Color(0.19921875f,0.19921875f,0.19921875f);
    private const  float kIntensity = 1.0f;

    public Color lightingAmbientColor = kAmbientColor;
    public float lightingIntgensity = 1.0f;

    void Awake()
    {
        ambientOnOff(false);
    }

    void OnEnable()
    {
        ambientOnOff(true);
    }

    void OnDestroy()
    {
        ambientOnOff(false);
    }
    
    void OnDisable()
    {
        ambientOnOff(false);
    }

    /// <summary>
    /// アンビエントのON/OFF状態を反映.
    /// </summary>
    /// <param name="on">アンビエントをON状態にする場合はtrue.</param>
    private void ambientOnOff(bool on)
    {
        if (on) {
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientLight = lightingAmbientColor;
            RenderSettings.ambientIntensity = lightingIntgensity;
        } else {
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientLight = kAmbientColor;
            RenderSettings.ambientIntensity = kIntensity;
        }
    }
}
