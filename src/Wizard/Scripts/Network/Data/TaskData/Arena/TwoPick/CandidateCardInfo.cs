/*
 * Turns a JSON array into CandidateCard objects, one per element and in the same order. The
 * parameterless constructor leaves candidateCards null.
 */
using System.Collections.Generic;

using LitJson;

using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;

namespace Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick {
    /// <summary>
    /// 2Pick候補カード情報取得レスポンス
    /// </summary>
    public class CandidateCardInfo {
        /// <summary>
        /// 候補カード情報
        /// </summary>
        public List<CandidateCard> candidateCards;

        public CandidateCardInfo()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public CandidateCardInfo(JsonData data) {
            this.candidateCards = new List<CandidateCard>();
            // data is indexed as an array. An empty array yields an empty list, not null.
            for (int i = 0; i < data.Count; i++) {
                JsonData currentData = data[i];
                var candidateCard = new CandidateCard(currentData);
                this.candidateCards.Add(candidateCard);
            }
        }
    }
}
