/*
 * Creates a screen-sized colour-only render texture at Awake, gives it to the BloomOptimized
 * component on this or a parent object as sourceRT, and makes this camera render into it.
 */
using UnityEngine;

public class SetBloomCameraSettings : MonoBehaviour {
	void Awake() {
		
		RenderTexture renderTexture = new RenderTexture (Screen.width, Screen.height, 0 , RenderTextureFormat.Default);
		renderTexture.Create();

		UnityStandardAssets.ImageEffects.BloomOptimized	_bloomOptimized = GetComponentInParent<UnityStandardAssets.ImageEffects.BloomOptimized>();
		
		_bloomOptimized.sourceRT = renderTexture;
		GetComponent<Camera>().targetTexture = renderTexture;
		

	}
	
	void OnEnable() {
		
	}
}
