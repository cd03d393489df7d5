/*
 * Applies a precomputed cost to a card view as an instant step: the base Play runs first, then the
 * view is updated and the step ends.
 */
namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// Costを変更するクラス
    /// </summary>
    public class CostChangeVfx : VfxBase
    {
        private readonly BattleCardView m_view;
        private readonly int m_cost;

        public CostChangeVfx(BattleCardView view, int cost)
        {
            m_view = view;
            m_cost = cost;
        }

        public override void Play()
        {
            base.Play();
            m_view.UpdateCost(m_cost);
            IsEnd = true;
        }
    }
}
