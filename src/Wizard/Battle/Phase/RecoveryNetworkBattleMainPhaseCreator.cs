// Phase factory of a recovered network battle that broke off after the mulligan: the hands are kept and the main phase resumes.
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoveryNetworkBattleMainPhaseCreator : RecoveryNetworkBattleMulliganPhaseCreator
	{
		public RecoveryNetworkBattleMainPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager, RecoveryRecoerdManager recordManager) : base(battleMgr, recoveryManager, recordManager)
		{
		}

		public override IPhase CreateMulliganPhase()
		{
			return new MulliganPhase(_battleMgr, true, true);
		}
	}
}
