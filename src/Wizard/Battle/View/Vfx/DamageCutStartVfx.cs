/*
 * Start and stop steps for a looping damage-reduction buff effect on a card's wrap object; each
 * completes immediately inside Play. Both use the same effect type and CardWrapObject, so the stop
 * step must be given the same card view as the matching start.
 */
using UnityEngine;

using EffectType = EffectMgr.EffectType;

namespace Wizard.Battle.View.Vfx
{
    public class DamageCutStartVfx : VfxBase
    {
        BattleCardView cardView;

        public DamageCutStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectType.STT_LOOP_REDUCTION_1, cardView.CardWrapObject);
            IsEnd = true;
        }
    }

    public class DamageCutStopVfx : VfxBase
    {
        BattleCardView cardView;

        public DamageCutStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectType.STT_LOOP_REDUCTION_1, cardView.CardWrapObject);
            IsEnd = true;
        }
    }
}
