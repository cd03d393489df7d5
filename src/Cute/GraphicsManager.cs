/*
 * Makes the camera that renders first each frame clear to transparent, and restores the old clear
 * flags of the camera it replaces. A camera whose depth is lower than the previous camera's starts
 * a new frame, since PrevDepth carries over; with depths -1, 0 and 1, the -1 camera qualifies. It
 * is taken as the first camera unless it has the same name as the current one. OnDisable passes
 * null so the flags are restored.
 */
using UnityEngine;

namespace Cute {
	public class GraphicsManager : MonoBehaviour {
		///ここからが最初にレンダリングされるカメラの特定
		internal struct FirstCamera {
			public Camera camera;
			public CameraClearFlags originalClearFlags;

			public FirstCamera(Camera cam, CameraClearFlags flags) {
				camera = cam;
				originalClearFlags = flags;
			}
		}
		FirstCamera m_FirstCamera = new FirstCamera(null, CameraClearFlags.Nothing);
		float PrevDepth = float.MaxValue;
		
		void OnEnable() {
			Camera.onPreRender += OnCameraPreRender;
		}
		
		void OnDisable() {
			Camera.onPreRender -= OnCameraPreRender;
			setFirstCamera(null);
		}

		public void OnCameraPreRender(Camera cam) {
			if(cam.depth < PrevDepth) {
				if(null == m_FirstCamera.camera || !isFirstCamera(cam)) {
					setFirstCamera(cam);
				}
			}
			PrevDepth = cam.depth;
		}
		
		private void setFirstCamera(Camera cam) {
			if(null != m_FirstCamera.camera) m_FirstCamera.camera.clearFlags = m_FirstCamera.originalClearFlags;
			
			if(null != cam) {
				m_FirstCamera.camera = cam;
				m_FirstCamera.originalClearFlags = cam.clearFlags;
				cam.clearFlags = CameraClearFlags.SolidColor;
				cam.backgroundColor = Color.clear;
			} else {
				m_FirstCamera.camera = null;
				m_FirstCamera.originalClearFlags = CameraClearFlags.Nothing;
			}
		}
		
		private bool isFirstCamera(Camera cam) {
			return cam.name.Equals(m_FirstCamera.camera.name);
		}
	}
}
