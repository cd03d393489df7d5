/*
 * Decodes a 2Pick run record. Each entry of "result_list" becomes a bool in the same order, and
 * "win_count" is taken as sent rather than counted from that list.
 */
using System.Collections.Generic;
using LitJson;

namespace Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick {
    /// <summary>
    /// 2Pick対戦結果
    /// </summary>
    public class BattleResult {
        /// <summary>
        /// 戦績結果
        /// </summary>
        public List<bool> resultList = new List<bool>();

        /// <summary>
        /// 勝利数
        /// </summary>
        public int winCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleResult() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public BattleResult(JsonData data) {
            var resultList = data["result_list"];

            this.resultList = new List<bool>();
            for (int i = 0; i < resultList.Count; i++) {
                // Only 1 maps to true. For example, [1, 0, 2] becomes [true, false, false].
                bool result = resultList[i].ToInt() == 1 ? true : false;
                this.resultList.Add(result);
            }

            // If this number and the count of true entries disagree, nothing here reconciles them.
            this.winCount = data["win_count"].ToInt();
        }
    }
}
