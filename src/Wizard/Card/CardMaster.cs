// Card base parameters by card id, read once from the card master rows (Data.Master.CardList).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Wizard
{
	public class CardMaster
	{
		/// <summary>
		/// Created on the first GetInstance call and never reset, so every caller shares one cache.
		/// </summary>
		private static CardMaster s_instance;
		/// <summary>
		/// Parameters keyed by CardParameter.CardId, built from the row list held in m_source.
		/// </summary>
		private readonly Dictionary<int, CardParameter> m_parameters = new Dictionary<int, CardParameter>();
		/// <summary>
		/// The row list the cache was built from, compared by reference to notice that the master
		/// data was replaced.
		/// </summary>
		private List<Card> m_source;

		public static CardMaster GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new CardMaster();
			}
			return s_instance;
		}

		// Returns null for an id the master does not know. The table is rebuilt when the master data is reloaded.
		public CardParameter GetCardParameterFromId(int cardId)
		{
			var rows = Data.Master == null ? null : Data.Master.CardList;
			// The comparison is by reference: a different list object triggers a rebuild, but rows
			// changed inside the same list are not picked up. Before any master is loaded rows and
			// m_source are both null, nothing is built and every lookup returns null.
			if (rows != m_source)
			{
				// Clearing first keeps ids that exist only in the old data from surviving the
				// rebuild.
				m_parameters.Clear();
				m_source = rows;
				if (rows != null)
				{
					foreach (var row in rows)
					{
						var prm = new CardParameter(row);
						// Indexer assignment, so a duplicate card_id does not throw and the later
						// row wins; rows whose card_id does not parse all land on key 0.
						m_parameters[prm.CardId] = prm;
					}
				}
			}
			CardParameter result;
			return m_parameters.TryGetValue(cardId, out result) ? result : null;
		}

		// One card's master values, typed.
		public class CardParameter
		{
			public CardParameter(Card row)
			{
				// Missing or non-numeric columns become 0 through ToInt rather than failing the
				// row.
				CardId = ToInt(row.card_id);
				FoilCardId = ToInt(row.foil_card_id);
				// An empty base_card_id makes the card its own base: card_id "105" with
				// base_card_id "" gives BaseCardId 105.
				BaseCardId = string.IsNullOrEmpty(row.base_card_id) ? CardId : ToInt(row.base_card_id);
				// Text columns are turned from null into empty strings, so readers need no null
				// checks.
				CardName = row.card_name ?? string.Empty;
				// Any non-zero number counts as foil: "1" or "2" gives true, while "0", "" or
				// non-numeric text gives false.
				IsFoil = ToInt(row.is_foil) != 0;
				// Empty class columns fall back to NONE, ALL and NONE without calling the
				// CardBasePrm converters.
				CharType = string.IsNullOrEmpty(row.char_type) ? CardBasePrm.CharaType.NONE : CardBasePrm.ToStrCharaType(row.char_type);
				Clan = string.IsNullOrEmpty(row.clan) ? CardBasePrm.ClanType.ALL : CardBasePrm.ToStrClanType(row.clan);
				Tribe = string.IsNullOrEmpty(row.tribe) ? CardBasePrm.TribeType.NONE : CardBasePrm.ToStrTribeType(row.tribe);
				TribeName = row.tribe_name ?? string.Empty;
				Cost = ToInt(row.cost);
				Atk = ToInt(row.atk);
				Life = ToInt(row.life);
				EvoAtk = ToInt(row.evo_atk);
				EvoLife = ToInt(row.evo_life);
				Rarity = ToInt(row.rarity);
				GetRedEther = ToInt(row.get_red_ether);
				UseRedEther = ToInt(row.use_red_ether);
				Skill = row.skill ?? string.Empty;
				SkillTiming = row.skill_timing ?? string.Empty;
				SkillCondition = row.skill_condition ?? string.Empty;
				SkillTarget = row.skill_target ?? string.Empty;
				SkillOption = row.skill_option ?? string.Empty;
				SkillPreprocess = row.skill_preprocess ?? string.Empty;
				EvoSkill = row.evo_skill ?? string.Empty;
				EvoSkillTiming = row.evo_skill_timing ?? string.Empty;
				EvoSkillCondition = row.evo_skill_condition ?? string.Empty;
				EvoSkillTarget = row.evo_skill_target ?? string.Empty;
				EvoSkillOption = row.evo_skill_option ?? string.Empty;
				EvoSkillPreprocess = row.evo_skill_preprocess ?? string.Empty;
				SkillDisc = row.skill_disc ?? string.Empty;
				EvoSkillDisc = row.evo_skill_disc ?? string.Empty;
				Description = row.description ?? string.Empty;
				EvoDescription = row.evo_description ?? string.Empty;
				// List columns are split on commas into trimmed entries and are never null: "a, b
				// ,c" gives three entries, and "" gives an empty array.
				BuffText = Split(row.buff_text);
				// Each entry goes through ToInt, so "101, x ,102" gives [101, 0, 102]: a bad entry
				// becomes 0 and is not dropped.
				SummonTokenId = Split(row.summon_token_id).Select(ToInt).ToArray();
				EvoSummonTokenId = Split(row.evo_summon_token_id).Select(ToInt).ToArray();
				SkillEffectPath = Split(row.skill_effect_path);
				SkillSe = Split(row.skill_se);
				EvoSkillEffectPath = Split(row.evo_skill_effect_path);
				EvoSkillSe = Split(row.evo_skill_se);
				AtkEffectPath = row.atk_effect_path ?? string.Empty;
				AtkSe = row.atk_se ?? string.Empty;
				// The number is cast straight to the enum, so a missing column gives the
				// EngineType whose value is 0.
				AtkEffectEnginType = (EffectMgr.EngineType)ToInt(row.atk_effect_engin_type);
				EvolEffectPath = Split(row.evol_effect_path);
				EvolSePath = Split(row.evol_se_path);
				EvoEffectType = (EffectMgr.EngineType)ToInt(row.evo_effect_type);
				SummonEffectType = (EffectMgr.EngineType)ToInt(row.summon_effect_type);
				SummonEffectPath = row.summon_effect_path ?? string.Empty;
				SummonSePath = row.summon_se_path ?? string.Empty;
				PlayVoice = row.play_voice ?? string.Empty;
				EvoVoice = row.evo_voice ?? string.Empty;
				AtkVoice = row.atk_voice ?? string.Empty;
				DestroyVoice = row.destroy_voice ?? string.Empty;
				SkillVoice = row.skill_voice ?? string.Empty;
				CardFrameType = ToInt(row.card_frame_type);
			}

			/// <summary>
			/// Only the constructor sets these, so a parameter object does not change after it is
			/// built.
			/// </summary>
			public int CardId { get; private set; }
			public int FoilCardId { get; private set; }
			public int BaseCardId { get; private set; }
			public string CardName { get; private set; }
			public bool IsFoil { get; private set; }
			public CardBasePrm.CharaType CharType { get; private set; }
			public CardBasePrm.ClanType Clan { get; private set; }
			public CardBasePrm.TribeType Tribe { get; private set; }
			public string TribeName { get; private set; }
			public int Cost { get; private set; }
			public int Atk { get; private set; }
			public int Life { get; private set; }
			public int EvoAtk { get; private set; }
			public int EvoLife { get; private set; }
			public int Rarity { get; private set; }
			public int GetRedEther { get; private set; }
			public int UseRedEther { get; private set; }
			// Raw skill columns that SkillCreator turns into skills (comma separated, one entry per skill).
			public string Skill { get; private set; }
			public string SkillTiming { get; private set; }
			public string SkillCondition { get; private set; }
			public string SkillTarget { get; private set; }
			public string SkillOption { get; private set; }
			public string SkillPreprocess { get; private set; }
			public string EvoSkill { get; private set; }
			public string EvoSkillTiming { get; private set; }
			public string EvoSkillCondition { get; private set; }
			public string EvoSkillTarget { get; private set; }
			public string EvoSkillOption { get; private set; }
			public string EvoSkillPreprocess { get; private set; }
			public string SkillDisc { get; private set; }
			public string EvoSkillDisc { get; private set; }
			public string Description { get; private set; }
			public string EvoDescription { get; private set; }
			public string[] BuffText { get; private set; }
			public int[] SummonTokenId { get; private set; }
			public int[] EvoSummonTokenId { get; private set; }
			public string[] SkillEffectPath { get; private set; }
			public string[] SkillSe { get; private set; }
			public string[] EvoSkillEffectPath { get; private set; }
			public string[] EvoSkillSe { get; private set; }
			public string AtkEffectPath { get; private set; }
			public string AtkSe { get; private set; }
			public EffectMgr.EngineType AtkEffectEnginType { get; private set; }
			public string[] EvolEffectPath { get; private set; }
			public string[] EvolSePath { get; private set; }
			public EffectMgr.EngineType EvoEffectType { get; private set; }
			public EffectMgr.EngineType SummonEffectType { get; private set; }
			public string SummonEffectPath { get; private set; }
			public string SummonSePath { get; private set; }
			public string PlayVoice { get; private set; }
			public string EvoVoice { get; private set; }
			public string AtkVoice { get; private set; }
			public string DestroyVoice { get; private set; }
			public string SkillVoice { get; private set; }
			public int CardFrameType { get; private set; }

			/// <summary>
			/// int.TryParse accepts surrounding spaces and a sign; null, "", "3.5" and values
			/// beyond the int range all give 0.
			/// </summary>
			private static int ToInt(string value)
			{
				int result;
				return int.TryParse(value, out result) ? result : 0;
			}

			/// <summary>
			/// Empty entries are kept: "a,,b" gives three entries, the middle one "". Callers get a
			/// zero-length array for null or empty input.
			/// </summary>
			private static string[] Split(string value)
			{
				if (string.IsNullOrEmpty(value))
				{
					return new string[0];
				}
				return value.Split(',').Select(s => s.Trim()).ToArray();
			}
		}
	}
}
