/*
 * Reports the end of a two-pick battle with the class, the result type and the total turns. On a
 * result of 1, Parse creates a fresh TwoPickFinish and has BattleFinishResponsProcessing fill its
 * data from the whole response. Because the object is new, data from an earlier finish is not
 * mixed with the new data.
 */
namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    /// <summary>
    /// 二人抜きのバトル終了報告タスク
    /// </summary>
    public class FinishBattleTask : FinishTaskBase
    {
        public class FinishBattleTaskParam : BaseParam
        {
            public int class_id;
            public int result_type;
            public int total_turn;
        };
        
        /// <summary>
        /// Copied in SetParameter so that Parse can look up the class parameters; it stays 0 if
        /// SetParameter was not called.
        /// </summary>
        private int classId;
        
        public FinishBattleTask()
        {
            type = ApiType.Type.ArenaTwoPickFinishBattle;
        }

        public void SetParameter(int class_id, int resultType, int total_turn)
        {
            this.classId = class_id;
            var p = new FinishBattleTaskParam();

            p.class_id = class_id;
            p.result_type = resultType;
            p.total_turn = total_turn;

            this.Params = p;
        }

        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            // タスク情報を作ります
            Wizard.Data.TwoPickFinish = new Data.TaskData.Arena.TwoPick.Finish();
            new BattleFinishResponsProcessing().Processing(ResponseData, Wizard.Data.TwoPickFinish.data);

            ClassCharaPrm prm = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[this.classId];
            
            return retcode;
        }
    }
}
