// Stand-in for NGUI's UICamera: the event camera's shared state (current camera, last positions, hovered/selected object)
// and Notify, which delivers an NGUI event message to an object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera current;
	public static Camera currentCamera;
	public static Vector2 lastEventPosition;
	public static Vector2 lastTouchPosition;
	public static GameObject hoveredObject;
	static GameObject mSelected;

	Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// Moving the selection sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void OnEnable()
	{
		if (current == null) current = this;
		if (currentCamera == null) currentCamera = cachedCamera;
	}

	protected virtual void OnDisable()
	{
		if (current == this) current = null;
	}

	protected virtual void OnDestroy()
	{
		if (current == this) current = null;
		if (currentCamera == cachedCamera) currentCamera = null;
	}
}
