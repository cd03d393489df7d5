/*
 * Asks the server to create a room and writes the returned room ID straight onto the
 * RoomConnectController handed to the constructor; that controller is how the caller learns the
 * new room.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;
using Wizard.RoomMatch;

namespace Wizard
{
    /// <summary>
    /// 部屋戦部屋作成タスク.
    /// </summary>
    public class OpenRoomBattleCreateRoomTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleCreateRoomTaskParam : BaseParam
        {
		}

        public OpenRoomBattleCreateRoomTask (RoomConnectController room )
        {
            type = ApiType.Type.OpenRoomBattleCreateRoom;
            m_room = room;
        }
        /// <summary>
        /// Controller supplied at construction; it must be non-null whenever Parse gets a base
        /// result of 1.
        /// </summary>
        private RoomConnectController m_room;

        /// <summary>
        /// 引数設定.
        /// </summary>
        public void SetParameter(
        )
        {
            OpenRoomBattleCreateRoomTaskParam p = new OpenRoomBattleCreateRoomTaskParam();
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
            // Reached only on a base result of 1; on any other result RoomID keeps its old value.
            m_room.RoomID = ResponseData["data"]["room_id"].ToInt();
            return ret;
        }
    }
}
