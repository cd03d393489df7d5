/*
 * Network recovery creator. It loads recovery state from OperationRecorder.RecordDirectoryPath
 * plus the recovery file name, then resumes in the main phase if mulligan info was recorded, or
 * else from the mulligan.
 */
using Wizard.Battle.Phase;
using Wizard.Battle.Recovery;

namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の素体（マルチバトルのデータ復元付きのバトル用）
    /// </summary>
    public class RecoveryNetworkBattleMgrContentsCreator : RecoveryBattleMgrContentsCreatorBase
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RecoveryNetworkBattleMgrContentsCreator( string recordingFileName, string recoveryFileName ) : base(recordingFileName)
		{
			string path = OperationRecorder.RecordDirectoryPath + recoveryFileName;
			RecoveryManager = new NetworkBattleRecoveryManager(path);
		}

		/// <summary>
		/// バトル管理クラスのフェーズ生成クラスを作る。
		/// </summary>
		public override IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr)
		{
			if( RecoveryManager.HasMulliganInfo )
			{
				// Both phase creators get the recording manager cast to RecoveryRecoerdManager.
				// With a null or empty recordingFileName it is a NullRecoveryRecordManager and the
				// cast throws.
				return new RecoveryNetworkBattleMainPhaseCreator(battleMgr, RecoveryManager, (RecoveryRecoerdManager)RecoveryRecordManager);
			}
			else
			{
				return new RecoveryNetworkBattleMulliganPhaseCreator(battleMgr, RecoveryManager, (RecoveryRecoerdManager)RecoveryRecordManager);
			}
		}
    }
}
