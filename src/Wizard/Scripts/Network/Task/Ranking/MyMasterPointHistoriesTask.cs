/*
 * Requests the player's own master point history with no parameters and stores it as the shared
 * MyMasterPointHistories.
 */
#define USE_DBGSYS
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;

namespace Wizard.Scripts.Network.Task.Ranking
{
    public class MyMasterPointHistoriesTask : BaseTask
    {
        /**
         * @brief 通信パラメーター情報
         */

        public class MyMasterPointHistoriesTaskParam : BaseParam
        {
            // 今はないけど
        }

        /**
         * @brief initialize
         */

        public MyMasterPointHistoriesTask()
        {
            type = ApiType.Type.MyMasterPointHistories;
        }

        /**
         * @brief POST parameter setting
         */

        public void SetParameter()
        {
            var param = new MyMasterPointHistoriesTaskParam();
            Params = param;
        }

        /**
         * @brief サーバーからのレスポンスをParseし保持する
         * @return 処理終了コード
         */

        protected override int Parse()
        {
            var ret = base.Parse();

            // The stored value is null whenever the base parse result is not 1 or the reply lacks
            // a data node, so callers must check for null before reading it. A previous history is
            // dropped when a call fails.
            var isSuccess = ret == 1;
            var jsonData = ResponseData["data"];
            bool isNotNull = (jsonData != null);

            Wizard.Data.MyMasterPointHistories = (isSuccess && isNotNull)
                ? new Wizard.Scripts.Network.Data.TaskData.MonthlyRanking.MyMasterPointHistories(jsonData)
                : null;

            return ret;
        }
    }
}
