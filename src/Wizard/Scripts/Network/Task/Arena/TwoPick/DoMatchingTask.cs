/*
 * Requests two-pick matchmaking with a deck number and an init flag; on a result of 1,
 * SettingDoMatchingData from DoMatchingBase handles the response.
 */
namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class DoMatchingTask : DoMatchingBase
    {
        public class DoMatchingTaskParam : BaseParam
        {
            public int deck_no;
            public int need_init;
        }
        
        public DoMatchingTask()
        {
            this.type = ApiType.Type.ArenaTwoPickDoMatching;
        }

        /// <summary>
        /// need_init is sent as the int it was given; nothing here limits it to 0 or 1.
        /// </summary>
        public void SetParameter(int deck_no, int need_init)
        {
            var p = new DoMatchingTaskParam();
            p.deck_no = deck_no;
            p.need_init = need_init;
            
            this.Params = p;
        }
        
        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;
            SettingDoMatchingData();
            
            return retcode;
        }
    }
}
