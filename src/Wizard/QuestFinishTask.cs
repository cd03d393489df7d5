/*
 * Reports the end of a story chapter and stores the server's result. The request carries the story
 * and chapter ids, the finish flag, the deck number and the evolve counts. On parse result 1 the
 * shared quest-finish detail is replaced with the experience gained, the new class experience and
 * level, and the updated progress of every story chapter. Achievement data is also read when the
 * reply carries it as an object.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Wizard
{
    /// <summary>
    /// クエスト終了
    /// </summary>
    public class QuestFinishTask : BaseTask
    {
        #region Constructor

        /// <summary>
        /// initialize
        /// </summary>
        public QuestFinishTask()
        {
            type = ApiType.Type.QuestFinish;
        }

        #endregion
    
        #region Method

        /// <summary>
        /// パラメータセット
        /// </summary>
        public void SetParameter(int story_id,
                                int chapter_id,
                                int is_finish,
                                int evolve_count,
                                int deck_no,
			                    int evolve_count_a,
                                int evolve_count_b)
        {
            QuestFinishTaskParam param = new QuestFinishTaskParam();
            param.story_id = story_id;
            param.chapter_id = chapter_id;
            param.is_finish = is_finish;
            param.evolve_count = evolve_count;
            param.deck_no = deck_no;
			param.evolve_count_a = evolve_count_a;
			param.evolve_count_b = evolve_count_b;

            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }

            // A fresh detail is built for each finish, so values from an earlier chapter never
            // carry over into this result.
            Data.QuestFinish.data = new QuestFinishDetail();
            Data.QuestFinish.data.class_chara_experience = 0;
            Data.QuestFinish.data.class_chara_level = 0;
            
            // ストーリー
            Data.QuestFinish.data.user_quest_list = new List<UserQuest>();

            // 経験値
            Data.QuestFinish.data.get_class_chara_experience = ResponseData["data"]["get_class_experience"].ToInt();
            // The gain, the new total and the new level are separate reply fields. None of them is
            // derived from the others here.
            Data.QuestFinish.data.class_chara_experience = ResponseData["data"]["class_experience"].ToInt();
            Data.QuestFinish.data.class_chara_level = ResponseData["data"]["class_level"].ToInt();


            // The reply's story list fills user_quest_list. story_id maps to quest_id, and only
            // the finish state is read, not play counts.
            JsonData userQuestList = ResponseData["data"]["user_story_list"];
            for( int i = 0; i < userQuestList.Count; i++ )
            {
                JsonData addata = userQuestList[i];

                UserQuest uq = new UserQuest();
                uq.quest_id = (int)addata["story_id"];
                uq.chapter_id = (int)addata["chapter_id"];
                uq.is_finish = (int)addata["is_finish"];

                Data.QuestFinish.data.user_quest_list.Add( uq );
            }

            JsonData achievedInfoJson = ResponseData["data"]["achieved_info"];

            // achieved_info is read only when it is a JSON object. Any other JSON type leaves
            // AchievedInfo unread.
            if (achievedInfoJson.GetJsonType() == JsonType.Object)
            {
                Data.QuestFinish.data.AchievedInfo.Read(achievedInfoJson);
            }

            return ret;
        }

        #endregion

        public class QuestFinishTaskParam : BaseParam
        {
            public int story_id;
            public int chapter_id;
            public int mode;
            public int is_finish;
            public int evolve_count;
            public int deck_no;
			public int evolve_count_a;
            public int evolve_count_b;
        }
    }
}
