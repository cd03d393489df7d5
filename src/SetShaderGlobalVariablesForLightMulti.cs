/*
 * Animates six shader globals for a three-layer light effect, using parameters stored on one
 * material. Awake reads each layer's direction, speed and amplitude, Start turns each direction
 * angle into a unit vector (sin, cos), and Update writes each layer's x and y factors every frame.
 * Awake must run before Start, because the vectors are built from the values it read. Later
 * changes to the material are not picked up.
 */
using UnityEngine;

public class SetShaderGlobalVariablesForLightMulti : MonoBehaviour
{
    //  インスペクター  
	[SerializeField]
	private Material MaterialLightMulti;

    //  プライベート変数  
    private Vector2 m_Direction1;
    private Vector2 m_Direction2;
    private Vector2 m_Direction3;
    private float m_ShaderProperty_Direction1;
    private float m_ShaderProperty_Direction2;
    private float m_ShaderProperty_Direction3;
    private float m_ShaderProperty_Speed1;
    private float m_ShaderProperty_Speed2;
    private float m_ShaderProperty_Speed3;
    private float m_ShaderProperty_Amplitude1;
    private float m_ShaderProperty_Amplitude2;
    private float m_ShaderProperty_Amplitude3;

    private void Awake()
    {
		m_ShaderProperty_Direction1			= MaterialLightMulti.GetFloat( "_Direction1" );
        m_ShaderProperty_Direction2         = MaterialLightMulti.GetFloat( "_Direction2" );
        m_ShaderProperty_Direction3         = MaterialLightMulti.GetFloat( "_Direction3" );
        m_ShaderProperty_Speed1             = MaterialLightMulti.GetFloat( "_Speed1" );
        m_ShaderProperty_Speed2             = MaterialLightMulti.GetFloat( "_Speed2" );
        m_ShaderProperty_Speed3             = MaterialLightMulti.GetFloat( "_Speed3" );
        m_ShaderProperty_Amplitude1         = MaterialLightMulti.GetFloat( "_Amplitude1" );
        m_ShaderProperty_Amplitude2         = MaterialLightMulti.GetFloat( "_Amplitude2" );
        m_ShaderProperty_Amplitude3         = MaterialLightMulti.GetFloat( "_Amplitude3" );
    }

    private void Start()
    {
		// A direction of 0 gives (0, 1), so that layer's x factor carries only the shared wobble
		// while its y factor swings through the full amplitude.
		m_Direction1 = new Vector2( Mathf.Sin(m_ShaderProperty_Direction1), Mathf.Cos(m_ShaderProperty_Direction1) );
        m_Direction2 = new Vector2( Mathf.Sin(m_ShaderProperty_Direction2), Mathf.Cos(m_ShaderProperty_Direction2) );
        m_Direction3 = new Vector2( Mathf.Sin(m_ShaderProperty_Direction3), Mathf.Cos(m_ShaderProperty_Direction3) );
    }

    private void Update()
    {
      // This is a small wobble that never goes beyond ±0.001: a slow 0.5 rad/s sine envelope times
      // a faster 5 rad/s sine. The same value is added to all six factors.
      var dy = Mathf.Sin(Time.timeSinceLevelLoad * 0.5f) * Mathf.Sin(Time.timeSinceLevelLoad * 5f) * 0.001f;

	  // ゼロセンターを保つ
	  var x1 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed1) * m_Direction1.x * m_ShaderProperty_Amplitude1 + dy;
	  var y1 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed1) * m_Direction1.y * m_ShaderProperty_Amplitude1 + dy;
	  var x2 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed2) * m_Direction2.x * m_ShaderProperty_Amplitude2 + dy;
	  var y2 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed2) * m_Direction2.y * m_ShaderProperty_Amplitude2 + dy;
	  var x3 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed3) * m_Direction3.x * m_ShaderProperty_Amplitude3 + dy;
	  var y3 = Mathf.Cos(Time.timeSinceLevelLoad * m_ShaderProperty_Speed3) * m_Direction3.y * m_ShaderProperty_Amplitude3 + dy;

		Shader.SetGlobalFloat("_LightMulti_Factor1", x1);
		Shader.SetGlobalFloat("_LightMulti_Factor2", y1);
		Shader.SetGlobalFloat("_LightMulti_Factor3", x2);
		Shader.SetGlobalFloat("_LightMulti_Factor4", y2);
		Shader.SetGlobalFloat("_LightMulti_Factor5", x3);
		Shader.SetGlobalFloat("_LightMulti_Factor6", y3);
    }
}
