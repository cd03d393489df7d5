/*
 * Retires from the current two-pick entry, sending an empty parameter object. On a result of 1, it
 * stores the returned rewards as the entry reward list in TwoPickInfo, just as FinishTask does.
 */
using LitJson;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class RetireTask : ArenaRetireTaskBase
    {
        public class RetireTaskParam : BaseParam
        {
        }

        public RetireTask()
        {
            type = ApiType.Type.ArenaTwoPickRetire;
        }
        
        public override void SetParameter()
        {
            var p = new RetireTaskParam();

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
