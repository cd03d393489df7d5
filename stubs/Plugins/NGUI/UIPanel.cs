// Stand-in for NGUI's UIPanel and UIDrawCall.Clipping: a widget container with alpha, depth, sorting order and a clip region.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mSortingOrder;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	/// <summary>
	/// Setting depth only stores the value here, while NGUI's UIPanel also re-sorts its list of
	/// panels so draw order follows the new depth.
	/// </summary>
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>
	/// The sorting order is only stored here, whereas NGUI's UIPanel passes a new sorting order on
	/// to its draw calls.
	/// </summary>
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	// The visible region in the panel's own space: centre x, y and size z, w.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float h = root != null ? root.activeHeight : Screen.height;
		float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 16f / 9f;
		return new Vector2(h * aspect, h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	// Anchors move the clip region's edges; a panel without clipping has nothing to resize.
	protected override void OnAnchor()
	{
		if (mClipping == UIDrawCall.Clipping.None) return;
		Vector3 pos = cachedTransform.localPosition;
		Vector4 r = finalClipRegion;
		float lt = leftAnchor.target != null ? AnchorEdge(leftAnchor, true) : pos.x + r.x - r.z * 0.5f;
		float rt = rightAnchor.target != null ? AnchorEdge(rightAnchor, true) : lt + r.z;
		if (leftAnchor.target == null && rightAnchor.target != null) lt = rt - r.z;
		float bt = bottomAnchor.target != null ? AnchorEdge(bottomAnchor, false) : pos.y + r.y - r.w * 0.5f;
		float tt = topAnchor.target != null ? AnchorEdge(topAnchor, false) : bt + r.w;
		if (bottomAnchor.target == null && topAnchor.target != null) bt = tt - r.w;
		mClipRange = new Vector4((lt + rt) * 0.5f - pos.x - mClipOffset.x, (bt + tt) * 0.5f - pos.y - mClipOffset.y,
			Mathf.Max(2f, rt - lt), Mathf.Max(2f, tt - bt));
	}
}
