/*
 * A leader (class character): id, skin, names, class, and the player's level, experience, wins, battles and
 * unlock state for it (DataMgr fills one per master row and one per user_class_list entry); plus the class
 * colours, icon and name shared by the screens, and the emote, motion and face types of the leaders.
 */
using UnityEngine;

namespace Wizard
{
	public class ClassCharaPrm
	{
		/// <summary>
		/// A leader's emotes; the values are the emotion_id column of the emote masters (emote_chara_&lt;skin id&gt;).
		/// The player emotes run from BECKON up to SIZE.
		/// </summary>
		public enum EmotionType
		{
			NULL = -1,
			LEADER_SELECT = 0,
			EVOLUTION_1,
			EVOLUTION_2,
			EVOLUTION_3,
			FORCE,
			RETIRE,
			LOSE,
			BECKON,
			SIZE = BECKON + 6,
		}

		/// <summary>
		/// Animator triggers and clip names of the leader model.
		/// </summary>
		public enum MotionType
		{
			idle,
			damage,
		}

		/// <summary>
		/// Skin names of the leader's face.
		/// </summary>
		public enum FaceType
		{
			skin_01,
			skin_02,
		}

		// Colours of the classes, indexed by CardBasePrm.ClanType (0 = neutral).
		private static readonly Color32[] CLASS_COLORS =
		{
			new Color32(200, 200, 200, 255),
			new Color32(90, 190, 70, 255),
			new Color32(230, 190, 40, 255),
			new Color32(70, 120, 230, 255),
			new Color32(230, 120, 40, 255),
			new Color32(150, 80, 200, 255),
			new Color32(200, 40, 60, 255),
			new Color32(240, 230, 190, 255),
		};

		private int classCharaId;
		private int skinId;
		private string classCharaName = string.Empty;
		private CardBasePrm.ClanType clanType;
		private string clanName = string.Empty;
		private int level;
		private int exp;
		private int win;
		private int battleCount;
		private bool isAvailable;

		public int GetClassCharaId() { return classCharaId; }
		public void SetClassCharaId(int id) { classCharaId = id; }
		public int GetSkinId() { return skinId; }
		public void SetSkinId(int id) { skinId = id; }
		public string GetClassCharaName() { return classCharaName; }
		public void SetClassCharaName(string name) { classCharaName = name; }
		public CardBasePrm.ClanType GetClassCharaClanType() { return clanType; }
		public void SetClassCharaClanType(CardBasePrm.ClanType type) { clanType = type; }
		public string GetClassCharaClanName() { return clanName; }
		public void SetClassCharaClanName(string name) { clanName = name; }
		public int GetClassCharaLv() { return level; }
		public void SetClassCharaLv(int lv) { level = lv; }
		public int GetClassCharaExp() { return exp; }
		public void SetClassCharaExp(int value) { exp = value; }
		public int GetClassCharaWin() { return win; }
		public void SetClassCharaWin(int count) { win = count; }
		public void AddClassCharaWin() { win++; }
		public void SetClassCharaBattleCount(int count) { battleCount = count; }
		public void AddClassCharaBattleCount() { battleCount++; }
		public bool GetIsAvailable() { return isAvailable; }
		public void SetIsAvailable(bool available) { isAvailable = available; }

		/// <summary>
		/// The evolution emotes play with an evolution, not as a chat stamp on their own.
		/// </summary>
		public static bool IsEvolutionEmotionType(EmotionType type)
		{
			return type == EmotionType.EVOLUTION_1 || type == EmotionType.EVOLUTION_2 || type == EmotionType.EVOLUTION_3;
		}

		public static Color GetClassIconColor(int clan)
		{
			return CLASS_COLORS[(clan >= 0 && clan < CLASS_COLORS.Length) ? clan : 0];
		}

		/// <summary>
		/// White text outlined in the class colour.
		/// </summary>
		public static void SetClassLabelSetting(UILabel label, CardBasePrm.ClanType clan)
		{
			label.color = Color.white;
			label.effectColor = GetClassIconColor((int)clan);
		}

		public static string GetIconSpriteName(CardBasePrm.ClanType clan)
		{
			return "icon_class_" + ((int)clan).ToString("00");
		}

		/// <summary>
		/// The class name: the text the class master names in its clan_name column (Class_0001 ...).
		/// </summary>
		public static string GetNameText(CardBasePrm.ClanType clan)
		{
			return Data.SystemText.Get("Class_" + ((int)clan).ToString("0000"));
		}
	}
}
