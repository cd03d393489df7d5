/*
 * Sends a kick request for a room battle with no parameters. Parse returns the base result and
 * reads nothing from the reply, so no local state changes either way.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦部屋キックタスク.
    /// </summary>
    public class OpenRoomBattleKickRoomTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleKickRoomTaskParam : BaseParam
        {
		}

        public OpenRoomBattleKickRoomTask ()
        {
            type = ApiType.Type.OpenRoomBattleKickRoom;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        public void SetParameter(
        )
        {
            // Each call replaces Params with a new empty parameter object.
            OpenRoomBattleKickRoomTaskParam p = new OpenRoomBattleKickRoomTaskParam();
            Params = p;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Every base result is returned as is; nothing is read from the reply, so no local
            // state changes on success or failure.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
            return ret;
        }
    }
}
