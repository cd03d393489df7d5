/*
 * Tells the server that a rank battle has finished loading. A base result of 1 records the
 * returned matching state on the shared DoMatchingDetail that was created during matching.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    public class RankBattleFinishLoadTask : FinishLoadTaskBase
    {
        public class RankBattleFinishLoadTaskParam : BaseParam
        {
		}
		
        public RankBattleFinishLoadTask()
        {
            type = ApiType.Type.RankBattleFinishLoad;
        }
		
        /// <summary>
        /// The request carries no fields of its own.
        /// </summary>
        public void SetParameter()
        {
            RankBattleFinishLoadTaskParam p = new RankBattleFinishLoadTaskParam();
            Params = p;
        }
		
        protected override int Parse()
        {
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
			
			SettingFinishLoadData();
			
            return ret;
        }
    }
}
