// Stand-in for NGUI's UILabel: holds its text and style; wraps and measures with NGUIText's fixed-width glyph model.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] int mSpacingX;
	[SerializeField] int mSpacingY;
	[SerializeField] int mMaxLineCount;

	public Color effectColor = Color.black;

	bool mProcessing;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; ProcessText(); }
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); ProcessText(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Mathf.Max(0, value); ProcessText(); } }
	public int lineWidth { get { return width; } set { width = value; } }

	public void UpdateNGUIText()
	{
		NGUIText.bitmapFont = null;
		NGUIText.fontSize = mFontSize;
		NGUIText.fontScale = 1f;
		NGUIText.pixelDensity = 1f;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.regionWidth = mWidth;
		NGUIText.regionHeight = mHeight;
		NGUIText.maxLines = mMaxLineCount;
		NGUIText.encoding = true;
		NGUIText.tint = mColor;
		NGUIText.gradient = false;
		// Automatic always prints as left-aligned here, while NGUI's UILabel maps it from the
		// widget's pivot to left, centre or right.
		NGUIText.alignment = mAlignment == NGUIText.Alignment.Automatic ? NGUIText.Alignment.Left : mAlignment;
		NGUIText.Update();
	}

	// Wraps the text; free-resizing labels take the printed size, height-resizing labels the printed height.
	public void ProcessText()
	{
		if (mProcessing) return;
		mProcessing = true;
		UpdateNGUIText();
		if (mOverflow == Overflow.ResizeFreely) NGUIText.regionWidth = 1000000;
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) NGUIText.regionHeight = 1000000;
		// ShrinkContent only lifts the height limit here and keeps the font size, while NGUI's
		// UILabel lowers the print size until the wrapped text fits the widget.
		if (mOverflow == Overflow.ShrinkContent) NGUIText.regionHeight = 1000000;
		string processed;
		NGUIText.WrapText(mText, out processed);
		Vector2 printed = NGUIText.CalculatePrintedSize(processed);
		if (mOverflow == Overflow.ResizeFreely)
			SetDimensions(Mathf.CeilToInt(printed.x), Mathf.CeilToInt(Mathf.Max(printed.y, mFontSize)));
		else if (mOverflow == Overflow.ResizeHeight)
			SetDimensions(mWidth, Mathf.CeilToInt(Mathf.Max(printed.y, mFontSize)));
		mProcessing = false;
	}

	protected override void OnDimensionsChanged()
	{
		base.OnDimensionsChanged();
		ProcessText();
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ShrinkContent || mOverflow == Overflow.ClampContent)
		{
			Overflow keep = mOverflow;
			mOverflow = Overflow.ResizeFreely;
			ProcessText();
			mOverflow = keep;
		}
	}

	public bool Wrap(string text, out string final) { return Wrap(text, out final, 1000000); }

	public bool Wrap(string text, out string final, int height)
	{
		UpdateNGUIText();
		NGUIText.regionHeight = height;
		return NGUIText.WrapText(text ?? "", out final);
	}
}
