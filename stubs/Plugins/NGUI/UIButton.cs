// Stand-in for NGUI's UIButtonColor and UIButton: button states with colors (via TweenColor) and sprites;
// OnClick runs the onClick EventDelegates while UIButton.current is set.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mDefaultColor = Color.white;
	protected State mState = State.Normal;
	protected bool mInitDone;
	protected UIWidget mWidget;

	// As NGUI's editor sets a new button's tweenTarget: its own object (the state colors and sprites go to its own widget).
	public UIButtonColor() { tweenTarget = gameObject; }

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) UpdateColor(true); }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnEnable()
	{
		if (!mInitDone) OnInit();
		if (mState != State.Disabled) SetState(State.Normal, true);
	}

	protected virtual void OnDisable()
	{
		if (mInitDone && mState != State.Disabled) SetState(State.Normal, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		UpdateColor(instant);
	}

	protected Color GetColor(State s)
	{
		if (s == State.Hover) return hover;
		if (s == State.Pressed) return pressed;
		if (s == State.Disabled) return disabledColor;
		return mDefaultColor;
	}

	// Moves the target's color toward the state's color through a TweenColor on the target (at once when instant).
	public void UpdateColor(bool instant)
	{
		if (!mInitDone) OnInit();
		if (tweenTarget == null) return;
		TweenColor tc = TweenColor.Begin(tweenTarget, duration, GetColor(mState));
		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public bool dragHighlight;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[System.NonSerialized] protected UISprite mSprite;
	[System.NonSerialized] protected string mNormalSprite;
	bool mEnabledFlag = true;

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	// Enabled when the component is enabled and its collider (if it has one) is enabled.
	public override bool isEnabled
	{
		// A button with no Collider counts as enabled here, and a Collider2D is never checked.
		// NGUI's UIButton is enabled only with an enabled Collider or Collider2D.
		get
		{
			if (!enabled || !mEnabledFlag) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			mEnabledFlag = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
	}

	protected override void OnEnable()
	{
		if (!mInitDone) OnInit();
		if (isEnabled) SetState(State.Normal, true);
		else SetState(State.Disabled, true);
	}

	protected virtual void OnClick()
	{
		// NGUI's UIButton also ignores right and middle mouse clicks at this point. This stub runs
		// onClick for any click while no other click is running and the button is enabled.
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (state == State.Hover) SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
		else if (state == State.Pressed) SetSprite(pressedSprite);
		else if (state == State.Disabled) SetSprite(disabledSprite);
		else SetSprite(mNormalSprite);
	}

	protected void SetSprite(string sp)
	{
		if (mSprite == null && tweenTarget != null) mSprite = tweenTarget.GetComponent<UISprite>();
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}
