/*
 * Loads the two-pick arena top data; on a result of 1, it replaces the shared TwoPickInfo with one
 * built from the data node.
 */
using Wizard.Scripts.Network.Data.TaskData.Arena;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class TopTask : ArenaTopTaskBase
    {
        public class ArenaTwoPickTopTaskParam : BaseParam
        {
            public int mode;    //	対戦モード
        }
        
        public TopTask()
        {
            type = ApiType.Type.ArenaTwoPickTop;
        }

        public override void SetParameter( )
        {
            ArenaTwoPickTopTaskParam p = new ArenaTwoPickTopTaskParam();
            this.Params = p;
        }

        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            // TopTask and EntryTask are the tasks shown that create TwoPickInfo; the choose,
            // finish, retire and reward tasks only write into an existing one.
            Wizard.Data.TwoPickInfo = new TwoPickInfo( ResponseData["data"] );
            
            return retcode;
        }
    }
}
