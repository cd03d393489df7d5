/*
 * Shows a graveyard count on the status panel and refreshes hand playability, then ends at once.
 */
namespace Wizard.Battle.View.Vfx
{
    public class CemetaryChangeVfx : VfxBase
    {
        protected readonly BattlePlayerBase m_battlePlayerBase;
        private readonly int m_cemetaryCount;

        public CemetaryChangeVfx(BattlePlayerBase battlePlayerBase)
        {
            m_battlePlayerBase = battlePlayerBase;
            // The count is captured at construction, so the panel shows the graveyard size from
            // when the step was queued, not from when it plays.
            m_cemetaryCount = battlePlayerBase.CemetaryList.Count;
        }

        public override void Play()
        {
            m_battlePlayerBase.StatusPanelControl.SetGrave(m_cemetaryCount);
            m_battlePlayerBase.UpdateHandCardsPlayability(false);
            IsEnd = true;
        }
    }
}
