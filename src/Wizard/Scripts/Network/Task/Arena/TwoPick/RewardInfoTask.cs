/*
 * Fetches the two-pick reward table, sending an empty parameter object. On a result of 1, it
 * builds a new RewardInfo from data.reward_list and replaces TwoPickInfo.rewardInfo, so
 * TwoPickInfo must already exist at that point.
 */
using Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class RewardInfoTask : BaseTask
    {
        /// <summary>
        /// アリーナ二人抜きの報酬情報取得
        /// </summary>
        public class ArenaTwoPickGetRewardTaskParam : BaseParam
        {
        }
        
        public RewardInfoTask()
        {
            type = ApiType.Type.ArenaTwoPickRewardInfo;
        }
        
        public void SetParameter( )
        {
            ArenaTwoPickGetRewardTaskParam p = new ArenaTwoPickGetRewardTaskParam();
            this.Params = p;
        }
        
        /// <summary>
        /// 結果解析
        /// </summary>
        /// <returns>通信結果</returns>
        protected override int Parse()
        {
            int retCode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retCode != 1) return retCode;

            var rewardData = ResponseData["data"]["reward_list"];
            // This is not the battle-point RewardInfo; that namespace is not imported in this
            // file.
            Wizard.Data.TwoPickInfo.rewardInfo = new RewardInfo(rewardData);

            return retCode;
        }
    }
}
