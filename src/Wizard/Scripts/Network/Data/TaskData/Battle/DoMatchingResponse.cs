/*
 * Holds the two state codes returned by a matching query. The JSON constructor reads
 * "battle_state" and "matching_state" as integers, and the empty constructor leaves both at zero.
 */
using Wizard;

using LitJson;

namespace Wizard.Scripts.Network.Data.TaskData.Battle {
    /// <summary>
    /// マッチング問い合わせ受報
    /// </summary>
    public class DoMatchingResponse {
        /// <summary>
        /// バトルステート
        /// </summary>
        public int battleState;

        /// <summary>
        /// マッチングステート
        /// </summary>
        public int matchingState;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DoMatchingResponse() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public DoMatchingResponse(JsonData data) {
            // Both values are kept as raw integers with no range check, and the code comparing
            // them decides their meaning.
            this.battleState = data["battle_state"].ToInt();
            this.matchingState = data["matching_state"].ToInt();
        }
    }
}
