/*
 * Crafts copies of one card. SetParameter sends the card ID and the count, and Parse reads
 * red_ether from the reply after a base result of 1.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// カード錬成タスク.
    /// </summary>
    public class CardCreateTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class CardCreateTaskParam : BaseParam
        {
            public int card_id;
            public int number;
        }

        public CardCreateTask()
        {
            type = ApiType.Type.CardCreate;
        }

        /// <summary>
        /// 引数設定.
        /// </summary>
        /// <param name="card_id">カードID.</param>
        /// <param name="number">カード数.</param>
        public void SetParameter(int card_id, int number)
        {
            // card_id and number are passed on without any range check here, and each call
            // replaces the earlier Params.
            CardCreateTaskParam p = new CardCreateTaskParam();
            p.card_id = card_id;
            p.number = number;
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
