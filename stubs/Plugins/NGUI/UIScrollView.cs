// Stand-in for NGUI's UIScrollView, UIDragScrollView, SpringPanel and UICenterOnChild: a panel whose content moves
// under its clip region (position and clip offset shift together), kept in step with its scroll bars.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Vertical;
	public float scrollWheelFactor = 0.25f;
	public float momentumAmount = 35f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	[System.NonSerialized] public UICenterOnChild centerOnChild;

	UIPanel mPanel;
	bool mIgnoreCallbacks;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	// Box around the content's widgets in the panel's space.
	void ContentBox(out Vector3 min, out Vector3 max) { NGUIMath.CalculateRelativeWidgetBounds(transform, transform, false, out min, out max); }

	Vector4 clipRegion { get { return panel != null ? panel.finalClipRegion : Vector4.zero; } }

	protected virtual void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars(true);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	// Moves the content so the view shows the spot at (x, y) of the scrollable range (0,0 = top left, 1,1 = bottom right).
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		Vector3 min, max;
		ContentBox(out min, out max);
		if (min.x == max.x && min.y == max.y) return;
		Vector4 clip = clipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(min.x + hx, max.x - hx, x);
		float oy = Mathf.Lerp(max.y - hy, min.y + hy, y);
		Vector3 pos = transform.localPosition;
		Vector2 co = panel.clipOffset;
		if (canMoveHorizontally) { pos.x += clip.x - ox; co.x += ox - clip.x; }
		if (canMoveVertically) { pos.y += clip.y - oy; co.y += oy - clip.y; }
		transform.localPosition = pos;
		panel.clipOffset = co;
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	// Sets each scroll bar's value (and bar size) from where the view sits over the content.
	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Vector3 min, max;
		ContentBox(out min, out max);
		Vector4 clip = clipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null)
			SetBar(horizontalScrollBar, max.x - min.x, clip.z, (clip.x - clip.z * 0.5f) - min.x);
		if (verticalScrollBar != null)
			SetBar(verticalScrollBar, max.y - min.y, clip.w, max.y - (clip.y + clip.w * 0.5f));
		mIgnoreCallbacks = false;
	}

	static void SetBar(UIProgressBar bar, float contentSize, float viewSize, float scrolled)
	{
		float range = contentSize - viewSize;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = contentSize > 0f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
		bar.value = range > 0f ? Mathf.Clamp01(scrolled / range) : 0f;
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
		UpdateScrollbars(false);
	}

	// Mouse-wheel style scroll: each unit of delta moves the content scrollWheelFactor * momentumAmount along the axis.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f) return;
		DisableSpring();
		// The content moves at once here, while NGUI's UIScrollView only accumulates the wheel
		// delta and moves the content with momentum over later frames.
		float d = delta * scrollWheelFactor * momentumAmount;
		MoveRelative(canMoveHorizontally ? new Vector3(d, 0f, 0f) : new Vector3(0f, -d, 0f));
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Pulls the content back so it covers the view (or sits on the content pivot when it is smaller than the view).
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		Vector3 min, max;
		ContentBox(out min, out max);
		Vector4 clip = clipRegion;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally) offset.x = ConstrainAxis(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, NGUIMath.GetPivotOffset(contentPivot).x);
		if (canMoveVertically) offset.y = ConstrainAxis(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, NGUIMath.GetPivotOffset(contentPivot).y);
		if (offset.sqrMagnitude <= 0.01f) return false;
		if (instant) MoveRelative(offset);
		else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	static float ConstrainAxis(float cMin, float cMax, float vMin, float vMax, float pivot)
	{
		if (cMax - cMin < vMax - vMin)
		{
			float target = Mathf.Lerp(vMin, vMax - (cMax - cMin), pivot);
			return target - cMin;
		}
		if (cMin > vMin) return vMin - cMin;
		if (cMax < vMax) return vMax - cMax;
		return 0f;
	}
}

/// <summary>
/// This stub only finds its scroll view, while NGUI's UIDragScrollView also passes press, drag and
/// scroll events on to it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
	[System.NonSerialized] public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	// Springs the panel's position (and clip offset the other way) toward target; disables itself on arrival.
	protected virtual void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = (target - after).sqrMagnitude < 0.01f;
		if (done) after = target;
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = after - before;
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - offset.x, co.y - offset.y);
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				onFinished();
				current = null;
			}
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void OnEnable()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView != null) mScrollView.centerOnChild = this;
		Recenter();
	}

	protected virtual void OnDisable()
	{
		if (mScrollView != null && mScrollView.centerOnChild == this) mScrollView.centerOnChild = null;
	}

	// Centres on the active child nearest the middle of the view.
	public void Recenter()
	{
		// Re-centring here happens only on enable or when called, while NGUI's UICenterOnChild
		// also hooks the scroll view's drag-finished callbacks so it re-centres after each drag.
		if (mScrollView == null || mScrollView.panel == null) return;
		Vector3[] c = mScrollView.panel.worldCorners;
		Vector3 center = (c[0] + c[2]) * 0.5f;
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = t; }
		}
		if (closest != null) CenterOn(closest);
	}

	// Springs the scroll view so target sits in the middle of the view.
	public void CenterOn(Transform target)
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (target == null || mScrollView == null || mScrollView.panel == null) return;
		Transform panelTrans = mScrollView.panel.cachedTransform;
		Vector3[] c = mScrollView.panel.worldCorners;
		Vector3 center = (c[0] + c[2]) * 0.5f;
		mCenteredObject = target.gameObject;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(center);
		if (!mScrollView.canMoveHorizontally) offset.x = 0f;
		if (!mScrollView.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panelTrans.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
