/*
 * Applies foil to copies of one card. SetParameter sends the card ID and the count, and Parse
 * reads the remaining foil stone count after a base result of 1.
 */
using UnityEngine;
using System;
using Cute;
using LitJson;
using TweenTool;

namespace Wizard
{
    /// <summary>
    /// カード箔押しタスク.
    /// </summary>
    public class CardFoilTask : BaseTask
    {
        /// <summary>
        /// 引数用クラス.
        /// </summary>
        public class CardFoilTaskParam : BaseParam
        {
            public int card_id;
            public int number;
        }

        public CardFoilTask()
        {
            type = ApiType.Type.CardFoil;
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
            CardFoilTaskParam p = new CardFoilTaskParam();
            p.card_id = card_id;
            p.number = number;
            Params = p;
        }

        /// <summary>
        /// パース処理.
        /// </summary>
        protected override int Parse()
        {
            int ret = base.Parse();
            if (ret != 1)
            {
                return ret;
            }

            // The foil stone count is only written to the Unity log; no shared data is updated.
            int nowFoilStone = ResponseData["data"]["foil_stone"].ToInt();

            Debug.Log("Foil stone");
            Debug.Log(nowFoilStone);
            
            return ret;
        }

    }
}
