/*
 * Starts the looping guard buff on the card's wrap object, facing the card view's battle camera,
 * and marks itself finished inside Play, so a containing player never waits on it.
 */
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class GuardStartVfx : VfxBase
    {
        private readonly BattleCardView m_cardView;

        public GuardStartVfx(BattleCardView cardView)
        {
            this.m_cardView = cardView;
        }

        public override void Play()
        {
            GameMgr.GetIns().GetEffectMgrIns().StartBuffLookAtCamera(
              EffectMgr.EffectType.STT_LOOP_GUARD_1,
              this.m_cardView.CardWrapObject,
              this.m_cardView.m_BattleCamera.m_Camera);
            this.IsEnd = true;
        }
    }
}
