// Phase factory of a recovered network battle that broke off before the mulligan ended: the battle rejoins its match, the
// recovery (nothing recorded yet to replay) ends with the opening, then network play goes on; recording goes on into the same
// file and the mulligan is exchanged again.
using Wizard.Battle.Recovery;

namespace Wizard.Battle.Phase
{
	public class RecoveryNetworkBattleMulliganPhaseCreator : NetworkBattlePhaseCreator
	{
		protected readonly IRecoveryManager _recoveryManager;
		protected readonly RecoveryRecoerdManager _recordManager;

		public RecoveryNetworkBattleMulliganPhaseCreator(BattleMgrBase battleMgr, IRecoveryManager recoveryManager, RecoveryRecoerdManager recordManager) : base((NetworkBattleMgr)battleMgr)
		{
			_recoveryManager = recoveryManager;
			_recordManager = recordManager;
			var networkBattleMgr = (NetworkBattleMgr)battleMgr;
			BattleCoroutine.GetInstance().StartCoroutine(((NetworkBattleRecoveryManager)recoveryManager).Rejoin(networkBattleMgr));
			if (!recoveryManager.HasMulliganInfo)
			{
				battleMgr.OnStartOpening += isPlayerFirst => battleMgr.VfxMgr.RegisterSequentialVfx(recoveryManager.StartRecovery(battleMgr));
			}
			recoveryManager.OnEndDataRecovery += networkBattleMgr.TeardownRecovery;
		}

		// Once the recovery replay ends, the record follows the resumed battle again.
		public override IPhase CreateMainPhase()
		{
			_recoveryManager.OnEndDataRecovery += () => _recordManager.SetupNetworkInfoRecord();
			return base.CreateMainPhase();
		}
	}
}
