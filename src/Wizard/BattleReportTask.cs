/*
 * Sends a battle report for one battle id with three report flags. Once the server accepts it with
 * parse result 1, the shared user config is replaced with a newly constructed one.
 */
using UnityEngine;

namespace Wizard
{
    /// <summary>
    /// バトルレポート送信
    /// </summary>
    public class BattleReportTask : BaseTask
    {
        #region Constructor

        /// <summary>
        /// initialize
        /// </summary>
        public BattleReportTask()
        {
            type = ApiType.Type.BattleReport;
        }

        #endregion

        #region Method

        /**********************************************************
        
        パラメータセット
        
        **********************************************************/
        public void SetParameter(int is_object_report,
                                int is_effect_report,
                                int is_etc_report,
                                long battle_id)
        {
          // The flags are sent as the ints given. The battle id travels as a long, so it is never
          // narrowed to int.
          BattleReportTaskParam param = new BattleReportTaskParam();
          param.is_object_report = is_object_report;
          param.is_effect_report = is_effect_report;
          param.is_etc_report = is_etc_report;
          param.battle_id = battle_id;
          Params = param;
        }
        protected override int Parse()
        {
            int ret = base.Parse();

            if (ret != 1)
            {
                return ret;
            }
            // Any code still holding a reference to the previous UserConfig object keeps its old
            // values, while Data.UserConfig points to the new one.
            Data.UserConfig = new UserConfig(); //上書きを行ない、デフォルトの処理に持っていく

            return ret;
        }

        #endregion

        public class BattleReportTaskParam : BaseParam
        {
            public int is_object_report;
            public int is_effect_report;
            public int is_etc_report ;
            public long battle_id;
        }
    }
}
