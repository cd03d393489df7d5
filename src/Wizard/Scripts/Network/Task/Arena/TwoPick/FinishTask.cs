/*
 * Reports the two-pick finish with both players' evolve counts. On a result of 1, it stores the
 * returned rewards as the entry reward list in TwoPickInfo, the same update RetireTask makes.
 */
using LitJson;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class FinishTask : BaseTask
    {
        public class FinishTaskParam : BaseParam
        {
            public int evolve_count;
            public int enemy_evolve_count;
        };
        
        public FinishTask()
        {
            type = ApiType.Type.ArenaTwoPickFinish;
        }

        public void SetParameter(int evolve_count, int enemy_evolve_count)
        {
            var p = new FinishTaskParam();

            p.evolve_count = evolve_count;
            p.enemy_evolve_count = enemy_evolve_count;

            this.Params = p;
        }
        
        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            JsonData data = ResponseData["data"];
            Wizard.Data.TwoPickInfo.SetEntryRewardList(data["rewards"]);

            return retcode;
        }
    }
}
