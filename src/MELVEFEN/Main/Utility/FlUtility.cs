// Helpers of the Fl framework: finding objects and Fl objects by path, placing objects, and fixed-view/screen conversion.
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public static class FlUtility
	{
		// the reference screen the Fl motions are laid out for
		public const float FixViewWidth = 1280f;
		/// <summary>
		/// GetFixViewFromScreen and GetScreenFromFixView scale between this size and the real
		/// screen.
		/// </summary>
		public const float FixViewHeight = 720f;

		// The Fl object of the object at path under parent (parent itself when its name is the path).
		public static T FindUI<T>(FlRoot root, GameObject parent, string path, bool isErrorLog = true) where T : FlBase
		{
			var obj = FindObject(parent, path);
			if (obj == null || root == null)
			{
				if (isErrorLog)
				{
					Debug.LogError("FlUtility.FindUI: not found " + path);
				}
				return null;
			}
			// When T is FlMotion, an object not yet registered is built as a motion. If it is
			// already registered as another type, the cast gives null.
			return root.GetFlBase(obj, typeof(T) == typeof(FlMotion)) as T;
		}

		public static T Find<T>(GameObject parent, string path, bool isErrorLog = true) where T : Component
		{
			var obj = FindObject(parent, path);
			if (obj == null)
			{
				if (isErrorLog)
				{
					Debug.LogError("FlUtility.Find: not found " + path);
				}
				return null;
			}
			// Returns null when the object has no component of type T.
			return obj.GetComponent<T>();
		}

		public static float GetAbs(float value)
		{
			return value < 0f ? -value : value;
		}

		public static Vector3 GetFixViewFromScreen(Vector3 screenPosition)
		{
			// Max(1, …) guards against a zero screen size. Example: on a 1920-wide screen, x = 960
			// maps to 640.
			return new Vector3(screenPosition.x * FixViewWidth / Mathf.Max(1, Screen.width), screenPosition.y * FixViewHeight / Mathf.Max(1, Screen.height), screenPosition.z);
		}

		public static Vector3 GetScreenFromFixView(Vector3 fixViewPosition)
		{
			return new Vector3(fixViewPosition.x * Screen.width / FixViewWidth, fixViewPosition.y * Screen.height / FixViewHeight, fixViewPosition.z);
		}

		// Puts obj under parent, keeping its local placement.
		public static void AttachObject(GameObject obj, GameObject parent)
		{
			if (obj == null)
			{
				return;
			}
			// Setting transform.parent keeps the world placement and rewrites the local values, so
			// the local values are saved here and written back after the reparent.
			Vector3 position = obj.transform.localPosition;
			Quaternion rotation = obj.transform.localRotation;
			Vector3 scale = obj.transform.localScale;
			obj.transform.parent = (parent != null) ? parent.transform : null;
			obj.transform.localPosition = position;
			obj.transform.localRotation = rotation;
			obj.transform.localScale = scale;
		}

		public static void MoveToPosition2D(GameObject obj, Vector3 position, Vector2 offset, float z)
		{
			if (obj != null)
			{
				// z is set outright rather than offset, unlike x and y.
				obj.transform.localPosition = new Vector3(position.x + offset.x, position.y + offset.y, z);
			}
		}

		private static GameObject FindObject(GameObject parent, string path)
		{
			if (parent == null || string.IsNullOrEmpty(path))
			{
				// A null parent or an empty path gives the parent itself.
				return parent;
			}
			if (parent.name == path)
			{
				return parent;
			}
			// First tries a direct child (or a slash path); if that fails, searches every
			// descendant, inactive ones included, and takes the first whose name matches exactly.
			Transform found = parent.transform.FindChild(path);
			if (found == null)
			{
				foreach (var child in parent.GetComponentsInChildren<Transform>(true))
				{
					if (child.name == path)
					{
						return child.gameObject;
					}
				}
				return null;
			}
			return found.gameObject;
		}
	}
}
