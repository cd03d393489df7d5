/*
 * Fetches the overall rank match win ranking for the current or the previous monthly period, with
 * no parameters. The base class parses the reply's data node into a monthly ranking stored as
 * RankMatchTotalWinInfo. It stores null instead when the parse result is not 1 or the data is
 * missing. The two subclasses only set which request type is sent.
 */
#define USE_DBGSYS
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;

namespace Wizard.Scripts.Network.Task.Ranking
{
    public abstract class RankMatchTotalWinInfoBaseTask : BaseTask
    {
        #region Constructor

        protected RankMatchTotalWinInfoBaseTask()
        {
        }

        #endregion

        #region Method

        /**
         * @brief 通信パラメーター情報
         */
        public class RankMatchTotalWinInfoTaskParam : BaseParam
        {
        }

        /**
         * @brief POST parameter setting
         */
        public void SetParameter()
        {
            var param = new RankMatchTotalWinInfoTaskParam();
            Params = param;
        }

        /**
         * @brief サーバーからのレスポンスをParseし保持する
         * @return 処理終了コード
         */
        protected override int Parse()
        {
            var ret = base.Parse();

            var isSuccess = ret == 1;
            var jsonData = ResponseData["data"];
            bool isNotNull = (jsonData != null);

            // Both subclasses write to this one slot, so it always holds the result of the last
            // call made. A failed call leaves null rather than the older ranking.
            Wizard.Data.RankMatchTotalWinInfo = (isSuccess && isNotNull) ? new Wizard.Scripts.Network.Data.TaskData.MonthlyRanking.MonthlyRanking(jsonData) : null;

            return ret;
        }

        #endregion
    }

    /**
     * @brief ランクマッチ総合勝利数ランキング
     */
    public class RankMatchTotalWinInfoTask : RankMatchTotalWinInfoBaseTask
    {
        public RankMatchTotalWinInfoTask()
        {
            type = ApiType.Type.RankMatchTotalWinInfo;
        }
    }

    /**
     * @brief ランクマッチ総合勝利数ランキング(前回の月別ランキング)
     */
    public class RankMatchTotalWinPreviousInfoTask : RankMatchTotalWinInfoBaseTask
    {
        public RankMatchTotalWinPreviousInfoTask()
        {
            type = ApiType.Type.RankMatchTotalWinPreviousInfo;
        }
    }
}
