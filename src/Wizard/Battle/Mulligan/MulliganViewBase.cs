/*
 * View-side access to the mulligan info UI. It exposes the UI control and wraps UI updates as vfx
 * for the battle's vfx sequence.
 */
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
    public class MulliganViewBase
    {
        protected MulliganInfoControl         m_MlgUI;

        public MulliganViewBase()
        {

        }

        public MulliganInfoControl MulliganInfo
        {
            get
            {
                return m_MlgUI;
            }
        }
        
        public VfxBase UpdateOpponentMulliganStatusLabel(int Count)
        {
            // Wraps the ready-count update in an InstantVfx instead of calling it here.
            return new InstantVfx(() =>
            {
                m_MlgUI.SetEnemyReady(Count);
            });
        }

        public VfxBase MoveMulliganUIOutWhenSubmitMulligan()
        {
            // Runs right away, and an empty vfx is returned.
            m_MlgUI.OnMulliganSubmit();
            return NullVfx.GetInstance();
        }
    }
}
