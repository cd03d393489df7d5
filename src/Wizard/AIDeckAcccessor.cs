/*
 * Looks up AI card data for a deck, preferring a deck-specific table and falling back to a shared
 * one. curDic may be null, but commonDic answers every miss and must be set.
 */
using UnityEngine;

namespace Wizard {
    public class AIDeckAcccessor {

        private AIDeckData commonDic;
        private AIDeckData curDic;

        public AIDeckAcccessor(AIDeckData _curDic, AIDeckData _commonDic)
        {
            curDic = _curDic;
            commonDic = _commonDic;
        }

        // curと比較して足りない分をcommonから補う
        public AICardData SearchCardData(int card_id)
        {
            AICardData tmpRes = null;
            if (curDic != null)
            {
                tmpRes = curDic.SearchCardData(card_id);
            }
            if (tmpRes == null)
            {
                tmpRes = commonDic.SearchCardData(card_id);
            }
            return tmpRes;
        }
        public AICardData SearchCardDataFromCommon(int card_id)
        {
            return commonDic.SearchCardData(card_id);
        }
    }
}
