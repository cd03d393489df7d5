/*
 * Game-wide state and layout constants: the boot "all loaded" flag, the language and font tables
 * (filled by GetLanguageTask), the game font, card/class layout values and text helpers for labels.
 * Layout values are plain reasonable numbers for the card and class models.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Global
{
	public enum LANG_TYPE
	{
		Jpn,
		Eng,
		Kor,
		Cht,
	}

	// Set by SetUp when the whole first load (masters, decks, textures) has finished.
	public static bool IS_LOAD_ALLDONE = false;

	// Language code -> display name, and language code -> font key; defaults until the server's list arrives.
	public static Dictionary<string, string> LanguageList = new Dictionary<string, string>()
	{
		{ LANG_TYPE.Jpn.ToString(), "日本語" },
		{ LANG_TYPE.Eng.ToString(), "English" },
	};
	public static Dictionary<string, string> font_language_list = new Dictionary<string, string>()
	{
		{ LANG_TYPE.Jpn.ToString(), LANG_TYPE.Jpn.ToString() },
		{ LANG_TYPE.Eng.ToString(), LANG_TYPE.Eng.ToString() },
	};

	public static Font GAME_FONT = null;
	public static string GAME_FONT_NAME = "A-OTF-KaiminTuStd-Bold";

	// Camera field of view: GameMgr picks wide for tall (>0.7 height/width) screens.
	public static int NormalFieldOfView = 30;
	public static int WideFieldOfView = 35;

	// Card model in the home page and card lists.
	public static readonly Vector3 CARD_BASE_POS = new Vector3(0f, 0f, 0f);
	public static readonly Vector3 CARD_BASE_ROT = new Vector3(0f, 180f, 0f);
	public static readonly Vector3 CARD_BASE_SCALE = new Vector3(1f, 1f, 1f);
	public static readonly Rect CARD_2D_UV_RECT = new Rect(0f, 0f, 1f, 1f);

	// Card in battle.
	public static readonly Vector3 CARD_BATTLE_SCALE = new Vector3(1f, 1f, 1f);
	public static readonly Vector3 CARD_BATTLE_ROTATION = new Vector3(0f, 180f, 0f);

	// Parts on a card face (local to the card).
	public static readonly Vector3 SCALE_CARD_ICON = new Vector3(1f, 1f, 1f);
	public static readonly Vector3 POSITION_COST_ICON = new Vector3(-0.38f, 0.56f, -0.01f);
	public static readonly Vector3 POSITION_ATK_ICON = new Vector3(-0.38f, -0.56f, -0.01f);
	public static readonly Vector3 POSITION_LIFE_ICON = new Vector3(0.38f, -0.56f, -0.01f);
	public static readonly Vector3 SCALE_NAME_TEXT = new Vector3(0.004f, 0.004f, 1f);
	public static readonly Vector3 POSITION_NAME_TEXT = new Vector3(0f, 0.42f, -0.01f);
	public static readonly Vector3 SCALE_SKILL_TEXT = new Vector3(0.003f, 0.003f, 1f);
	public static readonly Vector3 POSITION_SKILL_TEXT = new Vector3(0f, -0.25f, -0.01f);

	// Class (leader) models in battle.
	public static readonly Vector3 CLASS_BATTLE_SCALE = new Vector3(1f, 1f, 1f);
	public static readonly Vector3 CLASS_BATTLE_POSITION_PLAYER = new Vector3(0f, -330f, 0f);
	public static readonly Vector3 CLASS_BATTLE_POSITION_ENEMY = new Vector3(0f, 330f, 0f);

	// Glow of cards in battle and evolve trails.
	public static readonly Color FRAME_COLOR_CAN_ACT = new Color(0.2f, 0.6f, 1f, 1f);
	public static readonly Color FRAME_COLOR_SELECTABLE = new Color(1f, 0.85f, 0.2f, 1f);
	public static readonly Color FRAME_COLOR_ADDITIONAL_SKILL = new Color(1f, 0.4f, 0.1f, 1f);
	public static readonly Color EVOLVE_TRAIL_COLOR_NORMAL = new Color(1f, 0.85f, 0.3f, 1f);
	public static readonly Color EVOLVE_TRAIL_COLOR_SKILL = new Color(0.5f, 0.9f, 1f, 1f);

	// Web view touch area (BoxCollider size and centre) for the normal and the large (information) view.
	public static readonly Vector3 WEBVIEW_NORMAL_SIZE = new Vector3(880f, 460f, 1f);
	public static readonly Vector3 WEBVIEW_LARGE_SIZE = new Vector3(1100f, 560f, 1f);
	public static readonly Vector3 WEBVIEW_LARGE_PIBOT = new Vector3(0f, -20f, 0f);

	// Characters that may not start a line; wrapping hangs them at the end of the line before.
	private const string NOT_LINE_HEAD = "、。，．,.）)」』】〕〉》！!？?ー…・：:；;ゃゅょっぁぃぅぇぉャュョッァィゥェォ";

	/// <summary>
	/// The text wrapped to the label's width with explicit line breaks, keeping closing punctuation off line heads.
	/// </summary>
	public static string GetConvertWrapText(UILabel label, string text)
	{
		if (label == null || string.IsNullOrEmpty(text))
		{
			return text;
		}
		string wrapped;
		label.Wrap(text, out wrapped);
		string[] lines = wrapped.Split('\n');
		StringBuilder sb = new StringBuilder(wrapped.Length);
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i];
			if (i > 0)
			{
				int head = 0;
				while (head < line.Length && NOT_LINE_HEAD.IndexOf(line[head]) >= 0)
				{
					head++;
				}
				sb.Append(line, 0, head);
				line = line.Substring(head);
				if (line.Length == 0)
				{
					continue;
				}
				sb.Append('\n');
			}
			sb.Append(line);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Sets a card name and squeezes the label so a long name fits its width (a 2D card scales both axes).
	/// </summary>
	public static void SetRepositionNameLabel(UILabel label, string name, bool is2D = false)
	{
		if (label == null)
		{
			return;
		}
		label.text = name;
		Vector3 scale = label.transform.localScale;
		label.UpdateNGUIText();
		NGUIText.regionWidth = 1000000;
		float printed = NGUIText.CalculatePrintedSize(name ?? string.Empty).x;
		float rate = (printed > label.width && printed > 0f) ? label.width / printed : 1f;
		float baseScale = is2D ? 1f : Mathf.Abs(scale.y);
		label.transform.localScale = new Vector3(baseScale * rate, is2D ? rate : scale.y, scale.z);
	}
}
