// Stand-in for NGUI's UIWrapContent: lines its children up itemSize apart along the scroll view's axis and, as the
// view moves, wraps the ones that fall off one end round to the other, calling onInitializeItem with the real index
// (vertical lists count down: 0, -1, -2, ...).
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mPanel != null) mPanel.onClipMove = OnMove;
	}

	protected virtual void OnMove(UIPanel panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		mHorizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
		return true;
	}

	void CollectChildren()
	{
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
		{
			Transform t = mTrans.GetChild(i);
			mChildren.Add(t);
		}
	}

	// Orders the children by their place along the axis, then lines them up from index 0.
	public void SortBasedOnScrollMovement()
	{
		CacheScrollView();
		CollectChildren();
		if (mHorizontal) NGUIChildren.Sort(mChildren, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else NGUIChildren.Sort(mChildren, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		ResetChildPositions();
	}

	protected virtual void ResetChildPositions()
	{
		if (mTrans == null) CacheScrollView();
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	// Moves children that drifted more than half the strip away from the view's centre to the other end,
	// if their new index is within [minIndex, maxIndex] (or the range is open: minIndex == maxIndex).
	public virtual void WrapContent()
	{
		if (mTrans == null) CacheScrollView();
		if (mPanel == null || mChildren.Count == 0) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] c = mPanel.worldCorners;
		for (int i = 0; i < 4; ++i) c[i] = mTrans.InverseTransformPoint(c[i]);
		Vector3 center = Vector3.Lerp(c[0], c[2], 0.5f);
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float along = mHorizontal ? pos.x : pos.y;
			float distance = along - (mHorizontal ? center.x : center.y);
			float moved = along;
			while (distance < -extents) { moved += extents * 2f; distance += extents * 2f; }
			while (distance > extents) { moved -= extents * 2f; distance -= extents * 2f; }
			if (moved == along) continue;
			int realIndex = Mathf.RoundToInt(moved / itemSize);
			if (minIndex != maxIndex && (realIndex < minIndex || realIndex > maxIndex)) continue;
			if (mHorizontal) pos.x = moved; else pos.y = moved;
			t.localPosition = pos;
			UpdateItem(t, i);
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
