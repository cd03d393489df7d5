/*
 * Start copies the mobile entry's intensity onto the Light on this same GameObject, once, when the
 * object starts.
 */
using UnityEngine;

public class SetLightSettings : MonoBehaviour {

    [System.Serializable]
	public struct	SSetLightSettings
	{
		public float	fIntensity;
	};
	public	SSetLightSettings	sSetLightSettings_Standalone;
	public	SSetLightSettings	sSetLightSettings_Mobile;

    // Use this for initialization
    void Start () 
	{
		Light	mLight;
		mLight = GetComponent<Light>();

		mLight.intensity = sSetLightSettings_Mobile.fIntensity;
	}
}
