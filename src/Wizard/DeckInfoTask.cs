/*
 * Fetches one deck by number and hands the returned user_deck to the data manager's SetCustomDeck
 * with false. DeckNameUpdateTask makes the same call, while DeckUpdateTask passes true.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// デッキ単体取得タスク.
    /// </summary>
    public class DeckInfoTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class DeckInfoTaskParam : BaseParam
        {
            public int deck_no;
        }

        public DeckInfoTask()
        {
            type = ApiType.Type.DeckInfo;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        public void SetParameter(int deck_no)
        {
            // deck_no is passed on without any check here, and each call replaces the earlier
            // Params.
            DeckInfoTaskParam p = new DeckInfoTaskParam();
            p.deck_no = deck_no;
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

            // Runs only on a base result of 1, so a failed request leaves the local deck as it
            // was.
            GameMgr.GetIns().GetDataMgrIns().SetCustomDeck(ResponseData["data"]["user_deck"], false);

            return ret;
        }
    }
}
