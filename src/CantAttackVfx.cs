/*
 * Starts or stops the looping hold effect on a card that is forced unable to attack; both finish
 * within Play, so the queue continues at once.
 */
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;


public class ForceCantAttackPlay : VfxBase
{
    BattleCardView cardView;

    public ForceCantAttackPlay(BattleCardView cardView)
    {
        this.cardView = cardView;
    }

    public override void Play()
    {
        GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectMgr.EffectType.STT_LOOP_HOLD_3, cardView.CardWrapObject);
        IsEnd = true;
    }
}

public class ForceCantAttackStop : VfxBase
{
    BattleCardView cardView;

    public ForceCantAttackStop(BattleCardView cardView)
    {
        this.cardView = cardView;
    }

    public override void Play()
    {
        GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_HOLD_3, cardView.CardWrapObject);
        IsEnd = true;
    }
}
