using UnityEngine;

/// <summary>
/// エフェクトのIDを保存する、
/// </summary>
public class EffectIdx : MonoBehaviour {
}
