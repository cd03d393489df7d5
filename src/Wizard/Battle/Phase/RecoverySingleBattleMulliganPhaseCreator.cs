// Phase factory of a recovered battle against the computer that broke off before the mulligan ended: the battle is set up again from the record and the mulligan is played normally.
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoverySingleBattleMulliganPhaseCreator : SingleBattlePhaseCreator
	{
		protected readonly IRecoveryManager _recoveryManager;

		public RecoverySingleBattleMulliganPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager) : base(battleMgr)
		{
			_recoveryManager = recoveryManager;
		}
	}
}
