/*
 * Sends a rank-battle matching request carrying the deck number and init flag. After a base result
 * of 1 it stores the matching state, timeout and retry periods through DoMatchingBase.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    public class RankBattleDoMatchingTask : DoMatchingBase
    {
		public class RankBattleDoMatchingTaskParam : BaseParam{
            public int deck_no;
            public int need_init;
		}
		
        public RankBattleDoMatchingTask()
        {
            type = ApiType.Type.RankBattleDoMatching;
        }
		
        /// <summary>
        /// Each call replaces Params, so only the last deck_no and need_init are sent.
        /// </summary>
        public void SetParameter(int deck_no, int need_init)
        {
            RankBattleDoMatchingTaskParam p = new RankBattleDoMatchingTaskParam();
            p.deck_no = deck_no;
            p.need_init = need_init;
            Params = p;
        }

        /// <summary>
        /// Any base result other than 1 is passed back unchanged, and the shared DoMatchingDetail
        /// keeps its earlier values.
        /// </summary>
        protected override int Parse()
        {
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
			
			SettingDoMatchingData();

            return ret;
        }
    }
}
