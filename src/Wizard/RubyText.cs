/*
 * Builds NGUI text geometry that can carry ruby readings. PrintWithRuby walks the string once,
 * offers each position to ParseSymbol when NGUIText.encoding is on, and appends a four-vertex quad
 * per glyph, symbol, underline or strike, four times over when bold. ParseSymbol reads one tag and
 * updates style flags, the colour stack, global alpha or subscript mode. The ruby form is
 * [rub<reading>]base[/rub]: both parts are measured so the reading is drawn small and raised,
 * centred over the base, which is pulled back under it.
 */
using UnityEngine;
using System;

namespace Wizard {
	public static class RubyText
	{
		#region Protected_Function

		/// <summary>
		/// [sub] and [sup] write 1 and 2 as literals; RUBYSTART marks reading glyphs, RUBYEND the
		/// base text under them.
		/// </summary>
		private enum eSubscriptMode
		{
			NORMAL = 0,
			SUBSCRIPT,
			SUPERSCRIPT,
			RUBYSTART,
			RUBYEND
		}

		/// <summary>
		/// [rub&lt; opens the reading, &gt;] ends it and starts the base, [/rub] ends the base.
		/// </summary>
		private const string rubStartStr = "[rub<";
		private const string rubEndStr = ">]";
		private const string rubTagEndStr = "[/rub]";

		/// <summary>
		/// True for ordinary, thin, hair and zero-width spaces, which advance x but get no quad
		/// unless underline or strike is on.
		/// </summary>
		private static bool IsSpace (int ch)
		{
			if (ch == 32)
				return true;
			if (ch == 8202)
				return true;
			if (ch == 8203)
				return true;
			return ch == 8201;
		}

		/// <summary>
		/// Scratch gradient colours, rewritten for each glyph or line that uses a gradient.
		/// </summary>
		private static Color32 s_c0;
		private static Color32 s_c1;

		/// <summary>
		/// Lerping from this by alpha scales every channel: (1,0,0,0.5) becomes (0.5,0,0,0.25).
		/// </summary>
		private static Color mInvisible = new Color (0f, 0f, 0f, 0f);
		/// <summary>
		/// Global alpha from a two-hex-digit tag, e.g. [40] gives 64/255, about 0.25; reset to 1 by
		/// each print.
		/// </summary>
		private static float mAlpha = 1f;

		/// <summary>
		/// Colour stack: the print pushes white first, colour tags push, [-] pops, and the top
		/// entry tints following glyphs.
		/// </summary>
		private static BetterList<Color> mColors = new BetterList<Color> ();

		/// <summary>
		/// Four (x, y) pairs, a quarter unit left, right, down and up, offsetting the four copies
		/// of a bold glyph.
		/// </summary>
		private static float[] mBoldOffset = new float[] { -0.25f, 0f, 0.25f, 0f, 0f, -0.25f, 0f, 0.25f };

		/// <summary>
		/// Ruby measurements go to throwaway locals and isRuby is false, so a reading is skipped,
		/// not kept for drawing.
		/// </summary>
		public static bool ParseSymbol (string text, ref int index, BetterList<Color> colors, bool premultiply, ref int sub, ref bool bold, ref bool italic, ref bool underline, ref bool strike, ref bool ignoreColor)
		{
			float a = 0;
			float b = 0;
			return ParseSymbol (text, ref index, colors, premultiply, ref sub, ref bold, ref italic, ref underline, ref strike, ref ignoreColor,
			                   ref a, ref b, false);
		}
		
