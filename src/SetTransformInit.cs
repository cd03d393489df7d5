/*
 * In Awake, overwrites the local position, rotation (Euler angles in degrees) and scale with the
 * inspector values, which default to the identity transform.
 */
using UnityEngine;

public class SetTransformInit : MonoBehaviour {

    public Vector3 vecPos = new Vector3(0, 0, 0);
    public Vector3 vecRot = new Vector3(0, 0, 0);
    public Vector3 vecScl = new Vector3(1, 1, 1);
	// Use this for initialization
	void Awake ()
    {
        gameObject.transform.localPosition = vecPos;
        gameObject.transform.localRotation = Quaternion.Euler(vecRot);
        gameObject.transform.localScale    = vecScl;
    }

}
