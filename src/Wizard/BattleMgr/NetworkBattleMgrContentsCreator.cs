/*
 * Supplies the parts for a networked battle manager: no data recovery, optional operation
 * recording, the seed from the real-time network battle, plain resource and VFX managers, and a
 * phase creator chosen by the manager's runtime type.
 */
using Wizard;
using Wizard.Battle.Resource;
using Wizard.Battle.Recovery;
using Wizard.Battle.Phase;
using Wizard.Battle.View.Vfx;

namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の素体（マルチバトル用）
    /// </summary>
    public class NetworkBattleMgrContentsCreator : IBattleMgrContentsCreator
    {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NetworkBattleMgrContentsCreator( string recordingFileName )
		{
			RecoveryManager = new NullRecoveryManager();
			RecoveryRecordManager = BattleMgrContentsCreatorSupport.CreateRecoveryRecordManager(recordingFileName);
		}
		
		/// <summary>
		/// 乱数の種を取得する
		/// </summary>
		public int RandomSeed
		{
			// The seed is read from the network battle on each access; it is not stored when the
			// creator is built.
			get { return ToolboxGame.RealTimeNetworkBattle.GetRandomSeed(); }
		}
		
		/// <summary>
		/// バトル管理クラスのデータ復元管理クラスを作る。
		/// </summary>
		public IRecoveryManager RecoveryManager { get; private set; }

		/// <summary>
		/// バトル管理クラスの操作記録管理クラスを作る。
		/// </summary>
		public IRecoveryRecordManager RecoveryRecordManager { get; private set; }

		/// <summary>
		/// バトル管理クラスの各種リソース管理クラスの生成処理
		/// </summary>
		public IBattleResourceMgr CreateResourceMgr()
		{
			return new BattleResourceMgr();
		}

		/// <summary>
		/// バトル管理クラスのVFX管理クラスの生成処理
		/// </summary>
		public VfxMgr CreateVfxMgr()
		{
			return new VfxMgr();
		}

		/// <summary>
		/// バトル管理クラスのフェーズ生成クラスを作る。
		/// </summary>
		public IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr)
		{
			// A watch-mode manager gets the watch phase creator. Any other manager is cast to
			// NetworkBattleMgr, and that cast throws InvalidCastException for other types.
			if (battleMgr is NetworkWatchBattleMgr)
			{
				return new NetworkWatchBattlePhaseCreator((NetworkWatchBattleMgr)battleMgr);
			}
			return new NetworkBattlePhaseCreator((NetworkBattleMgr)battleMgr);
		}
    }
}
