/*
 * Stops the looping unattacked buff effect on a card's wrap object and finishes within the same
 * Play call, so a containing player moves straight on.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class NotBeAttackedStopVfx : VfxBase
    {
        private BattleCardView cardView;

        public NotBeAttackedStopVfx(BattleCardView cardView)
        {
            this.cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StopBuff(EffectMgr.EffectType.STT_LOOP_UNATTACKED_1, cardView.CardWrapObject);

            this.IsEnd = true;
        }
    }
}
