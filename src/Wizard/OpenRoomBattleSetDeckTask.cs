/*
 * Registers the deck to use in a room battle by sending its deck number. Parse returns the base
 * result and stores nothing, so the local deck data is left unchanged.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// 部屋戦デッキ登録タスク.
    /// </summary>
    public class OpenRoomBattleSetDeckTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class OpenRoomBattleSetDeckTaskParam : BaseParam
        {
            public int deck_no;
        }

        public OpenRoomBattleSetDeckTask ()
        {
            type = ApiType.Type.OpenRoomBattleSetDeck;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        public void SetParameter(
            int deck_no
        )
        {
            // deck_no is passed on without any check here, and each call replaces the earlier
            // Params.
            OpenRoomBattleSetDeckTaskParam p = new OpenRoomBattleSetDeckTaskParam();
            p.deck_no = deck_no;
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
