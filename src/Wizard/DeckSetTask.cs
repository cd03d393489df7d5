/*
 * Changes which class a deck uses by sending the deck number and the class ID. Parse returns the
 * base result and stores nothing, so the local deck data is not refreshed by this task.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// デッキ使用クラスキャラクター更新タスク.
    /// </summary>
    public class DeckSetTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class DeckSetTaskParam : BaseParam
        {
            public int deck_no;
            public int class_id;
        }

        public DeckSetTask()
        {
            type = ApiType.Type.DeckSet;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="deck_no">デッキ番号.</param>
        /// <param name="class_id">クラスID.</param>
        public void SetParameter(int deck_no, int class_id)
        {
            // Both values are passed on without any check here, and each call replaces the earlier
            // Params.
            DeckSetTaskParam p = new DeckSetTaskParam();
            p.deck_no = deck_no;
            p.class_id = class_id;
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
