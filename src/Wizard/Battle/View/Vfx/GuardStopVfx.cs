/*
 * Stops the looping guard buff that the guard start effect placed on the card's wrap object, and
 * marks itself finished inside Play without waiting a frame.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class GuardStopVfx : VfxBase
    {
        private readonly BattleCardView m_cardView;

        public GuardStopVfx(BattleCardView cardView)
        {
            this.m_cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(
              EffectMgr.EffectType.STT_LOOP_GUARD_1,
              this.m_cardView.CardWrapObject);
            this.IsEnd = true;
        }
    }
}
