/*
 * Renames a deck by sending its number and the new name. After a base result of 1, it stores the
 * deck the server returns through SetCustomDeck with false, the same call DeckInfoTask makes.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// デッキ名更新タスク.
    /// </summary>
    public class DeckNameUpdateTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class DeckNameUpdateTaskParam : BaseParam
        {
            public int deck_no;
            public string deck_name;
        }

        public DeckNameUpdateTask()
        {
            type = ApiType.Type.DeckNameUpdate;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        /// <param name="deck_name">デッキ名.</param>
        public void SetParameter(int deck_no, string deck_name)
        {
            // The name is sent exactly as given, without any length or content check here, and
            // each call replaces the earlier Params.
            DeckNameUpdateTaskParam p = new DeckNameUpdateTaskParam();
            p.deck_no = deck_no;
            p.deck_name = deck_name;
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

            // The stored deck comes from the reply, so the local name matches whatever the server
            // accepted, not just the string that was sent.
            GameMgr.GetIns().GetDataMgrIns().SetCustomDeck(ResponseData["data"]["user_deck"], false);

            return ret;
        }
    }
}
