/*
 * Keeps an array of Mesh references serialized on the effect object.
 */
using UnityEngine;

public class SerializeEffectMesh : MonoBehaviour {

    [SerializeField]
    public Mesh[] SerializeMeshs;
}