		/// <summary>
		/// On success moves index past one tag, updates the matching ref state and returns true;
		/// otherwise returns false with index untouched, so the character prints as text. Tags are
		/// tried by length, 3 to 10 characters, each behind a bounds check on its closing bracket.
		/// </summary>
		private static bool ParseSymbol(string text, ref int index, BetterList<Color> colors, bool premultiply, ref int sub, ref bool bold, ref bool italic, ref bool underline, ref bool strike, ref bool ignoreColor, ref float rubyTotalAdvance, ref float textTotalAdvance, bool isRuby)
		{
			int length = text.Length;

			// Any >] is consumed, even outside a ruby; only with isRuby does it switch to RUBYEND.
			if (index + 1 < length && text.Substring(index, rubEndStr.Length) == rubEndStr) {
				if(isRuby)
					sub = (int)eSubscriptMode.RUBYEND;
				index += rubEndStr.Length;
				return true;
			}
			
			if (index + 3 <= length && text [index] == '[') {
				if(text[index+2] == ']') {

					if (text [index + 1] == '-') {
						// Never pops the last entry, so the base white pushed by PrintWithRuby
						// survives.
						if (colors != null && colors.size > 1)
							colors.RemoveAt (colors.size - 1);
						index += 3;
						return true;
					}
	
					string str = text.Substring (index, 3);
					switch (str) {
					case "[b]":
						bold = true;
						index += 3;
						return true;
					case "[i]":
						italic = true;
						index += 3;
						return true;
					case "[u]":
						underline = true;
						index += 3;
						return true;
					case "[s]":
						strike = true;
						index += 3;
						return true;
					case "[c]":
						ignoreColor = true;
						index += 3;
						return true;
					}
				}

				if (index + 4 <= length) {

					if(text[index+3] == ']'){
						string str2 = text.Substring (index, 4);
						switch (str2) {
						case "[/b]":
							bold = false;
							index += 4;
							return true;
						case "[/i]":
							italic = false;
							index += 4;
							return true;
						case "[/u]":
							underline = false;
							index += 4;
							return true;
						case "[/s]":
							strike = false;
							index += 4;
							return true;
						case "[/c]":
							ignoreColor = false;
							index += 4;
							return true;
						default:
							char ch = text [index + 1];
							char ch2 = text [index + 2];
							// A four-character tag that is no closing tag but holds two hex digits
							// sets the global alpha.
							if (NGUIText.IsHex (ch) && NGUIText.IsHex (ch2)) {
								int num = NGUIMath.HexToDecimal (ch) << 4 | NGUIMath.HexToDecimal (ch2);
								mAlpha = ((float)num) / 255f;
								index += 4;
								return true;
							}
							break;
						}
					}
					
					if (index + 5 <= length) {

						if(text[index + 4] == ']'){
							string str3 = text.Substring (index, 5);
							switch (str3) {
							case "[sub]":
								sub = 1;
								index += 5;
								return true;
							case "[sup]":
								sub = 2;
								index += 5;
								return true;
							}
						}

						// [rub< measures the reading and the base, then either skips the reading
						// or enters RUBYSTART.
						if (text [index + 4] == '<') {
							string str4 = text.Substring(index, 5);
							switch (str4) {
							case rubStartStr :
								
								index += rubStartStr.Length;

								// Sums spacing plus advance of the reading up to >]; newlines are
								// skipped uncounted, and count lets the index jump the reading
								// later.
								rubyTotalAdvance = 0;
								int count = 0;
								for (int i = index;
									i + rubEndStr.Length < text.Length;
									i++) {
									if (text [i] == '\n') {
										continue;
									}
									
									if (text.Substring (i, rubEndStr.Length) == rubEndStr)
										break;
									
									int prev = i > 0 ? text [i - 1] : 0;
									// Each glyph is looked up with its preceding character, as the
									// drawing code does.
									rubyTotalAdvance += (NGUIText.finalSpacingX + NGUIText.GetGlyph (text [i], prev).advance);
									count++;
								}
								
								// Measures the base from after >] to [/rub] the same way;
								// PrintWithRuby compares the two widths to centre the reading.
								textTotalAdvance = 0;
								for (int i = (index + count + rubEndStr.Length);
									i + rubStartStr.Length < text.Length;
									i++) {
									if (text [i] == '\n') {
										continue;
									}
									
									if (text.Substring (i, rubTagEndStr.Length) == rubTagEndStr)
										break;
									
									int prev = i > 0 ? text [i - 1] : 0;
									textTotalAdvance += (NGUIText.finalSpacingX + NGUIText.GetGlyph (text [i], prev).advance);
								}

								// Without ruby, index jumps the reading and >] so only the base is
								// drawn, in normal mode; with ruby it stays on the reading's first
								// character, drawn in RUBYSTART.
								if(!isRuby) {
									if(text.Length > index + count + rubEndStr.Length){
										index += (count + rubEndStr.Length);
									}
									sub = (int)eSubscriptMode.NORMAL;
								}else{
									sub = (int)eSubscriptMode.RUBYSTART;
								}
								return true;
							}
						}

						if (index + 6 <= length) {
							
							if(text[index + 5] == ']') {
								string str5 = text.Substring(index, 6);
								switch (str5) {
								// [/sub], [/sup] and [/rub] return to normal mode; [/url] is
								// consumed with no effect.
								case "[/sub]":
									sub = (int)eSubscriptMode.NORMAL;
									index += 6;
									return true;
								case "[/sup]":
									sub = (int)eSubscriptMode.NORMAL;
									index += 6;
									return true;
								case rubTagEndStr :
									sub = (int)eSubscriptMode.NORMAL;
									index += 6;
									return true;
								case "[/url]":
									index += 6;
									return true;
								}
							}
							
							// [url=...] is skipped to its closing bracket, or to the end of text
							// if none, so the target is never drawn.
							if (text [index + 1] == 'u' && text [index + 2] == 'r' && text [index + 3] == 'l' && text [index + 4] == '=') {
								int num2 = text.IndexOf (']', index + 4);
								if (num2 != -1) {
									index = num2 + 1;
									return true;
								}
								
								index = text.Length;
								return true;
							}
							
							if (index + 8 <= length) {

								// [RRGGBB] counts only if re-encoding the parsed colour gives the
								// same six digits upper-cased; otherwise it prints as text.
								if(text[index + 7] == ']') {
									Color color = NGUIText.ParseColor24 (text, index + 1);
									if (NGUIText.EncodeColor24 (color) != text.Substring(index + 1, 6).ToUpper())
										return false;
									
									if (colors != null)
									{
										// A six-digit colour inherits the alpha of the current top
										// entry before being pushed.
										color.a = colors[colors.size - 1].a;
										if (premultiply && color.a != 1f)
											color = Color.Lerp (mInvisible, color, color.a);
										colors.Add (color);
									}
									
									index += 8;
									return true;
								}
								
								if (index + 10 <= length) {
									
									// [RRGGBBAA] carries its own alpha, validated and pushed the
									// same way.
									if(text[index + 9] == ']') {
										Color color2 = NGUIText.ParseColor32 (text, index + 1);
										if (NGUIText.EncodeColor32 (color2) != text.Substring(index + 1, 8).ToUpper())
											return false;
										
										if (colors != null) {
											if (premultiply && color2.a != 1f)
												color2 = Color.Lerp (mInvisible, color2, color2.a);
											colors.Add (color2);
										}
										
										index += 10;
										return true;
									}
								}
							}
						}
					}
				}
			}
			
			return false;
		}

