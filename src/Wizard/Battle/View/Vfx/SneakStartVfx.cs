/*
 * Plays the looping STT_LOOP_SNEAK_1 buff on the card's wrap object through the effect manager,
 * then marks itself ended within Play instead of waiting for the loop.
 */
using Cute;
using UnityEngine;
//using Battle.StatusEffects;

namespace Wizard.Battle.View.Vfx
{
    public class SneakStartVfx : VfxBase
    {
        BattleCardView cardView;

        public SneakStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_SNEAK_1, cardView.CardWrapObject);

            IsEnd = true;
        }

    }
}
