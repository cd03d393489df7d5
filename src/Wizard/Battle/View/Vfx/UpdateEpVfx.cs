/*
 * Pushes the wait-turn count and the evolve-able count into a player view's status panel in one
 * step, ending inside Play.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class UpdateEpVfx : VfxBase
    {
        private readonly BattlePlayerViewBase m_view;
        private readonly int m_evolveAbleCount;
        private readonly int m_evolveWaitTurnCount;

        public UpdateEpVfx(BattlePlayerViewBase battlePlayerView, int evolveAbleCount, int evolveWaitTurnCount)
        {
            m_view = battlePlayerView;
            m_evolveAbleCount = evolveAbleCount;
            m_evolveWaitTurnCount = evolveWaitTurnCount;
        }

        public override void Play()
        {
            base.Play();
            // SetEp takes the wait-turn count first and the evolve-able count second, the reverse
            // of the constructor's order.
            var statusPanelControl = m_view.StatusParentPanel.GetComponent<IStatusPanelControl>();
            // 覚醒ターン数が更新された
            statusPanelControl.SetEp(m_evolveWaitTurnCount, m_evolveAbleCount);

            this.IsEnd = true;
        }
    }
}
