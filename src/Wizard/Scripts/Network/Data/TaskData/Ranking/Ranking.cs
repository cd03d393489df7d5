/*
 * Holds a ranking as an ordered list of RankingUser entries read from the "ranking" array. Both
 * constructors call Initialize, so the list exists even for empty input, and derived rankings
 * build on this constructor.
 */
using System.Collections.Generic;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.Scripts.Network.Data.TaskData.Ranking {
    public class Ranking : HeaderData {
        public List<RankingUser> rankingUserList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Ranking() {
            this.Initialize();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public Ranking(JsonData data) {
            this.Initialize();

            // An empty JSON object gives an empty list. Otherwise, the "ranking" key must be
            // present.
            if (data.Count < 1) {
                return;
            }

            // Entries are appended in array order, so list index i matches ranking element i.
            for(var i = 0; i < data["ranking"].Count; i ++) {
                var rankingData = data["ranking"][i];
                var ranking = new RankingUser(rankingData);
                this.rankingUserList.Add(ranking);
            }
        }

        /// <summary>
        /// ランキング情報取得初期化
        /// </summary>
        public void Initialize()
        {
            this.rankingUserList = new List<RankingUser>();
        }
    }
}
