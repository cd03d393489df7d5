// Stand-in for UnityEngine.Camera: holds its settings and does the real projection between world, viewport and screen (screen size from Screen or the target texture); renders nothing, but calls onPreRender for each enabled camera each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public delegate void CameraCallback(Camera cam);
		public static CameraCallback onPreRender;

		float m_Aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin) * w, y0 = Mathf.Clamp01(r.yMin) * h;
				return new Rect(x0, y0, Mathf.Clamp01(r.xMax) * w - x0, Mathf.Clamp01(r.yMax) * h - y0);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect
		{
			get { if (m_Aspect > 0f) return m_Aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

		// Enabled cameras on active objects, lowest depth first.
		public static Camera[] allCameras
		{
			get
			{
				var l = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c != null && c.isActiveAndEnabled) l.Add(c);
				l.Sort((a, b) => a.depth.CompareTo(b.depth));
				return l.ToArray();
			}
		}
		// The frame's rendering draws nothing: each enabled camera, lowest depth first, gets its onPreRender call.
		internal static void Render()
		{
			if (onPreRender != null) foreach (Camera c in allCameras) onPreRender(c);
		}
		public static Camera main { get { foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c; return null; } }
		public static Camera current { get { return null; } }

		// Half extents of the view at distance 1 (perspective) or of the whole view (orthographic).
		Vector2 HalfExtents(float z)
		{
			float hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(hy * aspect, hy);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 e = HalfExtents(local.z);
			float nx = e.x != 0f ? local.x / e.x : 0f, ny = e.y != 0f ? local.y / e.y : 0f;
			return new Vector3((nx + 1f) * 0.5f, (ny + 1f) * 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 e = HalfExtents(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ViewportToScreenPoint(Vector3 position) { Rect p = pixelRect; return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z); }
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// The ray starts on the near plane; it runs from the eye (perspective) or along the view (orthographic).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			v.z = nearClipPlane;
			Vector3 origin = ViewportToWorldPoint(v);
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
			return new Ray(origin, dir);
		}
	}
}
