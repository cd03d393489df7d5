/*
 * Fetches the 2Pick win ranking for this month or last month with no parameters. The abstract base
 * parses the reply into a monthly ranking and stores it as TwoPickWinInfo, or null when the parse
 * result is not 1 or the data node is missing. The subclasses differ only in the request type they
 * send.
 */
#define USE_DBGSYS
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;

namespace Wizard.Scripts.Network.Task.Ranking
{
    /// <summary>
    /// 2Pick勝利数ランキング取得・基底クラス
    /// 当月・先月で違うだけ
    /// </summary>
    public abstract class TwoPickWinInfoTaskBase : BaseTask
    {
        #region Constructor

        protected TwoPickWinInfoTaskBase()
        {
        }

        #endregion


        #region Method
        /**
         * @brief 通信パラメーター情報
         */
        public class TwoPickWinInfoTaskParam : BaseParam
        {
            // 今はないけど
        }

        /**
         * @brief POST parameter setting
         */
        public void SetParameter()
        {
            var param = new TwoPickWinInfoTaskParam();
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

            // This month and last month share the TwoPickWinInfo slot. Code that needs both must
            // read the slot after each call, before starting the next one.
            Wizard.Data.TwoPickWinInfo = (isSuccess && isNotNull) ? new Wizard.Scripts.Network.Data.TaskData.MonthlyRanking.MonthlyRanking(jsonData) : null;

            return ret;
        }

        #endregion
    }

    /**
     * @brief 2Pick勝利数ランキング(今月・当月)
     */
    public class TwoPickWinInfoTask : TwoPickWinInfoTaskBase
    {
        public TwoPickWinInfoTask()
        {
            type = ApiType.Type.TwoPickWinInfo;
        }
    }

    /**
     * @brief 2Pick勝利数ランキング(先月・previous)
     */
    public class TwoPickWinPreviousInfoTask : TwoPickWinInfoTaskBase
    {
        public TwoPickWinPreviousInfoTask()
        {
            type = ApiType.Type.TwoPickWinPreviousInfo;
        }
    }
}
