/*
 * Dismantles several cards in one request. SetParameter turns a card-ID-to-count dictionary into a
 * JSON string, and Parse reads red_ether from the reply after a base result of 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// カード分解タスク.
    /// </summary>
    public class CardDestructTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class CardDestructTaskParam : BaseParam
        {
            public string card_id_number_array;
        }

        public CardDestructTask ()
        {
            type = ApiType.Type.CardDestruct;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="card_id_number_dict">カードIDとカード数の辞書.Key: カードID, Value: カード数</param>
        public void SetParameter(IDictionary<string, string> card_id_number_dict)
        {
            CardDestructTaskParam p = new CardDestructTaskParam();
            // LitJson writes the dictionary as a JSON object string. For example, a dictionary
            // holding key "101" with value "3" becomes {"101":"3"}, and an empty dictionary gives
            // {}.
            p.card_id_number_array = JsonMapper.ToJson(card_id_number_dict);
            Params = p;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            // Results other than 1 return before the reply body is read.
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }
            int nowRedEther = ResponseData["data"]["red_ether"].ToInt();
            return ret;
        }
    }
}
