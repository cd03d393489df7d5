// Phase factory of a recovered network battle that broke off after the mulligan: the opening hands are drawn again and kept,
// the recorded mulligans and operations replay, and the main phase resumes.
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoveryNetworkBattleMainPhaseCreator : RecoveryNetworkBattleMulliganPhaseCreator
	{
		public RecoveryNetworkBattleMainPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager, RecoveryRecoerdManager recordManager) : base(battleMgr, recoveryManager, recordManager)
		{
			// The kept opening hands submitted, the recorded mulligans apply before the battle's start draws; the recorded
			// operations queue after that start (the first turn), each after the effects of the one before.
			battleMgr.OnSubmitMulligan += () => recoveryManager.StartRecovery(battleMgr);
		}

		public override IPhase CreateMulliganPhase()
		{
			return new MulliganPhase(_battleMgr, true, true);
		}
	}
}
