/*
 * Sends a close-room request for a room battle with an empty parameter set. Parse passes the base
 * result back and reads nothing from the reply, so the caller acts only on that result.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦終了(ゲーム)タスク.
    /// </summary>
    public class OpenRoomBattleCloseRoomTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleCloseRoomTaskParam : BaseParam
        {
		}

        public OpenRoomBattleCloseRoomTask()
        {
            type = ApiType.Type.OpenRoomBattleCloseRoom;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        public void SetParameter(
        )
        {
            // Each call replaces Params with a new empty parameter object.
            OpenRoomBattleCloseRoomTaskParam p = new OpenRoomBattleCloseRoomTaskParam();
            Params = p;
        }

        /// <summary>
        /// パース処理.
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
