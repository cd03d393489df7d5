/*
 * Fetches the rank match win ranking for one class, given by class id, for either the current or
 * the previous period. The abstract base builds the parameter and parses the reply into a monthly
 * ranking stored in RankMatchClassWinInfo, or null on failure or missing data. The two subclasses
 * only pick the request type.
 */
#define USE_DBGSYS
using LitJson;
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;

namespace Wizard.Scripts.Network.Task.Ranking
{
    public abstract class RankMatchClassWinInfoBaseTask : BaseTask
    {
        #region Constructor

        protected RankMatchClassWinInfoBaseTask()
        {
        }

        #endregion

        #region Method
        /**
         * @brief 通信パラメーター情報
         */
        public class RankMatchClassWinInfoTaskParam : BaseParam
        {
            public int class_id;
        }

        /**
         * @brief POST parameter setting
         */
        public void SetParameter(int classId)
        {
            var param = new RankMatchClassWinInfoTaskParam();
            param.class_id = classId;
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

            // Current and previous results share one slot, so a later call of either kind replaces
            // the earlier result, and a failed call clears it.
            Wizard.Data.RankMatchClassWinInfo = (isSuccess && isNotNull) ? new Wizard.Scripts.Network.Data.TaskData.MonthlyRanking.MonthlyRanking(jsonData) : null;

            return ret;
        }

#endregion
    }

    public class RankMatchClassWinInfoTask : RankMatchClassWinInfoBaseTask
    {
        public RankMatchClassWinInfoTask()
        {
            type = ApiType.Type.RankMatchClassWinInfo;
        }
    }

    public class RankMatchClassWinPreviousInfoTask : RankMatchClassWinInfoBaseTask
    {
        public RankMatchClassWinPreviousInfoTask()
        {
            type = ApiType.Type.RankMatchClassWinPreviousInfo;
        }
    }
}
