/*
 * Starts the looping STT_LOOP_UNSELECTED_1 buff on the card's wrap object through the effect
 * manager, then marks itself ended within Play rather than waiting for the loop.
 */
using Cute;
using UnityEngine;
//using Battle.StatusEffects;

namespace Wizard.Battle.View.Vfx
{
    public class UntouchableStartVfx : VfxBase
    {
        BattleCardView cardView;

        public UntouchableStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }
        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_UNSELECTED_1, cardView.CardWrapObject);

            IsEnd = true;
        }
    }
}
