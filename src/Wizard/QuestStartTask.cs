/*
 * Starts a story chapter with the chosen story, chapter and deck number, and stores the deck the
 * server confirms. On parse result 1 it replaces the shared quest-start detail. It then copies the
 * deck number, class id, sleeve, name, completeness and card ids from the reply's user_deck node.
 */
using LitJson;
using UnityEngine;

namespace Wizard
{
    /// <summary>
    /// クエストスタート
    /// </summary>
    public class QuestStartTask : BaseTask
    {
        #region Constructor

        /// <summary>
        /// initialize
        /// </summary>
        public QuestStartTask()
        {
            type = ApiType.Type.QuestStart;
        }

        #endregion

        #region Method

        /// <summary>
        /// パラメータセット
        /// </summary>
        public void SetParameter(int story_id,
                                int chapter_id,
                                int deck_no)
        {
            QuestStartTaskParam param = new QuestStartTaskParam();
            param.story_id = story_id;
            param.chapter_id = chapter_id;
            param.deck_no = deck_no;

            Params = param;
        }

        /// <summary>
        /// パース
        /// </summary>
        /// <returns></returns>
        protected override int Parse()
        {
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            Data.QuestStart.data = new QuestStartDetail();

            Data.QuestStart.data.user_deck = new UserDeck();
            // default_deck is only created empty here; nothing from the reply is written into it.
            Data.QuestStart.data.default_deck = new DefaultDeck();

            Data.QuestStart.data.user_deck.deck_no = ResponseData["data"]["user_deck"]["deck_no"].ToInt();
            // class_chara_id is filled from the reply key class_id.
            Data.QuestStart.data.user_deck.class_chara_id = ResponseData["data"]["user_deck"]["class_id"].ToInt();
            Data.QuestStart.data.user_deck.sleeve_id = ResponseData["data"]["user_deck"]["sleeve_id"].ToInt();
            Data.QuestStart.data.user_deck.deck_name = ResponseData["data"]["user_deck"]["deck_name"].ToString();
            Data.QuestStart.data.user_deck.is_complete_deck = ResponseData["data"]["user_deck"]["is_complete_deck"].ToInt();

            JsonData jsonArray = ResponseData["data"]["user_deck"]["card_id_array"];
            // The array is sized from the reply list, so its length always matches the ids sent
            // back; for example, three ids give a length-three array.
            int[] cardIdArray = new int[jsonArray.Count];
            for(int i = 0;i<jsonArray.Count;i++)
            {
                cardIdArray[i] = jsonArray[i].ToInt();
            }
            Data.QuestStart.data.user_deck.card_id_array = cardIdArray;

            return ret;
        }
        #endregion

        public class QuestStartTaskParam : BaseParam
        {
            public int story_id;
            public int chapter_id;
            public int mode;
            public int deck_no;
        }
    }
}
