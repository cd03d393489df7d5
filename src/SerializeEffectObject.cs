/*
 * Keeps Animation and SkinnedMeshRenderer references, each with its own string array, serialized
 * on the effect object.
 */
using UnityEngine;

public class SerializeEffectObject : MonoBehaviour
{

    [SerializeField]
    public Animation[] SerializeAnims;
    [SerializeField]
    public string[] SerializeAnimStr;
    [SerializeField]
    public SkinnedMeshRenderer[] SerializeRenderer;
    [SerializeField]
    public string[] SerializeRendererStr;
}
