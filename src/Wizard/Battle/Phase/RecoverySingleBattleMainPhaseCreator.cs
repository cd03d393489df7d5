// Phase factory of a recovered battle against the computer that broke off after the mulligan: the hands are kept and the recorded operations replay in the main phase.
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoverySingleBattleMainPhaseCreator : RecoverySingleBattleMulliganPhaseCreator
	{
		public RecoverySingleBattleMainPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager) : base(battleMgr, recoveryManager)
		{
		}

		public override IPhase CreateMulliganPhase()
		{
			return new MulliganPhase(_battleMgr, true, true);
		}
	}
}
