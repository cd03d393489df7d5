/*
 * Collects master-point ranking history entries from the "histories" array as MyMasterRanking
 * objects, in order. Both constructors call Initialize, so rankingHistories is never null
 * afterwards.
 */
using System.Collections.Generic;
using LitJson;
using Wizard.Scripts.Network.Data.TableData.MonthlyRanking;

namespace Wizard.Scripts.Network.Data.TaskData.MonthlyRanking {
    /// <summary>
    /// マイマスターポイントランキング履歴取得
    /// </summary>
    public class MyMasterPointHistories : HeaderData {
        /// <summary>
        /// ランキングデータ一覧
        /// </summary>
        public List<MyMasterRanking> rankingHistories;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MyMasterPointHistories() {
            this.Initialize();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="data"></param>
        public MyMasterPointHistories(JsonData data) {
            this.Initialize();

            // An empty object gives an empty history list. Otherwise, the "histories" key is
            // required.
            if (data.Count < 1) {
                return;
            }

            // "histories" is looked up again on every iteration and for every element, and entries
            // are appended in array order.
            for(var i = 0; i < data["histories"].Count; i ++) {
                var historyData = data["histories"][i];
                var history = new MyMasterRanking(historyData);
                this.rankingHistories.Add(history);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            this.rankingHistories = new List<MyMasterRanking>();
        }
    }
}
