// Stand-in for NGUI's NGUIText: shared text settings and a plain fixed-width glyph model
// (advance = fontSize / 2 for ASCII and half-width kana, fontSize for wide characters; line height = fontSize + spacingY).
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
	public enum SymbolStyle { None, Normal, Colored }

	public class GlyphInfo
	{
		public Vector2 v0, v1, u0, u1, u2, u3;
		public float advance;
		public int channel;
	}

	public static UIFont bitmapFont;
	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static float pixelDensity = 1f;
	public static Alignment alignment = Alignment.Left;
	public static Color tint = Color.white;
	public static bool gradient;
	public static Color gradientTop = Color.white;
	public static Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public static float spacingX;
	public static float spacingY;
	public static int regionWidth = 1000000;
	public static int regionHeight = 1000000;
	public static int maxLines;
	public static bool encoding = true;
	public static bool premultiply;
	public static SymbolStyle symbolStyle;
	public static bool useSymbols { get { return bitmapFont != null && bitmapFont.symbols.Count > 0 && encoding && symbolStyle != SymbolStyle.None; } }

	public static int finalSize;
	public static float finalSpacingX;
	public static float finalLineHeight;

	public static void Update()
	{
		finalSize = Mathf.RoundToInt(fontSize / pixelDensity);
		finalSpacingX = spacingX * fontScale;
		finalLineHeight = (fontSize + spacingY) * fontScale;
	}

	/// <summary>
	/// The text is ignored because there is no dynamic font; NGUI's Prepare asks the dynamic font
	/// to load the text's characters before measuring.
	/// </summary>
	public static void Prepare(string text) { Update(); }

	static bool IsWide(int ch) { return ch >= 0x80 && !(ch >= 0xFF61 && ch <= 0xFF9F); }

	/// <summary>
	/// prev is ignored, so there is no kerning; NGUI's version reads the advance from the font's
	/// glyph data and adds kerning against prev.
	/// </summary>
	public static float GetGlyphWidth(int ch, int prev)
	{
		if (ch == '\n') return 0f;
		return (IsWide(ch) ? fontSize : fontSize * 0.5f) * fontScale;
	}

	/// <summary>
	/// A quad is returned for every character here; NGUI's GetGlyph gives null when the font has no
	/// glyph for ch.
	/// </summary>
	public static GlyphInfo GetGlyph(int ch, int prev)
	{
		GlyphInfo g = new GlyphInfo();
		g.advance = GetGlyphWidth(ch, prev);
		float size = fontSize * fontScale;
		g.v0 = new Vector2(0f, -size);
		g.v1 = new Vector2(g.advance, 0f);
		g.u0 = new Vector2(0f, 0f);
		g.u1 = new Vector2(0f, 1f);
		g.u2 = new Vector2(1f, 1f);
		g.u3 = new Vector2(1f, 0f);
		return g;
	}

	public static BMSymbol GetSymbol(string text, int index, int textLength)
	{
		return bitmapFont != null ? bitmapFont.MatchSymbol(text, index, textLength) : null;
	}

	// Shifts the vertices of the last printed line by the alignment's share of the unused region width.
	public static void Align(BetterList<Vector3> verts, int indexOffset, float printedWidth)
	{
		// Justified lines are left unchanged here, while NGUI's Align also spreads a justified
		// line across the region width.
		float pad;
		if (alignment == Alignment.Right) pad = regionWidth - printedWidth;
		else if (alignment == Alignment.Center) pad = (regionWidth - printedWidth) * 0.5f;
		else return;
		if (pad <= 0f) return;
		for (int i = indexOffset; i < verts.size; ++i) verts.buffer[i].x += pad;
	}

	public static bool IsHex(char ch) { return (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F'); }

	static float Hex2(string text, int offset) { return ((NGUIMath.HexToDecimal(text[offset]) << 4) | NGUIMath.HexToDecimal(text[offset + 1])) / 255f; }

	public static Color ParseColor24(string text, int offset)
	{
		return new Color(Hex2(text, offset), Hex2(text, offset + 2), Hex2(text, offset + 4));
	}

	public static Color ParseColor32(string text, int offset)
	{
		return new Color(Hex2(text, offset), Hex2(text, offset + 2), Hex2(text, offset + 4), Hex2(text, offset + 6));
	}

	static string Byte2(float v) { int i = Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255); return i.ToString("X2"); }

	public static string EncodeColor24(Color c) { return Byte2(c.r) + Byte2(c.g) + Byte2(c.b); }
	public static string EncodeColor32(Color c) { return Byte2(c.r) + Byte2(c.g) + Byte2(c.b) + Byte2(c.a); }

	// Steps over one markup tag ([rrggbb], [rrggbbaa], [-], [b], [/b], [i], [u], [s], [c], [sub], [sup], [url=..], [/url]) at index.
	public static bool ParseSymbol(string text, ref int index)
	{
		int len = text.Length;
		if (index + 2 >= len || text[index] != '[') return false;
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return false;
		string tag = text.Substring(index + 1, close - index - 1);
		bool ok = tag == "-" || tag == "b" || tag == "/b" || tag == "i" || tag == "/i" || tag == "u" || tag == "/u"
			|| tag == "s" || tag == "/s" || tag == "c" || tag == "/c" || tag == "sub" || tag == "/sub" || tag == "sup" || tag == "/sup"
			|| tag == "/url" || tag.StartsWith("url=");
		if (!ok && (tag.Length == 6 || tag.Length == 8))
		{
			ok = true;
			foreach (char c in tag) if (!IsHex(c)) { ok = false; break; }
		}
		if (!ok) return false;
		index = close + 1;
		return true;
	}

	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			if (encoding && ParseSymbol(text, ref i)) continue;
			sb.Append(text[i++]);
		}
		return sb.ToString();
	}

	public static int maxVisibleLines
	{
		get
		{
			int byHeight = finalLineHeight > 0f ? Mathf.FloorToInt((regionHeight + spacingY * fontScale) / finalLineHeight) : int.MaxValue;
			if (byHeight < 1) byHeight = 1;
			return maxLines > 0 ? Mathf.Min(maxLines, byHeight) : byHeight;
		}
	}

	// Width of one line of text (markup skipped) under the current settings.
	public static float CalculateLineWidth(string line)
	{
		float x = 0f;
		int count = 0;
		for (int i = 0; i < line.Length; )
		{
			if (encoding && ParseSymbol(line, ref i)) continue;
			x += GetGlyphWidth(line[i], 0);
			++count;
			++i;
		}
		return count > 0 ? x + finalSpacingX * (count - 1) : 0f;
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		Update();
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		float w = 0f;
		foreach (string l in lines) w = Mathf.Max(w, CalculateLineWidth(l));
		return new Vector2(w, lines.Length * finalLineHeight - spacingY * fontScale);
	}

	public static bool WrapText(string text, out string finalText) { return WrapText(text, out finalText, false); }

	// Breaks text into lines no wider than regionWidth (at the last space for words, anywhere for wide characters),
	// keeping at most the lines that fit regionHeight/maxLines; returns whether everything fit.
	public static bool WrapText(string text, out string finalText, bool keepCharCount)
	{
		Update();
		if (string.IsNullOrEmpty(text)) { finalText = ""; return true; }
		int lineLimit = maxVisibleLines;
		StringBuilder sb = new StringBuilder(text.Length + 8);
		int lines = 1, lineStart = 0, lastSpace = -1, count = 0;
		float x = 0f;
		bool fits = true;
		for (int i = 0; i < text.Length; )
		{
			char ch = text[i];
			if (ch == '\n')
			{
				if (lines >= lineLimit) { fits = false; break; }
				sb.Append('\n'); ++lines; lineStart = sb.Length; lastSpace = -1; x = 0f; count = 0; ++i;
				continue;
			}
			int tagStart = i;
			if (encoding && ParseSymbol(text, ref i)) { sb.Append(text, tagStart, i - tagStart); continue; }
			float w = GetGlyphWidth(ch, 0) + (count > 0 ? finalSpacingX : 0f);
			if (count > 0 && x + w > regionWidth + 0.01f)
			{
				if (lines >= lineLimit) { fits = false; break; }
				if (ch == ' ' && !keepCharCount) { sb.Append('\n'); ++i; }
				else if (!IsWide(ch) && lastSpace > lineStart)
				{
					if (keepCharCount) sb.Insert(lastSpace + 1, '\n');
					else sb[lastSpace] = '\n';
				}
				else if (sb.Length > lineStart && sb[sb.Length - 1] == ' ' && !keepCharCount) sb[sb.Length - 1] = '\n';
				else sb.Append('\n');
				++lines;
				lineStart = sb.Length;
				for (int k = sb.Length - 1; k >= 0; --k) if (sb[k] == '\n') { lineStart = k + 1; break; }
				lastSpace = -1;
				string cur = sb.ToString(lineStart, sb.Length - lineStart);
				x = CalculateLineWidth(cur);
				count = StripSymbols(cur).Length;
				continue;
			}
			if (ch == ' ') lastSpace = sb.Length;
			sb.Append(ch);
			x += w;
			++count;
			++i;
		}
		finalText = sb.ToString();
		return fits;
	}
}
