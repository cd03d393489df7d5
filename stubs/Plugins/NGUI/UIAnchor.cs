// Stand-in for NGUI's UIAnchor and UIStretch: place / size an object against a container's rectangle or a camera's view.
using UnityEngine;

internal static class NGUIAnchorArea
{
	// World corners (bottom-left, top-left, top-right, bottom-right) of the container's rectangle or the camera's view.
	public static Vector3[] Corners(GameObject container, Camera cam, Transform self)
	{
		if (container != null)
		{
			UIRect r = container.GetComponent<UIRect>();
			if (r != null) return r.worldCorners;
		}
		// Nothing here looks up a camera, so UIAnchor and UIStretch do nothing when the container
		// has no UIRect and uiCamera is unset. NGUI's versions find the camera for the object's
		// layer when uiCamera is null.
		if (cam == null) return null;
		float z = Mathf.Abs(cam.transform.InverseTransformPoint(self.position).z);
		return new Vector3[] {
			cam.ViewportToWorldPoint(new Vector3(0f, 0f, z)), cam.ViewportToWorldPoint(new Vector3(0f, 1f, z)),
			cam.ViewportToWorldPoint(new Vector3(1f, 1f, z)), cam.ViewportToWorldPoint(new Vector3(1f, 0f, z)) };
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	[System.NonSerialized] public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;

	protected virtual void Start() { Update(); }

	protected virtual void Update()
	{
		Vector3[] c = NGUIAnchorArea.Corners(container, uiCamera, transform);
		if (c == null) return;
		float fx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 1f : 0.5f;
		float fy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
		Vector3 right = c[3] - c[0], up = c[1] - c[0];
		Vector3 p = c[0] + right * (fx + relativeOffset.x) + up * (fy + relativeOffset.y);
		Transform parent = transform.parent;
		if (parent != null)
		{
			Vector3 lp = parent.InverseTransformPoint(p);
			lp.z = transform.localPosition.z;
			transform.localPosition = lp;
		}
		else transform.position = new Vector3(p.x, p.y, transform.position.z);
		if (runOnlyOnce) enabled = false;
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight, FillKeepingRatio, FitInternalKeepingRatio }

	[System.NonSerialized] public Camera uiCamera;
	public GameObject container;
	public Style style = Style.None;
	public bool runOnlyOnce = true;
	public Vector2 relativeSize = Vector2.one;

	protected virtual void Update()
	{
		if (style == Style.None) return;
		Vector3[] c = NGUIAnchorArea.Corners(container, uiCamera, transform);
		if (c == null) return;
		Transform parent = transform.parent;
		if (parent != null) for (int i = 0; i < 4; ++i) c[i] = parent.InverseTransformPoint(c[i]);
		float w = Vector3.Distance(c[0], c[3]) * relativeSize.x;
		float h = Vector3.Distance(c[0], c[1]) * relativeSize.y;
		UIWidget widget = GetComponent<UIWidget>();
		Vector2 size = widget != null ? new Vector2(widget.width, widget.height) : new Vector2(transform.localScale.x, transform.localScale.y);
		if (style == Style.Horizontal || style == Style.Both) size.x = w;
		if (style == Style.Vertical || style == Style.Both) size.y = h;
		if (style == Style.BasedOnHeight) { size.x = h * (size.y > 0f ? size.x / size.y : 1f); size.y = h; }
		if (style == Style.FillKeepingRatio || style == Style.FitInternalKeepingRatio)
		{
			float sx = size.x > 0f ? w / size.x : 1f, sy = size.y > 0f ? h / size.y : 1f;
			float s = style == Style.FillKeepingRatio ? Mathf.Max(sx, sy) : Mathf.Min(sx, sy);
			size *= s;
		}
		if (widget != null) widget.SetDimensions(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
		else transform.localScale = new Vector3(size.x, size.y, transform.localScale.z);
		if (runOnlyOnce) enabled = false;
	}
}
