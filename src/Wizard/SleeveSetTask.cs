/*
 * Assigns a sleeve to a deck. SetParameter puts deck_no and sleeve_id into Params. On code 1,
 * Parse reads deck_no and sleeve_id back from data.user_deck in the response. It then writes that
 * sleeve onto the matching custom deck through GameMgr's data manager, so the local deck takes the
 * response values rather than the values that were sent.
 */
using Cute.Minijson;
using Cute;
using LitJson;
using System;
using UnityEngine;
using Wizard;

namespace Wizard
{
    public class SleeveSetTask : BaseTask
    {
        public SleeveSetTask()
        {
            type = ApiType.Type.SleeveSet;
        }

        public void SetParameter(int deck_no, int sleeve_id)
        {
            SleeveSetTaskParam taskParam = new SleeveSetTaskParam();
            taskParam.deck_no = deck_no;
            taskParam.sleeve_id = sleeve_id;
            Params = taskParam;
        }

        protected override int Parse()
        {
            int code = base.Parse();
            if (code != 1)
            {
                return code;
            }

            // 本来ならAPIの結果を受けてローカル更新でなく、
            // APIの結果返りの情報を正として上書きするだけが推奨だが
            // プロジェクト開始時実装の流れからすると、コード的にもロジック的にもきつそうなので、現在もローカル更新としている。
            // (言い訳)

            JsonData userDeckData = this.ResponseData["data"]["user_deck"];

            int deck_no = userDeckData["deck_no"].ToInt();
            int sleeveId = userDeckData["sleeve_id"].ToInt();

            // The deck is found by the deck number in the response, not by the deck_no that was
            // sent.
            GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(deck_no).SetDeckSleeveID(sleeveId);
            return code;
        }

        public class SleeveSetTaskParam : BaseParam
        {
            public int deck_no;
            public int sleeve_id;
        }
    }
}
