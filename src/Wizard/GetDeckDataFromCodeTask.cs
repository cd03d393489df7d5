/*
 * Turns a deck code into a clan id and a card id list by calling the deck builder server. The Url
 * override sends this request to a different base address, and SetParameter supplies the code.
 * Parse then stores a new GetDeckDataFromCode in Data.DeckDataFromDeckCode.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
    /// デッキコードからデッキ情報取得タスク
    public class GetDeckDataFromCodeTask : BaseTask
    {
        public GetDeckDataFromCodeTask()
        {
            type = ApiType.Type.GetDeckInfoFromDeckCode;
        }

        /// <summary>
        /// Joins the deck builder server base with the path registered for this API type, instead
        /// of the base the default Url uses.
        /// </summary>
        public override string Url
        {
            get
            {
                string url = string.Format("{0}{1}", Cute.CustomPreference.GetDeckBuilderServerURL(), ApiType.ApiList[type]);
                return url;
            }
        }

        public void SetParameter(string deck_code)
        {
            GetDeckDataFromCodeTaskParam param = new GetDeckDataFromCodeTaskParam();
            param.deck_code = deck_code;
            Params = param;
        }

        /// <summary>
        /// 正常応答による返却されたデータをパースする.
        /// </summary>
        protected override int Parse()
        {
            int errorCode = base.Parse();
            if (errorCode != ErrorCode.OK)
                return errorCode;

            // データを生成して保存しとく
            Data.DeckDataFromDeckCode = new DeckBuilder.GetDeckDataFromCode();

            JsonData result = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_DECK];
            // The clan value is turned into text and then parsed, so both a JSON number and a
            // numeric string work. Any other text throws FormatException.
            int clanId = int.Parse(result[ResponseNode.RESPONSE_DATA_DECK_CLAN].ToString());
            Data.DeckDataFromDeckCode.clan_id = clanId;

            // カードID
            JsonData cardIdList = result["cardID"];
            // card_ids gets exactly one slot per array entry, in order, with duplicates kept. For
            // example, [10, 10, 20] gives {10, 10, 20}, and an empty array gives a zero-length
            // array.
            int card_count = cardIdList.Count;
            Data.DeckDataFromDeckCode.card_ids = new int[card_count];
            for (int cnt = 0; cnt < card_count; cnt++)
            {
                Data.DeckDataFromDeckCode.card_ids[cnt] = cardIdList[cnt].ToInt();
            }

            return errorCode;
        }

        /// <summary>
        /// サーバーに送信するパラメータ.
        /// </summary>
        public class GetDeckDataFromCodeTaskParam : BaseParam
        {
            public string deck_code;
        }
    }
}
