/*
 * Single-battle recovery creator. It reads the recovery file and picks the main-phase or
 * mulligan-phase creator by HasMulliganInfo. Unlike the network version, it passes no recording
 * manager to them.
 */
using Wizard.Battle.Phase;
using Wizard.Battle.Recovery;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;

namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の素体（単発バトルのデータ復元付きのバトル用）
    /// </summary>
    public class RecoverySingleBattleMgrContentsCreator : RecoveryBattleMgrContentsCreatorBase
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RecoverySingleBattleMgrContentsCreator( string recordingFileName, string recoveryFileName ) : base(recordingFileName)
		{
			string path = OperationRecorder.RecordDirectoryPath + recoveryFileName;
			RecoveryManager = new SingleBattleRecoveryManager(path);
		}

		/// <summary>
		/// バトル管理クラスのフェーズ生成クラスを作る。
		/// </summary>
		public override IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr)
		{
			if( RecoveryManager.HasMulliganInfo )
			{
				return new RecoverySingleBattleMainPhaseCreator(battleMgr, RecoveryManager);
			}
			else
			{
				return new RecoverySingleBattleMulliganPhaseCreator(battleMgr, RecoveryManager);
			}
		}
    }
}
