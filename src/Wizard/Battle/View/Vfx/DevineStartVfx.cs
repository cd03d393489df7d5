/*
 * Start and stop steps for a looping invincibility buff effect on a card's wrap object; each
 * completes within Play. Both use the same effect type and CardWrapObject, so a stop step must be
 * given the same card view as the start it ends.
 */
using UnityEngine;

using EffectType = EffectMgr.EffectType;

namespace Wizard.Battle.View.Vfx
{
    public class DevineStartVfx : VfxBase
    {
        BattleCardView cardView;

        public DevineStartVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuff(EffectType.STT_LOOP_INVINCIBLE_1, cardView.CardWrapObject);
            IsEnd = true;
        }
    }

    public class DevineStopVfx : VfxBase
    {
        BattleCardView cardView;

        public DevineStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectType.STT_LOOP_INVINCIBLE_1, cardView.CardWrapObject);
            IsEnd = true;
        }
    }
}
