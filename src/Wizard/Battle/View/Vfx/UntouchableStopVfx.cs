/*
 * Stops the STT_LOOP_UNSELECTED_1 buff loop on the card's wrap object through the effect manager
 * and marks itself ended in the same Play call.
 */
using Cute;
using UnityEngine;
//using Battle.StatusEffects;

namespace Wizard.Battle.View.Vfx
{
    public class UntouchableStopVfx : VfxBase
    {
        BattleCardView cardView;

        public UntouchableStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_UNSELECTED_1, cardView.CardWrapObject);

            IsEnd = true;
        }

    }
}
