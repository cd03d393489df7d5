/*
 * Polls matching for a room battle with the chosen deck. The class derives from BaseTask rather
 * than DoMatchingBase, so it opts out of the three error popups itself and keeps its state in
 * Data.RoomBattleMatching instead of DoMatchingDetail.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦マッチング実施タスク.
    /// </summary>
    public class RoomBattleDoMatchingTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class RoomBattleDoMatchingTaskParam : BaseParam
        {
            public int deck_no;
        }

        public RoomBattleDoMatchingTask ()
        {
            type = ApiType.Type.OpenRoomBattleBattleDoMatching;
			SkipCuteTimeOutPopup();
			SkipCuteHttpStatusErrorPopup();
			SkipAllCuteResultCodeCheckErrorPopup();
		}

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        public void SetParameter(
            int deck_no
        )
        {
            // Each call replaces Params, so only the last deck_no is sent.
            RoomBattleDoMatchingTaskParam p = new RoomBattleDoMatchingTaskParam();
            p.deck_no = deck_no;
            Params = p;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // On any base result other than 1, the earlier RoomBattleMatching data stays as it
            // was.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            // A fresh detail is made for every successful reply. The zero assignments are replaced
            // at once by battle_state and matching_state from the reply.
            Data.RoomBattleMatching.data = new RoomBattleMatchingDetail();

            Data.RoomBattleMatching.data.battle_state = 0;
            Data.RoomBattleMatching.data.matching_state = 0;

            Data.RoomBattleMatching.data.battle_state = ResponseData["data"]["battle_state"].ToInt();
            Data.RoomBattleMatching.data.matching_state = ResponseData["data"]["matching_state"].ToInt();

            return ret;
        }
    }
}
