/*
 * Publishes cos(2·t) every frame as _CosTime2, along with the same wave remapped between MinCos
 * and MaxCos.
 */
using UnityEngine;

public class SetShaderGlobalVariables : MonoBehaviour
{

    private float CosTime2;
    public float MinCos = -1.0f;
    public float MaxCos = 1.0f;

    private void Update()
    {
        CosTime2 = Mathf.Cos(Time.timeSinceLevelLoad * 2);
        Shader.SetGlobalFloat("_CosTime2", CosTime2);
        
        var range = MaxCos - MinCos;
        var halfRange = range * 0.5f;
        // Here min is actually the midpoint. With MinCos 0 and MaxCos 1, the half range is 0.5 and
        // the midpoint is 0.5, which maps −1..1 onto 0..1.
        var min = MinCos + halfRange;
        Shader.SetGlobalFloat("_CosTime2Ranged", CosTime2 * halfRange + min);        
    }

}
