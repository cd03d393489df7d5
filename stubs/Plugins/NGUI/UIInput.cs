// Stand-in for NGUI's UIInput: holds the typed value (cut to characterLimit), shows it on its label, runs onChange
// when it changes, onSubmit on Submit and onDeselect when it loses focus, with UIInput.current set while they run;
// focus follows UICamera selection.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public KeyboardType keyboardType = KeyboardType.Default;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	[System.NonSerialized] protected string mDefaultText;
	protected static TouchScreenKeyboard mKeyboard;

	public string value
	{
		get { return mValue ?? ""; }
		set
		{
			Init();
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == (mValue ?? "")) return;
			mValue = v;
			UpdateLabel();
			if (current == null && EventDelegate.IsValid(onChange))
			{
				current = this;
				try { EventDelegate.Execute(onChange); }
				finally { current = null; }
			}
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (selection == this) UICamera.selectedObject = null;
		}
	}

	// The label's own text, before any value was shown on it, is the placeholder.
	void Init()
	{
		if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
	}

	protected virtual void Start() { Init(); UpdateLabel(); }

	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		UIInput before = current;
		current = this;
		try { EventDelegate.Execute(onSubmit); }
		finally { current = before; }
	}

	public void RemoveFocus() { isSelected = false; }

	public void UpdateLabel()
	{
		if (label == null) return;
		Init();
		string v = mValue ?? "";
		if (v.Length == 0) label.text = mDefaultText;
		else label.text = v;
	}

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected) OnSelectEvent();
		else OnDeselectEvent();
	}

	protected virtual void OnSelectEvent() { selection = this; Init(); }

	// Losing focus runs onDeselect (with current set when no other input is current).
	protected virtual void OnDeselectEvent()
	{
		if (selection == this) selection = null;
		mKeyboard = null;
		if (current == null && EventDelegate.IsValid(onDeselect))
		{
			current = this;
			try { EventDelegate.Execute(onDeselect); }
			finally { current = null; }
		}
		UpdateLabel();
	}

	// Takes text from an open on-screen keyboard; when it closes, submits (unless cancelled) and drops the focus.
	protected virtual void Update()
	{
		if (mKeyboard == null || !isSelected) return;
		string text = mKeyboard.text;
		if (text != mValue) value = text;
		if (mKeyboard.done || !mKeyboard.active)
		{
			bool cancelled = mKeyboard.wasCanceled;
			mKeyboard = null;
			if (!cancelled) Submit();
			isSelected = false;
		}
	}
}
