/*
 * Lazily created singleton that hands each registered Vfx to the immediate list of the current
 * battle manager's VfxMgr; the manager is looked up on every call.
 */
using Wizard.Battle;

namespace Wizard.Battle.View.Vfx
{
    public class ImmediateVfxMgr
    {
        // static

        private static ImmediateVfxMgr _instance;

        private ImmediateVfxMgr() { }

        public static ImmediateVfxMgr GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ImmediateVfxMgr();
            }
            return _instance;
        }

        public void Register(VfxBase vfx)
        {
            var vfxMgr = BattleMgrBase.GetIns().VfxMgr;
            vfxMgr.RegisterImmediateVfx(vfx);
        }
    }
}
