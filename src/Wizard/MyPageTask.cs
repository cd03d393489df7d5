/*
 * Requests the home screen state with an empty parameter set and spreads the reply over several
 * shared stores. The player's name and crystal counts go into the load data. A fresh home page
 * detail receives the reward, present and announcement values, plus the feature maintenance codes
 * and ranking flags. The active arena list and the ranking period are rebuilt from the same reply.
 * Rank, class and promotion data are refreshed only when the reply reports an unfinished battle.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using static Cute.Toolbox;
//using Wizard.Scripts.Network.Define;
//using Wizard.Scripts.Network.Response.AchievedInfo;

namespace Wizard
{
    /// <summary>
    /// マイページ情報
    /// </summary>
    public class MyPageTask : BaseTask
    {
        #region Constructor

        public MyPageTask()
        {
            type = ApiType.Type.Mypage;
        }

        #endregion

        #region Method

        /**********************************************************

        パラメータセット

        **********************************************************/
        public void SetParameter()
        {
            MyPageTaskParam param = new MyPageTaskParam();
            Params = param;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }

            // A new detail object is built on every call, so any field the reply does not set
            // falls back to its default instead of keeping an earlier value.
            Data.MyPage.data = new MyPageDetail();
            Data.MyPage.data.maintenance_code_list = new List<NetworkDefine.MAINTENANCE_TYPE>();
            Data.MyPage.data.unread_mail_count = 0;

            // ユーザー情報
            Data.Load.data.user_info.name = ResponseData["data"]["user_info"]["name"].ToString();

            // 所持クリスタル数
            Data.Load.data.user_crystal_count.SetUserCrystalCount(ResponseData["data"]["user_crystal_count"]);

            Data.MyPage.data.unreceived_mission_reward_count = ResponseData["data"]["unreceived_mission_reward_count"].ToInt();
            // The unread count shown on the home page is taken from the reply's
            // unread_present_count key.
            Data.MyPage.data.unread_mail_count = ResponseData["data"]["unread_present_count"].ToInt();
            
            // 最終お知らせ情報
            Data.MyPage.data.last_announce_id = ResponseData["data"]["last_announce_id"].ToInt();
            // If DateTime.Parse rejects the announce time, or the lookup throws, the failure is
            // only logged. last_announce_time then keeps the new detail's default value, and
            // parsing continues.
            try
            {
                Data.MyPage.data.last_announce_time = DateTime.Parse( ResponseData["data"]["last_announce_update_time"].ToString() );
            }
            catch
            {
                DebugManager.Log("DateTime Format Error");
            }

            // メンテナンス情報
            JsonData maintenanceCodeList = ResponseData["data"]["feature_maintenance_list"];
            // Each numeric code is cast straight to the maintenance type enum. An empty list
            // leaves maintenance_code_list empty.
            for (int i = 0; i < maintenanceCodeList.Count; i++)
            {
                Data.MyPage.data.maintenance_code_list.Add((NetworkDefine.MAINTENANCE_TYPE)maintenanceCodeList[i].ToInt());
            }

            // アリーナ開催情報
			JsonData arenaData = ResponseData["data"]["arena_info"];
            int arenaDataLength = 0;
            // A missing arena_info node gives a length of 0, so the shared arena array becomes
            // empty rather than null.
            if( arenaData != null )
			{
                arenaDataLength = arenaData.Count;
			}
            Data.ArenaActiveList.dataArray = new ArenaActiveListDetail[arenaDataLength];
            for (int i = 0; i < arenaDataLength; i++)
            {
                JsonData addata = arenaData[i];
                Data.ArenaActiveList.dataArray[i] = new ArenaActiveListDetail(addata);
            }

            // 前回途中退場
            try
            {
                // Any failure while reading this value is treated as 0, which also skips the rank
                // refresh further down.
                Data.MyPage.data.check_unfinished_battle = ResponseData["data"]["check_unfinished_battle"].ToInt();
            }
            catch
            {
                Data.MyPage.data.check_unfinished_battle = 0;
            }

            Data.TotalBpPeriodInfo.Initialize(ResponseData["data"]["total_bp_period"]);
            
            // Only the value 1 sets the flag; 0 or any other number leaves it false.
            Data.MyPage.data.IsMasterPointRanking = ResponseData["data"]["is_master_point_ranking"].ToInt() == 1;

            Data.MyPage.data.HasPreviousRankingList = new HasPreviousRanking(ResponseData["data"]["previous_ranking_list"]);
            
            // A nonzero check_unfinished_battle is the only case in which class, rank match and
            // rank data are reloaded from this reply. Otherwise the load data keeps what it
            // already held.
            if (Data.MyPage.data.check_unfinished_battle != 0)
            {
                GameMgr.GetIns().GetDataMgrIns().SetClassCharaPrm(ResponseData["data"]["user_class_list"],ResponseData["data"]["user_rank_match_list"]);
    
                //ランク情報
                JsonData userRank = ResponseData["data"]["user_rank"];
                // Each rank field is overwritten on the existing load data object. The two rank
                // match totals come from top-level keys, not from the user_rank node.
                Data.Load.data.user_rank.rank = ResponseData["data"]["user_rank"]["rank"].ToInt();
                Data.Load.data.user_rank.rank_name = ResponseData["data"]["user_rank"]["rank_name"].ToString();
                Data.Load.data.user_rank.rank_match_total_count = ResponseData["data"]["user_rank_match_total_count"].ToInt();
                Data.Load.data.user_rank.rank_match_total_win_count = ResponseData["data"]["user_rank_match_total_win"].ToInt();
                Data.Load.data.user_rank.battle_point = ResponseData["data"]["user_rank"]["battle_point"].ToInt();
                Data.Load.data.user_rank.master_point = ResponseData["data"]["user_rank"]["master_point"].ToInt();
                Data.Load.data.user_rank.until_next_rank_point = ResponseData["data"]["user_rank"]["until_next_rank_point"].ToInt();
                Data.Load.data.user_rank.next_rank_necessary_point = ResponseData["data"]["user_rank"]["next_rank_necessary_point"].ToInt();
                Data.Load.data.user_rank.successive_win_number = ResponseData["data"]["user_rank"]["successive_win_number"].ToInt();
                Data.Load.data.user_rank.is_promotion = ResponseData["data"]["user_rank"]["is_promotion"].ToInt();
                // The promotion match block is optional. When it is absent, the previous promotion
                // match values stay untouched.
                if (ResponseData["data"]["user_promotion_match"] != null)
                {
                    Data.Load.data.user_promotion_match.match_count = ResponseData["data"]["user_promotion_match"]["match_count"].ToInt();
                    Data.Load.data.user_promotion_match.battle_result = ResponseData["data"]["user_promotion_match"]["battle_result"].ToInt();
                    Data.Load.data.user_promotion_match.win = ResponseData["data"]["user_promotion_match"]["win"].ToInt();
                    Data.Load.data.user_promotion_match.lose = ResponseData["data"]["user_promotion_match"]["lose"].ToInt();
                    Data.Load.data.user_promotion_match.is_promotion = ResponseData["data"]["user_promotion_match"]["is_promotion"].ToBoolean();
                }
            }
            return ret;
        }

        #endregion

        public class MyPageTaskParam : BaseParam
        {
            
        }
    }
}
