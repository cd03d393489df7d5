/*
 * Joins a room by ID and exposes the reply on public fields. result_reason is set after any base
 * result of 1. The opponent's ID, name, rank, battle points, degree, emblem, country code and
 * friend flag are set only when result_reason is 0. Callers read these fields once the task has
 * completed.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦部屋入室タスク.
    /// </summary>
    public class OpenRoomBattleEnterRoomTask : BaseTask
    {
        /// <summary>
        /// Outputs of Parse. With a non-zero result_reason the opponent fields keep their defaults,
        /// or the values from an earlier run of this same instance.
        /// </summary>
        public int result_reason;
        public int battlePoint;
        public int degreeId;
        public int emblemId;
        public string countryCode;
        public int rank;
        public string userName;
        public int viewerId;
        public bool isFriend;
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleEnterRoomTaskParam : BaseParam
        {
            public int room_id;
        }

        public OpenRoomBattleEnterRoomTask ()
        {
            type = ApiType.Type.OpenRoomBattleEnterRoom;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="room_id">部屋ID.</param>
        public void SetParameter(
            int room_id
        )
        {
            OpenRoomBattleEnterRoomTaskParam p = new OpenRoomBattleEnterRoomTaskParam();
            p.room_id = room_id;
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
            result_reason = ResponseData["data"]["result_reason"].ToInt();
            if(result_reason==0){
				// Only an is_friend of exactly 1 counts as a friend; any other number gives false.
				isFriend = ResponseData["data"]["is_friend"] .ToInt() == 1 ? true:false ;
				viewerId = ResponseData["data"]["oppo_info"]["oppoId"].ToInt() ;
				battlePoint = ResponseData["data"]["oppo_info"]["battlePoint"].ToInt();
				degreeId = ResponseData["data"]["oppo_info"]["degreeId"].ToInt();
				emblemId = ResponseData["data"]["oppo_info"]["emblemId"].ToInt();
				// The text fields are read through JsonData.ToString rather than cast to string.
				countryCode = ResponseData["data"]["oppo_info"]["country_code"].ToString();
				rank = ResponseData["data"]["oppo_info"]["rank"].ToInt();
				userName = ResponseData["data"]["oppo_info"]["userName"].ToString();
            }
            return ret;
        }
    }
}
