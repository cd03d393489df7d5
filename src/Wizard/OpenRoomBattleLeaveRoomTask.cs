/*
 * Sends a leave-room request for the given room ID. Parse returns the base result and reads
 * nothing from the reply, so the caller clears any local room state itself.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦部屋退室タスク.
    /// </summary>
    public class OpenRoomBattleLeaveRoomTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleLeaveRoomTaskParam : BaseParam
        {
            public int room_id;
        }

        public OpenRoomBattleLeaveRoomTask ()
        {
            type = ApiType.Type.OpenRoomBattleLeaveRoom;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="room_id">部屋ID.</param>
        public void SetParameter(
            int room_id
        )
        {
            // room_id is passed on without any check here, and each call replaces the earlier
            // Params.
            OpenRoomBattleLeaveRoomTaskParam p = new OpenRoomBattleLeaveRoomTaskParam();
            p.room_id = room_id;
            Params = p;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Every base result is returned as is; the reply body is ignored.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
            return ret;
        }
    }
}
