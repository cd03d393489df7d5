// Stand-in for NGUI's UIGrid and UITable: lay out the (active) children in fixed cells, or in columns and rows sized
// by each child's widget bounds.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class NGUIChildren
{
	public static List<Transform> Collect(Transform parent, bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	// Stable sort (insertion) so equal keys keep the hierarchy order.
	public static void Sort(List<Transform> list, Comparison<Transform> cmp)
	{
		if (cmp == null) return;
		for (int i = 1; i < list.Count; ++i)
		{
			Transform item = list[i];
			int j = i - 1;
			for (; j >= 0 && cmp(list[j], item) > 0; --j) list[j + 1] = list[j];
			list[j + 1] = item;
		}
	}

	public static void KeepWithinPanel(Transform t)
	{
		// This only acts through a UIScrollView found in the parents. NGUI's grid and table
		// constrain themselves to their UIPanel's bounds even without a scroll view, and then only
		// update that scroll view's scroll bars.
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(t);
		if (sv != null) sv.RestrictWithinBounds(true);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }

	public Arrangement arrangement = Arrangement.Horizontal;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool keepWithinPanel;

	public bool repositionNow { set { if (value) enabled = true; } }

	public List<Transform> GetChildList() { return NGUIChildren.Collect(transform, hideInactive); }

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public void AddChild(Transform trans) { AddChild(trans, true); }

	public void AddChild(Transform trans, bool sort)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { Reposition(); enabled = false; }

	// Places children cell by cell (row-first for Horizontal, column-first for Vertical), maxPerLine per line,
	// then shifts them all so the block sits on the pivot.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		if (arrangement == Arrangement.CellSnap)
		{
			foreach (Transform t in list)
			{
				Vector3 p = t.localPosition;
				if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
				t.localPosition = p;
			}
		}
		else
		{
			int a = 0, b = 0, maxA = 0, maxB = 0;
			foreach (Transform t in list)
			{
				int col = arrangement == Arrangement.Horizontal ? a : b;
				int row = arrangement == Arrangement.Horizontal ? b : a;
				t.localPosition = new Vector3(cellWidth * col, -cellHeight * row, t.localPosition.z);
				maxA = Mathf.Max(maxA, a);
				maxB = Mathf.Max(maxB, b);
				if (maxPerLine > 0 && ++a >= maxPerLine) { a = 0; ++b; }
				else if (maxPerLine <= 0) ++a;
			}
			if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
			{
				int cols = arrangement == Arrangement.Horizontal ? maxA : maxB;
				int rows = arrangement == Arrangement.Horizontal ? maxB : maxA;
				Vector2 po = NGUIMath.GetPivotOffset(pivot);
				float fx = Mathf.Lerp(0f, cols * cellWidth, po.x);
				float fy = Mathf.Lerp(-rows * cellHeight, 0f, po.y);
				foreach (Transform t in list)
				{
					Vector3 p = t.localPosition;
					t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
				}
			}
		}
		if (keepWithinPanel) NGUIChildren.KeepWithinPanel(transform);
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public Vector2 padding = Vector2.zero;
	public Comparison<Transform> onCustomSort;

	public bool repositionNow { set { if (value) enabled = true; } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = NGUIChildren.Collect(transform, hideInactive);
		// The list is sorted whenever onCustomSort is set. NGUI's UITable uses that comparison
		// only when its sorting field is Custom, and it sorts with List.Sort, which does not keep
		// children with equal keys in hierarchy order.
		NGUIChildren.Sort(list, onCustomSort);
		return list;
	}

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { Reposition(); enabled = false; }

	// Lays children out in columns (columns == 0: one row); each column is as wide as its widest child and each row as
	// tall as its tallest, plus padding; a child sits in its cell by cellAlignment, the whole block on the pivot.
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		int n = list.Count;
		if (n == 0) return;
		int perRow = columns > 0 ? columns : n;
		int rowCount = (n + perRow - 1) / perRow;
		Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
		float[] colW = new float[perRow];
		float[] rowH = new float[rowCount];
		for (int i = 0; i < n; ++i)
		{
			Vector3 mn, mx;
			NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i], !hideInactive, out mn, out mx);
			Vector3 s = list[i].localScale;
			mins[i] = new Vector3(Mathf.Min(mn.x * s.x, mx.x * s.x), Mathf.Min(mn.y * s.y, mx.y * s.y));
			maxs[i] = new Vector3(Mathf.Max(mn.x * s.x, mx.x * s.x), Mathf.Max(mn.y * s.y, mx.y * s.y));
			colW[i % perRow] = Mathf.Max(colW[i % perRow], maxs[i].x - mins[i].x);
			rowH[i / perRow] = Mathf.Max(rowH[i / perRow], maxs[i].y - mins[i].y);
		}
		Vector2 ca = NGUIMath.GetPivotOffset(cellAlignment);
		float totalW = 0f, totalH = 0f;
		foreach (float w in colW) totalW += w + padding.x * 2f;
		foreach (float h in rowH) totalH += h + padding.y * 2f;
		float y = 0f;
		for (int r = 0, i = 0; r < rowCount; ++r)
		{
			float x = 0f;
			for (int c = 0; c < perRow && i < n; ++c, ++i)
			{
				float w = maxs[i].x - mins[i].x, h = maxs[i].y - mins[i].y;
				float left = x + padding.x + (colW[c] - w) * ca.x;
				float top = y + padding.y + (rowH[r] - h) * (1f - ca.y);
				Vector3 p = list[i].localPosition;
				p.x = left - mins[i].x;
				p.y = direction == Direction.Down ? -top - maxs[i].y : top - mins[i].y;
				list[i].localPosition = p;
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			float fx = Mathf.Lerp(0f, totalW, po.x);
			float fy = direction == Direction.Down ? Mathf.Lerp(-totalH, 0f, po.y) : Mathf.Lerp(0f, totalH, po.y);
			foreach (Transform t in list)
			{
				Vector3 p = t.localPosition;
				t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
			}
		}
		if (keepWithinPanel) NGUIChildren.KeepWithinPanel(transform);
	}
}
