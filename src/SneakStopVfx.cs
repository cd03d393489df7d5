/*
 * Stops the looping sneak buff effect on a card's wrap object and finishes at once; it undoes the
 * start vfx.
 */
using UnityEngine;
using Wizard.Battle.View;

public class SneakStopVfx : VfxBase {

    private BattleCardView cardView;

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
