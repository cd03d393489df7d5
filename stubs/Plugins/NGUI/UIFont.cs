// Stand-in for NGUI's UIFont and BMSymbol: a bitmap font record with its texture rectangle and inline symbols.
using System.Collections.Generic;
using UnityEngine;

public class BMSymbol
{
	public string sequence;
	public string spriteName;
	public int offsetX, offsetY, width, height, advance;
	public Rect uvRect;
	public int length { get { return sequence != null ? sequence.Length : 0; } }
}

public class UIFont : MonoBehaviour
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public int texWidth = 1;
	public int texHeight = 1;
	public List<BMSymbol> symbols = new List<BMSymbol>();

	public BMSymbol MatchSymbol(string text, int offset, int textLength)
	{
		foreach (BMSymbol s in symbols)
			if (s.length > 0 && offset + s.length <= textLength && string.CompareOrdinal(text, offset, s.sequence, 0, s.length) == 0) return s;
		return null;
	}
}
