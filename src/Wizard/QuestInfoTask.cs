/*
 * Loads the story quest master and the player's progress in one request with no parameters. On
 * parse result 1, a new quest info detail replaces the shared one. It is filled first with one
 * master entry per story chapter, including map coordinates, enemy class and AI level, background,
 * field and skin settings, and a reward list. It then gets one user entry per chapter, holding the
 * finish state, play count, wins and losses.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace Wizard
{
    /// <summary>
    /// クエスト情報
    /// </summary>
    public class QuestInfoTask : BaseTask
    {
        #region Constructor
        /// <summary>
        /// initialize
        /// </summary>	
        public QuestInfoTask()
        {
            type = ApiType.Type.QuestInfo;
        }

        #endregion

        #region Method

        /// <summary>
        /// パラメータセット
        /// </summary>
        public void SetParameter()
        {
            QuestInfoTaskParam param = new QuestInfoTaskParam();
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
            // クエスト情報
            Data.QuestInfo.data = new QuestInfoDetail();
            
            // クエストマスタ
            Data.QuestInfo.data.quest_master = new List<QuestMaster>();
            
            // クエスト情報（ユーザー）
            Data.QuestInfo.data.user_quest_list = new List<UserQuest>();

            // クエスト情報
            JsonData questList = ResponseData["data"]["story_master_list"];
            // Both lists start empty on every call, so an empty story_master_list leaves no quests
            // rather than old ones.
            for( int i = 0; i < questList.Count; i++ )
            {
                JsonData addata = questList[i];

                QuestMaster qm = new QuestMaster();
                qm.quest_id = (int)addata["story_id"];
                qm.chapter_id = (int)addata["chapter_id"];
                // Coordinates are kept as the strings the reply sends. A numeric JSON value here
                // would fail the cast.
                qm.x_coordinate = (string)addata["x_coordinate"];
                qm.y_coordinate = (string)addata["y_coordinate"];
                qm.enemy_class_id = (int)addata["enemy_class_id"];
                qm.enemy_ai_level = (int)addata["enemy_ai_level"];
                qm.bg_file_name = (string)addata["bg_file_name"];
                qm.landmark = addata["landmark"].ToInt();
                qm.battle3dfield_id = addata["battle3dfield_id"].ToInt();
                qm.skin_id_override = (int)addata["skin_id_override"];
                // Any nonzero is_available_deck counts as true; only 0 gives false.
                qm.is_available_deck = addata["is_available_deck"].ToInt() == 0 ? false : true;

                // The reward array is sized from story_reward, so a chapter with no rewards gets
                // an empty array, not null.
                qm.reward = new QuestMaster.QuestReward[addata["story_reward"].Count];

                for( int iReward = 0; iReward < qm.reward.Length; iReward++ )
                {
                    JsonData jsonReward = addata["story_reward"][iReward];
                    qm.reward[iReward] = new QuestMaster.QuestReward();

                    qm.reward[iReward].reward_type = jsonReward["reward_type"].ToInt();
                    // reward_id is filled from the reply's reward_detail_id key.
                    qm.reward[iReward].reward_id = jsonReward["reward_detail_id"].ToInt();
                    qm.reward[iReward].reward_number = jsonReward["reward_number"].ToInt();
                }

                Data.QuestInfo.data.quest_master.Add( qm );
            }

            // ユーザークエスト情報
            JsonData userQuestList = ResponseData["data"]["user_story_list"];
            // User entries are linked to master entries only through their story and chapter ids.
            // Nothing here checks that every master entry has a matching user entry.
            for( int i = 0; i < userQuestList.Count; i++ )
            {
                JsonData addata = userQuestList[i];

                UserQuest uq = new UserQuest();
                uq.quest_id = (int)addata["story_id"];
                uq.chapter_id = (int)addata["chapter_id"];
                uq.is_finish = (int)addata["is_finish"];
                uq.play_count = (int)addata["play_count"];
                uq.win = (int)addata["win"];
                uq.lose = (int)addata["lose"];

                Data.QuestInfo.data.user_quest_list.Add( uq );
            }

            return ret;
        }

        #endregion

        public class QuestInfoTaskParam : BaseParam
        {
        }
    }
}
