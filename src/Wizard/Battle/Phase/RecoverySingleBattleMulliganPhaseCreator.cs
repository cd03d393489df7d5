// Phase factory of a recovered battle against the computer: the battle is set up again from the record and the mulligan is
// played normally (the AI's swap again as it was, from the same deal); once it is submitted the recorded operations replay
// after the battle's start, each after the effects of the one before (an AI turn a replayed turn start began waits for them,
// and plays on if its turn is the one left).
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoverySingleBattleMulliganPhaseCreator : SingleBattlePhaseCreator
	{
		protected readonly IRecoveryManager _recoveryManager;

		public RecoverySingleBattleMulliganPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager) : base(battleMgr)
		{
			_recoveryManager = recoveryManager;
			battleMgr.OnSubmitMulligan += () => recoveryManager.StartRecovery(battleMgr);
		}
	}
}
