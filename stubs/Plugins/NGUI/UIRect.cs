// Stand-in for NGUI's UIRect: base of widgets and panels; four edge anchors that follow a target's rectangle.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		[System.NonSerialized] public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
		public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }

		// The target's four edge centres (left, top, right, bottom) in the space of relativeTo, or null for a bare point.
		public Vector3[] GetSides(Transform relativeTo)
		{
			if (target == null) return null;
			if (rect == null || rect.transform != target) rect = target.GetComponent<UIRect>();
			// A target with no UIRect gives null here even when it holds a camera, while NGUI's
			// AnchorPoint then takes the camera's view edges instead.
			return rect != null ? rect.GetSides(relativeTo) : null;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	Transform mTrans;
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }
	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	public virtual bool isAnchoredHorizontally { get { return leftAnchor.target != null || rightAnchor.target != null; } }
	public virtual bool isAnchoredVertically { get { return bottomAnchor.target != null || topAnchor.target != null; } }

	public virtual Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners;
		Vector3[] s = new Vector3[4];
		s[0] = Vector3.Lerp(c[0], c[1], 0.5f);
		s[1] = Vector3.Lerp(c[1], c[2], 0.5f);
		s[2] = Vector3.Lerp(c[2], c[3], 0.5f);
		s[3] = Vector3.Lerp(c[3], c[0], 0.5f);
		if (relativeTo != null) for (int i = 0; i < 4; ++i) s[i] = relativeTo.InverseTransformPoint(s[i]);
		return s;
	}

	// Edge position along one axis in the parent's space: from the target's sides, else from the target's position.
	protected float AnchorEdge(AnchorPoint a, bool horizontal)
	{
		Transform parent = cachedTransform.parent;
		Vector3[] sides = a.GetSides(parent);
		if (sides != null)
			return horizontal ? Mathf.Lerp(sides[0].x, sides[2].x, a.relative) + a.absolute
				: Mathf.Lerp(sides[3].y, sides[1].y, a.relative) + a.absolute;
		Vector3 p = parent != null ? parent.InverseTransformPoint(a.target.position) : a.target.position;
		return (horizontal ? p.x : p.y) + a.absolute;
	}

	public void ResetAnchors()
	{
		leftAnchor.rect = leftAnchor.target != null ? leftAnchor.target.GetComponent<UIRect>() : null;
		rightAnchor.rect = rightAnchor.target != null ? rightAnchor.target.GetComponent<UIRect>() : null;
		bottomAnchor.rect = bottomAnchor.target != null ? bottomAnchor.target.GetComponent<UIRect>() : null;
		topAnchor.rect = topAnchor.target != null ? topAnchor.target.GetComponent<UIRect>() : null;
	}

	public void UpdateAnchors()
	{
		if (isAnchoredHorizontally || isAnchoredVertically) OnAnchor();
	}

	public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }

	protected abstract void OnAnchor();

	public void SetAnchor(Transform t) { SetAnchor(t != null ? t.gameObject : null, 0, 0, 0, 0); }
	public void SetAnchor(GameObject go) { SetAnchor(go, 0, 0, 0, 0); }

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAndUpdateAnchors();
	}

	protected virtual void Start() { ResetAndUpdateAnchors(); }
	/// <summary>
	/// Anchors are recomputed every frame here, while NGUI's UIRect does this only when its anchor
	/// update mode is set to update.
	/// </summary>
	protected virtual void Update() { UpdateAnchors(); }
}
