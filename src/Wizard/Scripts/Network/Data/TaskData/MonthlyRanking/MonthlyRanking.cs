/*
 * Adds a ranking period to Ranking. The base constructor first fills the ranking user list. This
 * class then sets an empty period and replaces it with one parsed from "period" when data is not
 * empty.
 */
using System;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.Scripts.Network.Data.TaskData.MonthlyRanking {
    /// <summary>
    /// マスターポイントランキング情報取得
    /// </summary>
    public class MonthlyRanking : Ranking.Ranking {
        /// <summary>
        /// ランキング集計期間
        /// </summary>
        public RankingPeriod period;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MonthlyRanking() {
            this.Initialize();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public MonthlyRanking(JsonData data) : base(data) {
            // This class's Initialize only resets period, so the ranking list the base constructor
            // just filled is kept.
            this.Initialize();

            // An empty object keeps the empty period. Otherwise, "period" must be present.
            if (data.Count < 1) {
                return;
            }

            this.period = new RankingPeriod(data["period"]);
        }

        /// <summary>
        /// マスターポイントランキング情報取得初期化
        /// </summary>
        public void Initialize()
        {
            this.period = new RankingPeriod();
        }
    }
}
