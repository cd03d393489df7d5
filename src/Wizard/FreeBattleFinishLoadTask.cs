/*
 * Tells the server that a free battle has finished loading. A base result of 1 records the
 * returned matching state on the shared DoMatchingDetail that was created during matching.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    public class FreeBattleFinishLoadTask : FinishLoadTaskBase
    {
		public class FreeBattleFinishLoadTaskParam : BaseParam{
		}
		
        public FreeBattleFinishLoadTask()
        {
            type = ApiType.Type.FreeBattleFinishLoad;
        }
		
        /// <summary>
        /// The request carries no fields of its own.
        /// </summary>
        public void SetParameter()
        {
            FreeBattleFinishLoadTaskParam p = new FreeBattleFinishLoadTaskParam();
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
