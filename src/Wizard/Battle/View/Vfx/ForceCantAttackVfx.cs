/*
 * Start and stop steps for a looping hold buff effect on a card's wrap object, each finishing
 * within Play. Both use the same effect type and CardWrapObject, so a stop step must be given the
 * same card view as the start it ends.
 */
using UnityEngine;

using EffectType = EffectMgr.EffectType;

namespace Wizard.Battle.View.Vfx
{
    public class ForceCantAttackPlay : VfxBase
    {
        BattleCardView cardView;

        public ForceCantAttackPlay(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectType.STT_LOOP_HOLD_3, cardView.CardWrapObject);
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
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectType.STT_LOOP_HOLD_3, cardView.CardWrapObject);
            IsEnd = true;
        }
    }
}
