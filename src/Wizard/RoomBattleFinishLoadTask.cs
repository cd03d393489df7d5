/*
 * Tells the server that a room battle has finished loading. Unlike the free and rank versions it
 * stores nothing, because the room flow keeps its matching state in Data.RoomBattleMatching.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    public class RoomBattleFinishLoadTask : FinishLoadTaskBase
    {
		public class RoomBattleFinishLoadTaskParam : BaseParam{
		}
		
        public RoomBattleFinishLoadTask()
        {
            type = ApiType.Type.OpenRoomBattleFinishLoad;
			SkipCuteTimeOutPopup();
			SkipCuteHttpStatusErrorPopup();
			SkipAllCuteResultCodeCheckErrorPopup();
		}
		
        public void SetParameter()
        {
            RoomBattleFinishLoadTaskParam p = new RoomBattleFinishLoadTaskParam();
            Params = p;
        }

        /// <summary>
        /// Every base result is returned as is; SettingFinishLoadData is not called here.
        /// </summary>
        protected override int Parse()
        {
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
			
            return ret;
        }
    }
}
