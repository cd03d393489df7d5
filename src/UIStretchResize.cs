/*
 * Waits for a UI camera, scales UIStretch's relative size once by that camera's orthographic size,
 * then disables itself.
 */
using UnityEngine;

public class UIStretchResize : MonoBehaviour
{
	void Update()
	{
		UIStretch stretch = GetComponent<UIStretch>();
		if (stretch && stretch.uiCamera) 
		{
			stretch.relativeSize = stretch.relativeSize * stretch.uiCamera.orthographicSize;
			stretch.enabled = true;
			this.enabled        = false;
		}
	}
}
