/*
 * Phase used while the battle loads. Setup and Update return empty effects and never name a next
 * phase. Teardown returns the effect that ends loading for the battle manager.
 */
using Wizard.Battle.Controller.Udp;
using Wizard.Battle.Layer;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Phase
{
    public class LoadingPhase : IPhase
    {
        private readonly BattleMgrBase _battleMgr;
        public LoadingPhase(BattleMgrBase battleMgr)
        {
            _battleMgr = battleMgr;
        }

        public virtual VfxBase Setup()
        {
            return NullVfx.GetInstance();
        }

        public virtual VfxWith<IPhase> Update(float dt)
        {
            return new VfxWith<IPhase>(NullVfx.GetInstance(), null);
        }

        public virtual VfxBase Teardown()
        {
            // Subclasses override this to play more effects before loading ends.
            return new BattleLoadingEndVfx(_battleMgr);
        }

        public virtual void Pause()
        {
        }
    }
}
