// Stand-in for NGUI's TypewriterEffect: reveals its label's text charsPerSecond at a time (markup tags at once), then
// runs onFinished; Finish shows the whole text at once.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mCurrentOffset = 0;
		Update();
	}

	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset && mLabel != null)
		{
			mCurrentOffset = mFullText.Length;
			mLabel.text = mFullText;
		}
		RunFinished();
	}

	void RunFinished()
	{
		TypewriterEffect before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
	}

	protected virtual void OnEnable() { mReset = true; mActive = true; }

	protected virtual void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mCurrentOffset = 0;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
			mNextChar = 0f;
		}
		if (mLabel == null) { mActive = false; return; }
		while (mCurrentOffset < mFullText.Length && mNextChar <= RealTime.time)
		{
			while (NGUIText.ParseSymbol(mFullText, ref mCurrentOffset)) { }
			if (mCurrentOffset < mFullText.Length) ++mCurrentOffset;
			// Every character waits the same 1/charsPerSecond. NGUI's TypewriterEffect adds
			// delayOnPeriod after punctuation and delayOnNewLine after line breaks, and can fade
			// characters in.
			float delay = 1f / Mathf.Max(1, charsPerSecond);
			mNextChar = (mNextChar == 0f ? RealTime.time : mNextChar) + delay;
			mLabel.text = mFullText.Substring(0, mCurrentOffset);
		}
		if (mCurrentOffset >= mFullText.Length)
		{
			mLabel.text = mFullText;
			mActive = false;
			RunFinished();
		}
	}
}
