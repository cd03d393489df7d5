/*
 * Starts the looping sneak buff effect on a card's wrap object and finishes at once, without
 * waiting for the effect.
 */
using UnityEngine;
using Wizard.Battle.View;

public class SneakStartVfx : VfxBase {

    private BattleCardView cardView;

    public SneakStartVfx( BattleCardView cardView)
    {
        this.cardView = cardView;

    }

    public override void Play()
    {
        GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_SNEAK_1, cardView.CardWrapObject);
        IsEnd = true;
    }

}
