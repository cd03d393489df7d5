/*
 * Shared base for creators that resume a battle from saved data. Subclasses must assign
 * RecoveryManager in their constructors, because RandomSeed, CreateResourceMgr and CreateVfxMgr
 * all read it. The resource and VFX managers made here are subscribed to recovery events, so they
 * react when recovery starts and ends.
 */
using Wizard;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Recovery;
using Wizard.Battle.Phase;

namespace Wizard.BattleMgr
{
    /// <summary>
    /// バトル管理クラスの内容物を作る人の素体（データ復元付きのバトル用）
    /// </summary>
    public abstract class RecoveryBattleMgrContentsCreatorBase : IBattleMgrContentsCreator
    {
		/// <summary>
		/// バトル管理クラスのフェーズ生成クラスを作る。
		/// </summary>
		public abstract IPhaseCreator CreatePhaseCreator(BattleMgrBase battleMgr);


		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected RecoveryBattleMgrContentsCreatorBase( string recordingFileName )
		{
			// The base constructor runs before the subclass body, so RecoveryManager is still
			// unset here. Only the recording manager is created.
			RecoveryRecordManager = BattleMgrContentsCreatorSupport.CreateRecoveryRecordManager(recordingFileName);
		}

		/// <summary>
		/// 乱数の種を取得する
		/// </summary>
		public int RandomSeed
		{
			get { return RecoveryManager.RandomSeed; }
		}
		
		/// <summary>
		/// バトル管理クラスのデータ復元管理クラスを作る。
		/// </summary>
		public IRecoveryManager RecoveryManager { get; protected set; }

		/// <summary>
		/// バトル管理クラスの操作記録管理クラスを作る。
		/// </summary>
		public IRecoveryRecordManager RecoveryRecordManager { get; private set; }

		/// <summary>
		/// バトル管理クラスの各種リソース管理クラスの生成処理
		/// </summary>
		public IBattleResourceMgr CreateResourceMgr()
		{
			RecoveryBattleResourceMgr resourceMgr = new RecoveryBattleResourceMgr();
			// Resource loading is enabled only when the recovery manager raises OnEndDataRecovery.
			RecoveryManager.OnEndDataRecovery += resourceMgr.EnableLoadResouce;
			return resourceMgr;
		}

		/// <summary>
		/// バトル管理クラスのVFX管理クラスの生成処理
		/// </summary>
		public VfxMgr CreateVfxMgr()
		{
			RecoveryVfxMgr vfxMgr = new RecoveryVfxMgr();
			// The VFX manager is told when recovery starts and when data recovery ends, so it can
			// act differently during the replay.
			RecoveryManager.OnStartRecovery += vfxMgr.StartDataRecovery;
			RecoveryManager.OnEndDataRecovery += vfxMgr.EndDataRecovery;
			return vfxMgr;
		}
    }
}
