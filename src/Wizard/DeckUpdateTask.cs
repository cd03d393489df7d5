/*
 * Saves or deletes a deck. SetParameter sends the deck number, class, name, delete flag and card
 * IDs. After a base result of 1, Parse stores the returned deck through SetCustomDeck with true,
 * keeps the reply's achievement info, and raises the deck list reload flag.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// デッキ更新タスク.
    /// </summary>
    public class DeckUpdateTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class DeckUpdateTaskParam : BaseParam
        {
            public int deck_no;
            public int class_id;
            public string deck_name;
            public int is_delete;
            public int[] card_id_array;
        }
        /// <summary>
        /// Values for is_delete. m_isDeleted is true only for IS_DECK_DELETE_ON, so any other
        /// number counts as not deleting.
        /// </summary>
        public const int IS_DECK_DELETE_OFF = 0;
        public const int IS_DECK_DELETE_ON = 1;

        /// <summary>
        /// Null until a parse with a base result of 1, and rebuilt on every such parse from the
        /// reply's achieved_info.
        /// </summary>
        public AchievedInfo AchievedInfo { get; private set; }

        public DeckUpdateTask()
        {
            type = ApiType.Type.DeckUpdate;
        }

        private bool m_isDeleted;

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        /// <param name="class_id">クラスID.</param>
        /// <param name="deck_name">デッキ名.</param>
        /// <param name="is_delete">デッキ削除フラグ(1:delete).</param>
        /// <param name="card_id_array">カードIDの配列.</param>
        public void SetParameter(int deck_no, int class_id, string deck_name, int is_delete, int[] card_id_array)
        {
            DeckUpdateTaskParam p = new DeckUpdateTaskParam();
            p.deck_no = deck_no;
            p.class_id = class_id;
            p.deck_name = deck_name;
            p.is_delete = is_delete;
            p.card_id_array = card_id_array;
            Params = p;
            m_isDeleted = is_delete == IS_DECK_DELETE_ON;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Results other than 1 return before the deck, the achievement info or the reload flag
            // is touched.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
            GameMgr.GetIns().GetDataMgrIns().SetCustomDeck(ResponseData["data"]["user_deck"], true);

            AchievedInfo = new AchievedInfo(ResponseData["data"]["achieved_info"]);
            // Set last, after the new deck has been stored, so that DeckListUI reloads its list.
            DeckListUI.ReloadDeckListFlag = true;
            return ret;
        }
    }
}
