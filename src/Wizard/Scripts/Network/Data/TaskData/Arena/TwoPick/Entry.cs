/*
 * Copies the "candidate_class_ids" JSON array into an int array with the same length and order.
 * The parameterless constructor leaves candidateClassIds null.
 */
using LitJson;

using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick {
    /// <summary>	
    /// 2Pickエントリーの情報のデータ詳細
    /// </summary>
    public class Entry : HeaderData {
        /// <summary>
        /// ユーザーの2Pickの候補クラス
        /// </summary>
        public int[] candidateClassIds;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Entry() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public Entry(JsonData data) {
            var candidateClassIds = data["candidate_class_ids"];
            // The array is sized to the JSON count, so an empty JSON array gives a zero-length
            // array.
            this.candidateClassIds = new int[candidateClassIds.Count];
            for (int i = 0; i < candidateClassIds.Count; i++) {
                int classId = candidateClassIds[i].ToInt();
                this.candidateClassIds[i] = classId;
            }
        }
    }
}
