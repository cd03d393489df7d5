/*
 * Sends the chosen class ID for a two-pick draft. On a result of 1, it fills the shared
 * TwoPickInfo with the class info, the deck info and a candidate card list from the response.
 */
using LitJson;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class ClassCharaChooseTask : BaseTask
    {
        public class ArenaTwoPickClassCharaChooseTaskParam : BaseParam
        {
            public int class_id;
        }
        
        public ClassCharaChooseTask()
        {
            this.type = ApiType.Type.ArenaTwoPickClassCharaChoose;
        }
        
        public void SetParameter( int class_id )
        {
            var p = new ArenaTwoPickClassCharaChooseTaskParam();
            p.class_id = class_id;
            this.Params = p;
        }
        
        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            JsonData data = ResponseData["data"];

            // タスク情報を作ります
            Wizard.Data.TwoPickInfo.SetClassInfo(data["class_info"]);
            // All three keys are read without any check, so each is expected in every success
            // response.
            Wizard.Data.TwoPickInfo.SetDeckInfo(data["deck_info"]);
            Wizard.Data.TwoPickInfo.SetCandidateCardList(data["candidate_card_list"]);
            return retcode;
        }
    }
}
