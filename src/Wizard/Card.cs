/*
 * Builds one card's data from a row of string columns and stores every value as text. The name,
 * tribe name, skill descriptions, flavour texts and buff text are first replaced with entries
 * looked up in the Data.Master dictionaries. The constructor reads columns strictly by position,
 * so the field order of the source row matters, not the order fields are declared here. All five
 * Conv helpers follow one rule: a column value that is a key in its dictionary is replaced by the
 * mapped text, and any other value is kept as-is.
 */
using UnityEngine;

namespace Wizard{
	public class Card {
		public string card_id;
		public string card_name;
		public string is_foil;
		public string description;
		public string path;
		public string clan;
		public string tribe;
		public string tribe_name;
		public string skill;
		public string skill_name;
		public string skill_timing;
		public string skill_condition;
		public string skill_target;
		public string skill_option;
		public string skill_preprocess;
		public string skill_disc;
		public string resonance_effect;
		public string atk_effect_path;
		public string atk_se;
		public string atk_move_type;
		public string atk_effect_engin_type;
		public string atk_time;
		public string skill_effect_path;
		public string skill_se;
		public string skill_move_type;
		public string skill_effect_engin_type;
		public string skill_effect_time;
		public string char_type;
		public string evo_name;
		public string evo_description;
		public string evo_skill;
		public string evo_skill_timing;
		public string evo_skill_condition;
		public string evo_skill_target;
		public string evo_skill_option;
		public string evo_skill_preprocess;
		public string evo_skill_disc;
		public string evo_skill_name;
		public string evo_skill_effect_path;
		public string evo_skill_se;
		public string evo_skill_move_type;
		public string evo_skill_effect_engin_type;
		public string evo_skill_effect_time;
		public string summon_token_id;
		public string evo_summon_token_id;
		public string cost;
		public string atk;
		public string life;
		public string evo_atk;
		public string evo_life;
		public string rarity;
		public string get_red_ether;
		public string use_red_ether;
		public string summon_effect_path;
		public string summon_se_path;
		public string summon_effect_type;
		public string summon_time;
		public string evol_effect_path;
		public string evol_se_path;
		public string evo_effect_type;
		public string evol_time;
		public string play_voice;
		public string evo_voice;
		public string atk_voice;
		public string destroy_voice;
		public string skill_voice;
		public string base_card_id;
		public string foil_card_id;
		public string buff_text;
		public string card_frame_type;
		public string tilling_normal_x;
		public string tilling_normal_y;
		public string offset_normal_x;
		public string offset_normal_y;
		public string tilling_evol_x;
		public string tilling_evol_y;
		public string offset_evol_x;
		public string offset_evol_y;

		/// <summary>
		/// Starts as an empty string, but the only constructor always overwrites it with column 40,
		/// so the initializer matters only if another constructor is added.
		/// </summary>
		public string skill_effect_target_type = string.Empty;

