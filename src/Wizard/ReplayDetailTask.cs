/*
 * Fetches one battle's replay and builds Data.ReplayBattleInfo from it. That includes the seed,
 * field and first turn; a play list of plain dictionaries and lists; and each side's profile,
 * ranks and deck. The reply's keys ending in 1 fill the player's fields and those ending in 2 fill
 * the opponent's. The play list is rebuilt into a dictionary with "uri" set to "Watch" and
 * "playlist" holding the turn entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Wizard
{
    public class ReplayDetailTask : BaseTask
    {
		public class ReplayDetailTaskParam : BaseParam
		{
			public int viewer_id;
			public long battle_id;
		}

        public ReplayDetailTask() : base()
        {
			type = ApiType.Type.ReplayDetail;
        }

        public void SetParameter(int viewerId, long battleId)
        {
			ReplayDetailTaskParam Param = new ReplayDetailTaskParam();
			Param.viewer_id = viewerId;
			Param.battle_id = battleId;
			Params = Param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			// A new object replaces any earlier replay, so no fields from a previous battle
			// survive.
			Data.ReplayBattleInfo = new ReplayDetail();

			var data = ResponseData["data"];
			Data.ReplayBattleInfo.battle_id = data["battleId"].ToLong();
			Data.ReplayBattleInfo.seed = data["seed"].ToInt();
			Data.ReplayBattleInfo.field_id = data["fieldId"].ToInt();
			Data.ReplayBattleInfo.first_turn = data["firstTurn"].ToInt();

			var play_list_data = data["playlist"];
			// This holds exactly two keys, "uri" and "playlist".
			Data.ReplayBattleInfo.play_list = new Dictionary<string, object>();
			Data.ReplayBattleInfo.play_list.Add("uri", "Watch");
			var play_list = new List<object>();
			for (int i = 0; i < play_list_data.Count; i++)
			{
				var data_i = new Dictionary<string, object>();
				// Each play-list entry is copied key by key into a new dictionary.
				foreach(var key in play_list_data[i].Keys)
				{
					var key_i = play_list_data[i][key];
					// Only one level of arrays is converted: each element becomes a dictionary of
					// its keys. Those values, and any deeper nesting, stay as JsonData.
					if (key_i.GetJsonType() == JsonType.Array)
					{
						var l = new List<object>();
						for( int j = 0; j < key_i.Count; ++j )
						{
							var p = new Dictionary<string, object>();
							foreach( var kk in key_i[j].Keys )
							{
								p.Add(kk, key_i[j][kk]);
							}
							l.Add(p);
						}
						data_i.Add(key, l);
					}
					else
					{
						// Values that are not arrays are stored as JsonData and are not converted
						// to strings or numbers.
						data_i.Add(key, play_list_data[i][key]);
					}
				}
				play_list.Add(data_i);
			}
			Data.ReplayBattleInfo.play_list.Add("playlist", play_list);

			// my
			Data.ReplayBattleInfo.viewer_id = data["vid1"].ToInt();
			Data.ReplayBattleInfo.name = data["name1"].ToString();
			Data.ReplayBattleInfo.chara_id = data["charaId1"].ToInt();
			Data.ReplayBattleInfo.emblem_id = data["emblemId1"].ToInt();
			Data.ReplayBattleInfo.degree_id = data["degreeId1"].ToInt();
			Data.ReplayBattleInfo.country_code = data["countryCode1"].ToString();
			Data.ReplayBattleInfo.sleeve_id = data["sleeveId1"].ToInt();
			Data.ReplayBattleInfo.battle_point = data["battlePoint1"].ToInt();
			Data.ReplayBattleInfo.master_point = data["masterPoint1"].ToInt();
			Data.ReplayBattleInfo.rank = data["rank1"].ToInt();

			var deck = data["deck1"];
			// Each deck entry becomes a dictionary with "idx" and "card_id" kept as strings, not
			// ints.
			Data.ReplayBattleInfo.deck = new List<object>();
			for (int i = 0; i < deck.Count; i++)
			{
				var deck_data = new Dictionary<string, object>();
				deck_data.Add("idx", deck[i]["idx"].ToString());
				deck_data.Add("card_id", deck[i]["card_id"].ToString());
				Data.ReplayBattleInfo.deck.Add(deck_data);
			}

			// opponent
			Data.ReplayBattleInfo.opponent_viewer_id = data["vid2"].ToInt();
			Data.ReplayBattleInfo.opponent_name = data["name2"].ToString();
			Data.ReplayBattleInfo.opponent_chara_id = data["charaId2"].ToInt();
			Data.ReplayBattleInfo.opponent_emblem_id = data["emblemId2"].ToInt();
			Data.ReplayBattleInfo.opponent_degree_id = data["degreeId2"].ToInt();
			Data.ReplayBattleInfo.opponent_country_code = data["countryCode2"].ToString();
			Data.ReplayBattleInfo.opponent_sleeve_id = data["sleeveId2"].ToInt();
			Data.ReplayBattleInfo.opponent_battle_point = data["battlePoint2"].ToInt();
			Data.ReplayBattleInfo.opponent_master_point = data["masterPoint2"].ToInt();
			Data.ReplayBattleInfo.opponent_rank = data["rank2"].ToInt();

			// The opponent's deck is built exactly like the player's, from deck2.
			var opponent_deck = data["deck2"];
			Data.ReplayBattleInfo.opponent_deck = new List<object>();
			for (int i = 0; i < opponent_deck.Count; i++)
			{
				var deck_data = new Dictionary<string, object>();
				deck_data.Add("idx", opponent_deck[i]["idx"].ToString());
				deck_data.Add("card_id", opponent_deck[i]["card_id"].ToString());
				Data.ReplayBattleInfo.opponent_deck.Add(deck_data);
			}
			return ret;
        }
    }
}
