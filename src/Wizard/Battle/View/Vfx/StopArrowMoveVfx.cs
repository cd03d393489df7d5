/*
 * Hides the battle manager's arrow control in one instant step.
 */
namespace Wizard.Battle.View.Vfx
{
    public class StopArrowMoveVfx : VfxBase
    {
        private readonly BattleMgrBase _battleMgr;

        public StopArrowMoveVfx(BattleMgrBase battleMgr)
        {
            _battleMgr = battleMgr;
        }

        public override void Play()
        {
            var arrow = _battleMgr.m_ArrowControl;
            arrow.HideArrow();
            IsEnd = true;
        }
    }
}
