/*
 * Loads the list of replays the player can view into Data.ReplayInfo.Items, one item per battle.
 * Each item's battle_id is what ReplayDetailTask takes to fetch a full replay.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

namespace Wizard
{
    public class ReplayInfoTask : BaseTask
    {
        public class ReplayInfoTaskParam : BaseParam
        {

        }

        public ReplayInfoTask() : base()
        {
			this.type = ApiType.Type.ReplayInfo;
        }

        public void SetParameter()
        {
			ReplayInfoTaskParam Param = new ReplayInfoTaskParam();
			this.Params = Param;
        }

        protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != RESULT_CODE_OK)
			{
				return ret;
			}

			// A new list replaces the old one on each success. A failed call leaves the earlier
			// list in place.
			Data.ReplayInfo.Items = new List<ReplayInfoItem>();
			for(int i = 0; i < ResponseData["data"].Count; i ++)
			{
				JsonData jd = ResponseData["data"][i];
				// is_win is true only when the value's string form is exactly "1". DateTime.Parse
				// throws if the start time string cannot be parsed.
				Data.ReplayInfo.Items.Add(new ReplayInfoItem()
				{
					battle_type = jd["battle_type"].ToInt(),
					battle_id = jd["battle_id"].ToLong(),
					opponent_name = jd["opponent_name"].ToString(),
					class_id = jd["class_id"].ToInt(),
					opponent_class_id = jd["opponent_class_id"].ToInt(),
					opponent_country_code = jd["opponent_country_code"].ToString(),
					opponent_emblem_id = jd["opponent_emblem_id"].ToString(),
					opponent_degree_id = jd["opponent_degree_id"].ToString(),
					is_win = jd["is_win"].ToString().Equals("1") ? true: false,
					battle_start_time = DateTime.Parse(jd["battle_start_time"].ToString()),
				});
			}
			return ret;
        }
    }
}
