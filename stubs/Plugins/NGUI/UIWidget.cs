// Stand-in for NGUI's UIWidget: a rectangle with pivot, size, depth, color and material; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Material mMat;

	public bool autoResizeBoxCollider;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public virtual Material material { get { return mMat; } set { mMat = value; } }
	/// <summary>
	/// Setting mainTexture or shader does nothing in this stub; on NGUI's base UIWidget these
	/// setters throw NotImplementedException.
	/// </summary>
	public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }
	public virtual Shader shader { get { Material m = material; return m != null ? m.shader : null; } set { } }

	public UIPanel panel
	{
		get { if (mPanel == null || !IsUnder(mPanel.transform)) mPanel = NGUITools.FindInParents<UIPanel>(gameObject); return mPanel; }
		set { mPanel = value; }
	}

	bool IsUnder(Transform t)
	{
		for (Transform p = cachedTransform; p != null; p = p.parent) if (p == t) return true;
		return false;
	}

	public Vector2 localSize { get { Vector3[] c = localCorners; return c[2] - c[0]; } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	public virtual void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, minWidth);
		h = Mathf.Max(h, minHeight);
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		OnDimensionsChanged();
	}

	protected virtual void OnDimensionsChanged() { if (autoResizeBoxCollider) ResizeCollider(); }

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = Vector3.Lerp(c[0], c[2], 0.5f);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	public virtual void MakePixelPerfect()
	{
		// Only x and y are rounded here; NGUI's version also rounds z and sets the local scale to
		// the sign of x and y, with z scale 1.
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	// Sets position and size so the anchored edges sit where the anchors say; unanchored edges keep their place.
	protected override void OnAnchor()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		Vector2 po = pivotOffset;
		float lt = leftAnchor.target != null ? AnchorEdge(leftAnchor, true) : pos.x - po.x * mWidth;
		float rt = rightAnchor.target != null ? AnchorEdge(rightAnchor, true) : lt + mWidth;
		if (leftAnchor.target == null && rightAnchor.target != null) lt = rt - mWidth;
		float bt = bottomAnchor.target != null ? AnchorEdge(bottomAnchor, false) : pos.y - po.y * mHeight;
		float tt = topAnchor.target != null ? AnchorEdge(topAnchor, false) : bt + mHeight;
		if (bottomAnchor.target == null && topAnchor.target != null) bt = tt - mHeight;
		Vector3 np = new Vector3(Mathf.Lerp(lt, rt, po.x), Mathf.Lerp(bt, tt, po.y), pos.z);
		if (np != pos) t.localPosition = np;
		SetDimensions(Mathf.RoundToInt(rt - lt), Mathf.RoundToInt(tt - bt));
	}
}