		/// <summary>
		/// Needs at least 70 columns (indices 0 to 69). A shorter array throws
		/// IndexOutOfRangeException partway through, and extra columns are ignored. Numeric-looking
		/// values such as cost, atk and life stay as unparsed strings. The lookups run here, so the
		/// Data.Master dictionaries must already hold their entries when a card is built; text
		/// added to them later does not reach cards already made.
		/// </summary>
		public Card(string[] columns){
			// Running column index. Each assignment reads the current column and then advances, so
			// inserting or removing a line shifts every later field by one.
			int i = 0;
			card_id = columns[i++];
			foil_card_id = columns[i++];
			card_name = ConvCardName (columns[i++]);
			is_foil = columns[i++];
			path = columns[i++];
			char_type = columns[i++];
			clan = columns[i++];
			tribe = columns[i++];
			tribe_name = ConvTribeName( columns[i++]);
			cost = columns[i++];
			atk = columns[i++];
			life = columns[i++];
			evo_atk = columns[i++];
			evo_life = columns[i++];
			rarity = columns[i++];
			skill = columns[i++];
			skill_timing = columns[i++];
			skill_condition = columns[i++];
			skill_target = columns[i++];
			skill_option = columns[i++];
			skill_preprocess = columns[i++];
			summon_token_id = columns[i++];
			evo_summon_token_id = columns[i++];
			skill_disc = ConvSkillDesc( columns[i++]);
			evo_skill_disc = ConvSkillDesc( columns[i++]);
			resonance_effect = columns[i++];
			summon_effect_path = columns[i++];
			summon_se_path = columns[i++];
			summon_effect_type = columns[i++];
			summon_time = columns[i++];
			atk_effect_path = columns[i++];
			atk_se = columns[i++];
			atk_move_type = columns[i++];
			atk_effect_engin_type = columns[i++];
			atk_time = columns[i++];
			skill_effect_path = columns[i++];
			skill_se = columns[i++];
			skill_move_type = columns[i++];
			skill_effect_engin_type = columns[i++];
			skill_effect_time = columns[i++];
			skill_effect_target_type = columns[i++];
			evo_skill_effect_path = columns[i++];
			evo_skill_se = columns[i++];
			evo_skill_move_type = columns[i++];
			evo_skill_effect_engin_type = columns[i++];
			evo_skill_effect_time = columns[i++];
			get_red_ether = columns[i++];
			use_red_ether = columns[i++];
			evol_effect_path = columns[i++];
			evol_se_path = columns[i++];
			evo_effect_type = columns[i++];
			evol_time = columns[i++];
			play_voice = columns[i++];
			evo_voice = columns[i++];
			atk_voice = columns[i++];
			destroy_voice = columns[i++];
			skill_voice = columns[i++];
			description = ConvFlavourText (columns [i++]);
			evo_description = ConvFlavourText (columns [i++]);
			buff_text = ConvBuffText(columns[i++]);
			card_frame_type = columns[i++];
			base_card_id = columns[i++];
			tilling_normal_x = columns[i++];
			tilling_normal_y = columns[i++];
			offset_normal_x = columns[i++];
			offset_normal_y = columns[i++];
			tilling_evol_x = columns[i++];
			tilling_evol_y = columns[i++];
			offset_evol_x = columns[i++];
			// The last read does not increment i because no column follows; i is 69 here.
			offset_evol_y = columns[i];
		}

		/// <summary>
		/// Returns the CardNameDic entry when id is a key, otherwise id itself, so an unknown name
		/// id is shown unchanged as the card name.
		/// </summary>
		private string ConvCardName(string id){
			var dic = Data.Master.CardNameDic;
			return ( dic.ContainsKey( id ) ) ? dic[ id ] : id;
		}

		/// <summary>
		/// Same fallback as ConvCardName, using TribeNameDic.
		/// </summary>
		private string ConvTribeName(string id){
			var dic = Data.Master.TribeNameDic;
			return ( dic.ContainsKey( id ) ) ? dic[ id ] : id;
		}

		/// <summary>
		/// Used for both the normal and the evolved skill description, so both columns share
		/// SkillDescDic.
		/// </summary>
		private string ConvSkillDesc(string id){
			var dic = Data.Master.SkillDescDic;
			return ( dic.ContainsKey( id ) ) ? dic[ id ] : id;
		}

		/// <summary>
		/// Same fallback as ConvCardName, using BuffTextDic.
		/// </summary>
		private string ConvBuffText(string id){
			var dic = Data.Master.BuffTextDic;
			return ( dic.ContainsKey( id ) ) ? dic[ id ] : id;
		}

		/// <summary>
		/// Used for both the normal and the evolved description, looked up in FlavourTextDic.
		/// </summary>
		private string ConvFlavourText( string id ){
			var dic = Data.Master.FlavourTextDic;
			return ( dic.ContainsKey( id ) ) ? dic [ id ] : id;
		}
	}
}
