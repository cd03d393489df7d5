/*
 * Groups 2Pick rewards by win count. The input is an array of arrays, and each inner array holds
 * every reward for one win count, each turned into an Arena.Reward.
 */
using System.Collections.Generic;
using LitJson;

namespace Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick {
    /// <summary>
    /// 2Pickの報酬情報
    /// </summary>
    public class RewardInfo {
        /// <summary>
        /// 2Pick報酬リスト
        /// </summary>
        public Dictionary<int, List<Arena.Reward>> rewardList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="rewardList"></param>
        public RewardInfo(JsonData rewardList) {
            this.rewardList = new Dictionary<int, List<Arena.Reward>>();
            for (int i = 0; i < rewardList.Count; i++) {
                JsonData currentDataArray = rewardList[i];
                // The key is read from the first element only. Every inner array therefore needs
                // at least one element, and the win_count of later elements is not checked.
                JsonData data = currentDataArray[0];

                // 勝利数キーで固定
                int winCount = data["win_count"].ToInt();

                // 重複キー回避
                this.rewardList[winCount] = new List<Arena.Reward>();

                for (int j = 0; j < currentDataArray.Count; j++) {
                    JsonData currentData = currentDataArray[j];

                    var reward = new Arena.Reward(currentData);
                    this.rewardList[winCount].Add(reward);
                }
            }
        }
    }
}
