/*
 * Sends the chosen card ID for a two-pick draft step. On a result of 1, it stores the returned
 * deck info in the shared TwoPickInfo and, while selection is still open, the next candidate
 * cards.
 */
using LitJson;

namespace Wizard.Scripts.Network.Task.Arena.TwoPick
{
    public class CardChooseTask : BaseTask
    {
        public class ArenaTwoPickCardChooseTaskParam : BaseParam
        {
            public int selected_id;
        }

        public CardChooseTask()
        {
            this.type = ApiType.Type.ArenaTwoPickCardChoose;
        }

        public void SetParameter(int selected_id)
        {
            var p = new ArenaTwoPickCardChooseTaskParam();
            p.selected_id = selected_id;
            this.Params = p;
        }

        protected override int Parse()
        {
            int retcode = base.Parse();

            // 戻り値が異常ならば処理しない
            if (retcode != 1) return retcode;

            JsonData data = ResponseData["data"];

            // Deck info must be stored first because the check below reads isSelectCompleted from
            // it. Once selection is complete, the candidate list is not replaced.
            Wizard.Data.TwoPickInfo.SetDeckInfo(data["deck_info"]);
            if(Wizard.Data.TwoPickInfo.deckInfo.isSelectCompleted == false)
            {
                Wizard.Data.TwoPickInfo.SetCandidateCardList(data["candidate_card_list"]);
            }
            
            return retcode;
        }
    }
}
