/*
 * Tells the server that two-pick battle loading has finished, sending an empty parameter object.
 * On a result of 1, SettingFinishLoadData from FinishLoadTaskBase handles the response.
 */
namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class FinishLoadTask : FinishLoadTaskBase
    {
        public class FinishLoadTaskParam : BaseParam
        {
        }

        public FinishLoadTask()
        {
            type = ApiType.Type.ArenaTwoPickFinishLoad;
        }

        public void SetParameter()
        {
            var p = new FinishLoadTaskParam();

            this.Params = p;
        }

        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;
            SettingFinishLoadData();

            return retcode;
        }
    }
}
