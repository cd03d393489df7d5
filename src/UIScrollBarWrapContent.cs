// Scroll bar of a UIWrapContent list: its size is the visible share of the whole list (every index, not only the
// reused rows), and moving it re-wraps the rows so they follow the view.
using UnityEngine;

public class UIScrollBarWrapContent : UIScrollBar
{
	public UIWrapContent m_WrapContents;

	protected override void Start()
	{
		base.Start();
		EventDelegate.Add(onChange, OnBarMoved);
	}

	private void LateUpdate()
	{
		if (m_WrapContents == null) return;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(m_WrapContents.gameObject);
		if (panel == null) return;
		float total = m_WrapContents.itemSize * (Mathf.Abs(m_WrapContents.minIndex - m_WrapContents.maxIndex) + 1);
		barSize = total > 0f ? Mathf.Clamp01(panel.height / total) : 1f;
	}

	private void OnBarMoved()
	{
		if (m_WrapContents != null) m_WrapContents.WrapContent();
	}
}
