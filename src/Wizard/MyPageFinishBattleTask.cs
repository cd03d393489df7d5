/*
 * Checks with the server whether the player has an unfinished battle. Only when the reply reports
 * a nonzero check value does it refresh class parameters, the user rank and any promotion-match
 * data in Data.Load.data. If that data is not yet marked as checked, it also opens an OK dialog
 * whose title and text depend on the check value. A missing or null check key counts as 0, in
 * which case nothing is changed and no dialog appears.
 */
using LitJson;
using System;
using Wizard.Scripts.Network;

namespace Wizard
{
    public class MyPageFinishBattleTask : BaseTask
    {
        public MyPageFinishBattleTask() : base()
        {
            type = ApiType.Type.MypageFinishBattle;
        }

        public void SetParameter()
        {
            BaseParam TaskParam = new BaseParam();
            this.Params = TaskParam;
        }

        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != RESULT_CODE_OK)
            {
                return ret;
            }

            // check
            int checkUnfinishedBattle = 0;
            // The value stays 0 unless the key is present with a non-null value.
            string key = "check_unfinished_battle";

            if (ResponseData["data"].Keys.Contains(key) &&
                ResponseData["data"][key] != null)
            {
                checkUnfinishedBattle = ResponseData["data"][key].ToInt();
            }
            if (checkUnfinishedBattle != 0)
            {
                // Class and rank-match lists go to the data manager before the rank fields below
                // are read.
                GameMgr.GetIns().GetDataMgrIns().SetClassCharaPrm(ResponseData["data"]["user_class_list"], ResponseData["data"]["user_rank_match_list"]);

                LoadDetail load = Data.Load.data;
                JsonData userRankData = ResponseData["data"]["user_rank"];

                // user rank
				
                load.user_rank.rank = userRankData["rank"].ToInt();
                load.user_rank.rank_name = userRankData["rank_name"].ToString();

                load.user_rank.rank_match_total_count = ResponseData["data"]["user_rank_match_total_count"].ToInt();
                load.user_rank.rank_match_total_win_count = ResponseData["data"]["user_rank_match_total_win"].ToInt();

                load.user_rank.battle_point = userRankData["battle_point"].ToInt();
                load.user_rank.master_point = userRankData["master_point"].ToInt();
                load.user_rank.until_next_rank_point = userRankData["until_next_rank_point"].ToInt();
                load.user_rank.next_rank_necessary_point = userRankData["next_rank_necessary_point"].ToInt();
                load.user_rank.successive_win_number = userRankData["successive_win_number"].ToInt();
                load.user_rank.is_promotion = userRankData["is_promotion"].ToInt();
                // Any nonzero value in is_master_rank means true.
                load.user_rank.is_master_rank = userRankData["is_master_rank"].ToInt() != 0 ? true : false;

                JsonData userPromoMatchData = ResponseData["data"].Keys.Contains("user_promotion_match") ? ResponseData["data"]["user_promotion_match"] : null;
                // The promotion-match block is optional, so its fields are updated only when the
                // reply includes it.
                if (userPromoMatchData != null)
                {
                    load.user_promotion_match.match_count = userPromoMatchData["match_count"].ToInt();
                    load.user_promotion_match.battle_result = userPromoMatchData["battle_result"].ToInt();

                    load.user_promotion_match.win = userPromoMatchData["win"].ToInt();
                    load.user_promotion_match.lose = userPromoMatchData["lose"].ToInt();
                    load.user_promotion_match.is_promotion = userPromoMatchData["is_promotion"].ToBoolean();
                }

                // The dialog is skipped once IsCheckedBattle is set. This code never sets that
                // flag.
                if (!load.IsCheckedBattle)
				{
					DialogBase popup = UIManager.GetInstance().CreateDialogClose(false);
					popup.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

					// Depth 15 is set so that the dialog appears above other panels.
					popup.SetPanelDepth(15);
					
					// Values 1 and 3 share the title text Battle_0410, and only case 1 sets the
					// dialog size to M. Value 2 and every unlisted value show the same title and
					// text.
					switch(checkUnfinishedBattle)
					{
					case 1:
						popup.SetTitleLabel(Data.SystemText.Get("Battle_0410"));
						popup.SetText(Data.SystemText.Get("Battle_0402"), false);
						popup.SetSize(DialogBase.Size.M);
						break;
					case 2:
						popup.SetTitleLabel(Data.SystemText.Get("Battle_0412"));
						popup.SetText(Data.SystemText.Get("Battle_0401"), false);
						break;
					case 3:
						popup.SetTitleLabel(Data.SystemText.Get("Battle_0410"));
						popup.SetText(Data.SystemText.Get("Battle_0413"), false);
						break;
					default:
						popup.SetTitleLabel(Data.SystemText.Get("Battle_0412"));
						popup.SetText(Data.SystemText.Get("Battle_0401"), false);
						break;
					}
				}
            }
            return ret;
        }
    }
}
