/*
 * Supplies a battle manager's contents: the random seed, the recovery managers, and factories for
 * resources, effects and phases. Phase creation is the only factory that takes the battle manager
 * itself.
 */
using Wizard.Battle.Phase;
using Wizard.Battle.Recovery;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;

namespace Wizard.BattleMgr
{
    public interface IBattleMgrContentsCreator
    {
        int RandomSeed { get; }

        IRecoveryManager RecoveryManager { get; }

        IRecoveryRecordManager RecoveryRecordManager { get; }

        IBattleResourceMgr CreateResourceMgr();

        VfxMgr CreateVfxMgr();

        IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr);
    }
}
