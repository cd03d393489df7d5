/*
 * Tutorial variant that includes the mulligan step and uses WithMulliganTutorialPhaseCreator. The
 * file name defaults to null, and the helper turns that into a NullRecoveryRecordManager, so
 * nothing is recorded.
 */
using Wizard;
using Wizard.Battle.Phase;
using Wizard.Battle.Recovery;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;
using Wizard.BattleMgr;

namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の素体（マリガン付きバトルチュートリアル用）
    /// </summary>
    public class WithMulliganTutorialBattleMgrContentsCreator : StandardBattleMgrContentsCreator
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public WithMulliganTutorialBattleMgrContentsCreator( string recordingFileName = null ) : base(recordingFileName)
		{
		}
		
		/// <summary>
		/// バトル管理クラスのフェーズ生成クラスを作る。
		/// </summary>
		public override IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr)
		{
            return new WithMulliganTutorialPhaseCreator(battleMgr);
		}
    }
}
