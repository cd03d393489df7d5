/*
 * Stops the STT_LOOP_SNEAK_1 buff loop on the card's wrap object through the effect manager and
 * marks itself ended in the same Play call.
 */
using Cute;
using UnityEngine;
//using Battle.StatusEffects;

namespace Wizard.Battle.View.Vfx
{
    public class SneakStopVfx : VfxBase
    {
        BattleCardView cardView;

        public SneakStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_SNEAK_1, cardView.CardWrapObject);

            IsEnd = true;
        }

    }
}