		//--------------------------------------------------------------------------------------------------
		// function		: PrintWithRuby
		// content		: Print Character with Ruby character
		//				  sizeRuby-> 0~1 f (0.6f is default the size of font)
		//				  marginRuby -> margin between ruby and base text
		//-------------------------------------------------------------------------------------------------- 
		public static void PrintWithRuby(string text, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, bool isRuby, float sizeRuby = 0.6f, float marginRuby = 0.6f)
		{
			if(string.IsNullOrEmpty(text)) return;
			
			// First vertex of the current line; NGUIText.Align shifts vertices from here at each
			// newline, wrap and at the end unless alignment is Left.
			int finalFirst = verts.size;
			
			// Continue with the original properties
			NGUIText.Prepare(text);
			
			// Start with the white tint
			mColors.Add(Color.white);
			mAlpha = 1f;

			// Values we'll be using
			int subscriptMode = (int)eSubscriptMode.NORMAL;
			
			// Previous character for GetGlyph; cleared at newlines and after symbols.
			int mLeftBack = 0;
			
			
			float x = 0f;
			float y = 0f;
			float maxX = 0f;
			
			
			// gb and gt are the gradient end colours and uc the flat vertex colour; each tag
			// recomputes them.
			float fontScale = NGUIText.finalSize;
			Color gb = NGUIText.tint * NGUIText.gradientBottom;
			Color gt = NGUIText.tint * NGUIText.gradientTop;
			Color32 uc = NGUIText.tint;
			
			int textLength = text.Length;
			
			
			Rect uvRect = new Rect();
			float invX = 0f;
			float invY = 0f;
			float pixel = fontScale * NGUIText.pixelDensity;
			
			
			// Bool values
			bool bold = false;
			bool underline = false;
			bool italic = false;
			bool isSubscript = false;
			bool strike = false;
			bool ignoreColor = false;
			
			// Preocess each character
			
			if (NGUIText.bitmapFont != null)
			{
				// Maps bitmap pixels to UVs: with a 0..1 uvRect on a 512-wide texture, invX is
				// 1/512.
				uvRect = NGUIText.bitmapFont.uvRect;
				invX = uvRect.width / NGUIText.bitmapFont.texWidth;
				invY = uvRect.height / NGUIText.bitmapFont.texHeight;
			}
			
			float xOffset = 0;
			float xRubyAdvance = 0;
			float rubyBoxSize = 0;
			bool widthMatching = false;
			
			float rubyTotalAdvance = 0;
			float finalTotalAdvance = 0;
			float curRubyTotalAdvance = 0;
			
			// xOffset -> Move the following letters back once a ruby segment has ended
			// xRubyAdvance -> Move the right edge of the letters back together with xOffset
			// widthMatching -> Makes sure the ruby width is added only once for each ruby segment
			// rubyTotalAdvance, finalTotalAdvance -> Compare these two variables and center the ruby over the base string
			// curRubyTotalAdvance -> Accumulated ruby advance, left out when checking for line overflow

			for (int i = 0; i < textLength; ++i)
			{
				char ch = text[i];
				
				// x before this character, the left end of its underline or strike; 0 after a
				// wrap.
				float pdx = x;
				
				// New line character -- skip to the next line
				if (ch == '\n')
				{
					// A newline aligns the finished line, then resets x and the ruby shifts for a
					// clean start.
					if (x > maxX) maxX = x;

					if(NGUIText.alignment != NGUIText.Alignment.Left){
						NGUIText.Align (verts, finalFirst, x - NGUIText.finalSpacingX);
						finalFirst = verts.size;
					}

					x = 0;
					xOffset = 0;
					xRubyAdvance = 0;
					curRubyTotalAdvance = 0;
					y += NGUIText.finalLineHeight;
					mLeftBack = 0;
					continue;
				}
				// Invalid character -- skip it
				if (ch < 32)
				{
					// Other control characters draw nothing but become the previous character for
					// the next lookup.
					mLeftBack = ch;
					continue;
				}
				
				// See if there is a symbol matching this text
				
				if (NGUIText.encoding && ParseSymbol(text, ref i, mColors, NGUIText.premultiply, ref subscriptMode, ref bold, ref italic, ref underline, ref strike, ref ignoreColor, ref rubyTotalAdvance, ref finalTotalAdvance, isRuby))
				{
					// With [c], the tint's colour is ignored but its alpha still applies.
					Color col;
					if(ignoreColor){
						col = mColors[mColors.size - 1];
						col.a *= (mAlpha * NGUIText.tint.a); 
					}else{
						col = NGUIText.tint * mColors[mColors.size - 1];
						col.a *= mAlpha;
					}

					uc = col;
					
					// Multiplies in the alpha of every stack entry below the top two; uc was taken
					// before, so only gradient colours get it.
					for (int size = 0, cap = mColors.size - 2; size < cap; ++size)
					{
						col.a *= mColors[size].a;
					}
					
					if (NGUIText.gradient)
					{
						gb = NGUIText.gradientBottom * col;
						gt = NGUIText.gradientTop * col;
					}
					
					// Since we just skipped the symbol, we need to process this character again
					--i;
					// For [b]A at i = 0, ParseSymbol leaves i at 3, the decrement makes 2, and the
					// loop's increment lands on A.
					continue;
				}
				
				BMSymbol symbol = NGUIText.useSymbols ? NGUIText.GetSymbol(text, i, textLength) : null;
				
				
				if (symbol != null){
					
					// Rounded right edge after this symbol, tested against regionWidth.
					int print = Mathf.RoundToInt(x + symbol.advance * NGUIText.fontScale); 
					
					float v0x = x + symbol.offsetX * NGUIText.fontScale;
					float v1x = v0x + symbol.width * NGUIText.fontScale;
					float v1y = -(y + symbol.offsetY * NGUIText.fontScale);
					float v0y = v1y - symbol.height * NGUIText.fontScale;
					
					// Doesn't fit? Move down to the next line
					if (print > NGUIText.regionWidth)
					{
						// Can't start a new line
						if (x == 0f) {
							// If even the first item on a line is too wide, printing stops and the
							// rest of the text is dropped.
							break;
						}

						if(NGUIText.alignment != NGUIText.Alignment.Left){
							if(finalFirst < verts.size) {
								NGUIText.Align (verts, finalFirst, x - NGUIText.finalSpacingX);
								finalFirst = verts.size;
							}
						}
						

						// Moves the symbol's quad from the old x to the start of the next line.
						v0x -= x;
						v1x -= x;
						xOffset = 0;
						xRubyAdvance = 0;
						curRubyTotalAdvance = 0;
						v0y -= NGUIText.finalLineHeight;
						v1y -= NGUIText.finalLineHeight;
						
						x = 0;
						y += NGUIText.finalLineHeight;
						pdx = 0;
					}
					
					verts.Add(new Vector3(v0x, v0y));
					verts.Add(new Vector3(v0x, v1y));
					verts.Add(new Vector3(v1x, v1y));
					verts.Add(new Vector3(v1x, v0y));
					
					x += NGUIText.finalSpacingX + symbol.advance * NGUIText.fontScale;
					
					// Advance the iterator by the symbol length, minus 1 to counter the ++ in the for loop
					i += symbol.length - 1;
					mLeftBack = 0;
					
					if (uvs != null)
					{
						Rect uv = symbol.uvRect;
						
						float u0x = uv.xMin;
						float u0y = uv.yMin;
						float u1x = uv.xMax;
						float u1y = uv.yMax;
						
						uvs.Add(new Vector2(u0x, u0y));
						uvs.Add(new Vector2(u0x, u1y));
						uvs.Add(new Vector2(u1x, u1y));
						uvs.Add(new Vector2(u1x, u0y));
					}
					
					if (cols != null)
					{
						// Colored style takes the current tint; otherwise white with only the
						// tint's alpha.
						if (NGUIText.symbolStyle == NGUIText.SymbolStyle.Colored)
						{
							for (int j = 0; j < 4; ++j) cols.Add(uc);
						}
						else
						{
							Color32 col32 = Color.white;
							col32.a = uc.a;
							for (int j = 0; j < 4; ++j) cols.Add(col32);
						}
					}
				}
				else // This is a normal character
				{
					//-------------------------------------------------------
					// this getGlyph function fetches the glyph of the character
					// from the font. there are some informations such as advance and size 
					//------------------------------------------------------
					NGUIText.GlyphInfo glyph = NGUIText.GetGlyph(ch, mLeftBack);
					
					
					// A character missing from the font is skipped and does not become the
					// previous character.
					if (glyph == null)
						continue;
					
					mLeftBack = ch;

					if(subscriptMode != (int)eSubscriptMode.NORMAL) {
						if(subscriptMode == (int)eSubscriptMode.SUBSCRIPT) {
							// Subscript shrinks to 75% and drops 0.4 font size: 8 units at size
							// 20, scale 1.
							glyph.v0.x *= 0.75f;
							glyph.v0.y *= 0.75f;
							glyph.v1.x *= 0.75f;
							glyph.v1.y *= 0.75f;
							
							glyph.v0.y -= NGUIText.fontScale * NGUIText.fontSize * 0.4f;
							glyph.v1.y -= NGUIText.fontScale * NGUIText.fontSize * 0.4f;
						}else if(subscriptMode == (int)eSubscriptMode.SUPERSCRIPT) {
							// Superscript: same 75% scale, raised 0.05 font size, 1 unit at size
							// 20.
							glyph.v0.x *= 0.75f;
							glyph.v0.y *= 0.75f;
							glyph.v1.x *= 0.75f;
							glyph.v1.y *= 0.75f;
							
							glyph.v0.y += NGUIText.fontScale * NGUIText.fontSize * 0.05f;
							glyph.v1.y += NGUIText.fontScale * NGUIText.fontSize * 0.05f;
						}else if(subscriptMode == (int)eSubscriptMode.RUBYSTART){
							// A reading glyph is scaled by sizeRuby and raised marginRuby font
							// sizes (12 units at size 20 with 0.6), then shifted left by earlier
							// ruby widths on the line.
							glyph.v0.x *= sizeRuby;
							glyph.v0.y *= sizeRuby;
							glyph.v1.x *= sizeRuby;
							glyph.v1.y *= sizeRuby;
							
							glyph.v0.y += NGUIText.fontScale * NGUIText.fontSize * marginRuby;
							glyph.v1.y += NGUIText.fontScale * NGUIText.fontSize * marginRuby;
							
							glyph.v0.x -= xOffset;
							glyph.v1.x -= xRubyAdvance;
							
							// Centring offset, once per reading: a reading of advance 40 at
							// sizeRuby 0.6 is 24 wide; over a base 30 wide this gives (24 - 30) /
							// 2 = -3, moving the reading 3 right to span 3..27 above the base's
							// 0..30.
							if(rubyBoxSize == 0) {
								float beforeSize = sizeRuby * rubyTotalAdvance;
								rubyBoxSize = (beforeSize - finalTotalAdvance) / 2;
							}

							glyph.v0.x -= rubyBoxSize;
							glyph.v1.x -= rubyBoxSize;
							
							// Lets the next base text add this reading's width once.
							widthMatching = false;
						}else if(subscriptMode == (int)eSubscriptMode.RUBYEND){
							// At the first base glyph the reading's scaled width joins both
							// shifts, pulling the base back to where the reading began.
							if(!widthMatching) {
								widthMatching = true;
								xOffset += (rubyTotalAdvance * sizeRuby);
								xRubyAdvance += (rubyTotalAdvance * sizeRuby);
							}
							
							glyph.v0.x -= xOffset;
							glyph.v1.x -= xRubyAdvance;
						}
					}else{
						// Normal text resets the centring for the next reading but keeps the
						// shifts, so text after a ruby follows its base without a gap.
						rubyBoxSize = 0;
						glyph.v0.x -= xOffset;
						glyph.v1.x -= xRubyAdvance;
					}

					float topLeftX = glyph.v0.x + x;
					float basetopLeftY = glyph.v0.y - y;
					float botRightX = glyph.v1.x + x;
					float botRightY = glyph.v1.y - y;

					// Doesn't fit? Move down to the next line
					
					//--------------------------------------------------------
					// if the character string overflows the bound of the box,
					// it moves to a new line
					//-------------------------------------------------------

					float advance = glyph.advance;
					if (NGUIText.finalSpacingX < 0f) advance += NGUIText.finalSpacingX;
					
					// Ruby advances are taken out of x for the fit test, since the shifts already
					// pull that width back.
					if (Mathf.RoundToInt(x - curRubyTotalAdvance + advance) > NGUIText.regionWidth)
					{
						// Can't start a new line
						if (x == 0f) {
							break;
						}

						if(NGUIText.alignment != NGUIText.Alignment.Left){
							if(finalFirst < verts.size) {
								NGUIText.Align (verts, finalFirst, x - NGUIText.finalSpacingX);
								finalFirst = verts.size;
							}
						}

						// topLeftX was glyph offset minus xOffset plus x; subtracting x - xOffset
						// leaves the bare offset at the new line's start.
						topLeftX -= x - xOffset;
						botRightX -= x - xRubyAdvance;
						xOffset = 0;
						xRubyAdvance = 0;
						curRubyTotalAdvance = 0;
						basetopLeftY -= NGUIText.finalLineHeight;
						botRightY -= NGUIText.finalLineHeight;
						
						x = 0;
						y += NGUIText.finalLineHeight;
						pdx = 0;
					}
					
					// Changing ch makes the IsSpace test below fail, so under underline or strike
					// a space is not skipped and its line segment is drawn.
					if (IsSpace(ch))
					{
						if (underline) 
						{
							ch = (char)95;
						}
						else if (strike)
						{
							ch = (char)45;
						}

					}

					// Full advance for normal and base text, 75% for sub- and superscript,
					// sizeRuby for readings, which is also tallied for the fit test.
					if(subscriptMode == (int)eSubscriptMode.NORMAL || subscriptMode == (int)eSubscriptMode.RUBYEND) {
						x += NGUIText.finalSpacingX + glyph.advance;
					}else if(subscriptMode == (int)eSubscriptMode.SUBSCRIPT || subscriptMode == (int)eSubscriptMode.SUPERSCRIPT){
						x += (NGUIText.finalSpacingX + glyph.advance) * 0.75f;
					}else if(subscriptMode == (int)eSubscriptMode.RUBYSTART){
						float xFinal = (NGUIText.finalSpacingX + glyph.advance) * sizeRuby;
						x += xFinal;
						curRubyTotalAdvance += xFinal;
					}
					
					// Space character will not be drawn
					if (IsSpace(ch))
						continue;
					
					
					//----------------------------------------------------------
					// It prepare Ui for making 4-sides of text square
					//----------------------------------------------------------
					if (uvs != null)
					{
						// Pixel rectangles map into uvRect with v flipped from the top; the other
						// two corners come from u0 and u2.
						if (NGUIText.bitmapFont != null)
						{
							// Bitmap font -- pixels -> uv coordinates
							glyph.u0.x = uvRect.xMin + invX * glyph.u0.x;
							glyph.u2.x = uvRect.xMin + invX * glyph.u2.x;
							glyph.u0.y = uvRect.yMax - invY * glyph.u0.y;
							glyph.u2.y = uvRect.yMax - invY * glyph.u2.y;
						
							glyph.u1.x = glyph.u0.x;
							glyph.u1.y = glyph.u2.y;
						
							glyph.u3.x = glyph.u2.x;
							glyph.u3.y = glyph.u0.y;
						}
						
						// Bold repeats UVs once per offset copy added to verts below.
						for (int j = (bold ? 4 : 1); j > 0; --j)
						{
							uvs.Add(glyph.u0);
							uvs.Add(glyph.u1);
							uvs.Add(glyph.u2);
							uvs.Add(glyph.u3);
						}
					}
					
					if (cols != null)
					{
						// No special character set -- normal behavior
						if (glyph.channel == 0 || glyph.channel == 0x0F)
						{
							if (NGUIText.gradient)
							{
								// With pixel 20, v0.y / fontScale of -20 gives 0 (bottom colour)
								// and 0 gives 1 (top colour).
								float min = pixel + glyph.v0.y / NGUIText.fontScale;
								float max = pixel + glyph.v1.y / NGUIText.fontScale;
								min /= pixel;
								max /= pixel;
								s_c0 = Color.Lerp(gb, gt, min);
								s_c1 = Color.Lerp(gb, gt, max);
								
								for (int size = (bold ? 4 : 1); size > 0; --size)
								{
									cols.Add(s_c0);
									cols.Add(s_c1);
									cols.Add(s_c1);
									cols.Add(s_c0);
								}
							}
							else
							{
								for (int j = (bold ? 16 : 4); j > 0; --j) cols.Add(uc);
							}
						}
						else
						{
							Color c = (Color)uc;
							// For a packed-channel glyph, scaling to 0.49 and adding 0.51 to its
							// channel leaves only that channel above one half.
							c *= 0.49f;
							
							switch (glyph.channel)
							{
							case 1: c.b += 0.51f; break;
							case 2: c.g += 0.51f; break;
							case 4: c.r += 0.51f; break;
							case 8: c.a += 0.51f; break;
							}
							
							Color32 col32 = c;
							int size = bold ? 16 : 4;
							for (int j = 0; j < size; ++j) cols.Add(col32);
						}
					}
					
					//----------------------------------------------
					// this code makes 4side characters.
					//----------------------------------------------
					if (!bold)
					{
						if (!italic)
						{
							verts.Add(new Vector3(topLeftX, basetopLeftY));
							verts.Add(new Vector3(topLeftX, botRightY));
							verts.Add(new Vector3(botRightX, botRightY));
							verts.Add(new Vector3(botRightX, basetopLeftY));
						}
						else
						{
							// Shears by a tenth of the quad's height: 20 high moves the top and
							// bottom edges 2 units in opposite directions.
							float italicWidth = NGUIText.fontSize * 0.1f * (botRightY - basetopLeftY) / NGUIText.fontSize;
							verts.Add(new Vector3(topLeftX - italicWidth, basetopLeftY));
							verts.Add(new Vector3(topLeftX + italicWidth, botRightY));
							verts.Add(new Vector3(botRightX + italicWidth, botRightY));
							verts.Add(new Vector3(botRightX - italicWidth, basetopLeftY));
						}
					}
					else
					{
						// Four copies at the mBoldOffset pairs, each sheared when italic too.
						for (int j = 0; j < 4; ++j)
						{
							float x_bias = mBoldOffset[j * 2];
							float y_bias = mBoldOffset[j * 2 + 1];
							
							float italicWidth = (italic) ? NGUIText.fontSize * 0.1f * (botRightY - basetopLeftY) / NGUIText.fontSize : 0f;
							verts.Add(new Vector3(topLeftX + x_bias - italicWidth, basetopLeftY + y_bias));
							verts.Add(new Vector3(topLeftX + x_bias + italicWidth, botRightY + y_bias));
							verts.Add(new Vector3(botRightX + x_bias + italicWidth, botRightY + y_bias));
							verts.Add(new Vector3(botRightX + x_bias - italicWidth, basetopLeftY + y_bias));
						}
					}
					
					if (underline || strike)
					{
						// Uses the font's '_' or '-' glyph, stretched from pdx to x over this
						// character's advance.
						NGUIText.GlyphInfo uscoreGlyphInfo = NGUIText.GetGlyph(strike ? '-' : '_', mLeftBack);
						
						if (uscoreGlyphInfo == null)
							continue;

						if (uvs != null)
						{
							if (NGUIText.bitmapFont != null)
							{
								// Bitmap font -- pixels -> uv coordinates
								uscoreGlyphInfo.u0.x = uvRect.xMin + invX * uscoreGlyphInfo.u0.x;
								uscoreGlyphInfo.u2.x = uvRect.xMin + invX * uscoreGlyphInfo.u2.x;
								uscoreGlyphInfo.u0.y = uvRect.yMax - invY * uscoreGlyphInfo.u0.y;
								uscoreGlyphInfo.u2.y = uvRect.yMax - invY * uscoreGlyphInfo.u2.y;
							}
							
							// Samples one column at the glyph's centre so the stretched quad gives
							// an even line.
							float u = (uscoreGlyphInfo.u0.x + uscoreGlyphInfo.u2.x) * 0.5f;
							for (int j = (bold ? 4 : 1); j > 0; --j)
							{
								uvs.Add(new Vector2(u, uscoreGlyphInfo.u0.y));
								uvs.Add(new Vector2(u, uscoreGlyphInfo.u2.y));
								uvs.Add(new Vector2(u, uscoreGlyphInfo.u2.y));
								uvs.Add(new Vector2(u, uscoreGlyphInfo.u0.y));
							}
						}

						// Strike through sub- or superscript follows the 75% scale; underline
						// keeps full size.
						isSubscript = subscriptMode == (int)eSubscriptMode.SUBSCRIPT || subscriptMode == (int)eSubscriptMode.SUPERSCRIPT;
						if (isSubscript && strike)
						{
							basetopLeftY = -y + (float)uscoreGlyphInfo.v0.y * 0.75f;
							botRightY = -y + (float)uscoreGlyphInfo.v1.y * 0.75f;
						}
						else
						{
							basetopLeftY = -y + uscoreGlyphInfo.v0.y;
							botRightY = -y + uscoreGlyphInfo.v1.y;
						}
						
						if (bold)
						{
							for (int j = 0; j < 4; ++j)
							{
								float basicWidth = mBoldOffset[j * 2];
								float basicHeight = mBoldOffset[j * 2 + 1];
								verts.Add(new Vector3(pdx + basicWidth, basetopLeftY + basicHeight));
								verts.Add(new Vector3(pdx + basicWidth, botRightY + basicHeight));
								verts.Add(new Vector3(x + basicWidth, botRightY + basicHeight));
								verts.Add(new Vector3(x + basicWidth, basetopLeftY + basicHeight));
							}
						}
						else
						{
							verts.Add(new Vector3(pdx, basetopLeftY));
							verts.Add(new Vector3(pdx, botRightY));
							verts.Add(new Vector3(x, botRightY));
							verts.Add(new Vector3(x, basetopLeftY));
						}
						
						if (cols != null && NGUIText.gradient)
						{
							float waveY = pixel + uscoreGlyphInfo.v0.y / NGUIText.fontScale;
							float top = pixel + uscoreGlyphInfo.v1.y / NGUIText.fontScale;
							waveY /= pixel;
							top /= pixel;
							s_c0 = Color.Lerp(gb, gt, waveY);
							s_c1 = Color.Lerp(gb, gt, top);
							
							for (int j = (bold ? 4 : 1); j > 0; --j)
							{
								cols.Add(s_c0);
								cols.Add(s_c1);
								cols.Add(s_c1);
								cols.Add(s_c0);
							}
						}
						else if (cols != null)
						{
							for (int j = (bold ? 16 : 4); j > 0; --j) cols.Add(uc);
						}
					}
					
				} 
			}

			if (NGUIText.alignment != NGUIText.Alignment.Left)
			{
				if(finalFirst < verts.size) {
					NGUIText.Align (verts, finalFirst, x - NGUIText.finalSpacingX);
					finalFirst = verts.size;
				}
			}
			
			// Empties the shared stack so the next print starts with only its own white entry.
			mColors.Clear();
		}		

		#endregion
	}
}
