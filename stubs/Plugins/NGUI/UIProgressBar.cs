// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a 0..1 value that runs onChange
// at its start and when it changes and shows itself as the foreground widget's fill or width.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
	public delegate void OnDragFinished();

	public static UIProgressBar current;

	public OnDragFinished onDragFinished;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;
	[System.NonSerialized] UIWidget mFG;
	int mFullSize = -1;

	public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; mFullSize = -1; ForceUpdate(); } }

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			RunOnChange();
		}
	}

	// As NGUI's, the start runs onChange once, so labels that show the value fill in.
	protected virtual void Start()
	{
		RunOnChange();
		ForceUpdate();
	}

	void RunOnChange()
	{
		if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}

	// A filled sprite takes the value as its fill amount; any other foreground widget is sized to that share.
	public virtual void ForceUpdate()
	{
		if (mFG == null) return;
		UISprite sp = mFG as UISprite;
		if (sp != null && sp.type == UISprite.Type.Filled) { sp.fillAmount = value; return; }
		bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
		if (mFullSize < 0) mFullSize = horizontal ? mFG.width : mFG.height;
		int size = Mathf.RoundToInt(mFullSize * value);
		if (horizontal) mFG.width = size; else mFG.height = size;
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
	[SerializeField] protected float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
