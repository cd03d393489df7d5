using Cute;

using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Resource
{
	/// <summary>
	/// 復帰対戦用リソースマネージャー
	/// </summary>
	public class RecoveryBattleResourceMgr : BattleResourceMgr
	{
		private bool _enable = false;

		public RecoveryBattleResourceMgr()
		{
		}

		/// <summary>
		/// アセットパスからロードする.
		/// </summary>
		/// <param name="path">アセットのパス</param>
		/// <param name="pathType">アセットのパス種別</param>
		/// <param name="action">ロード終了時に呼ばれるコールバック</param>
		/// <returns>ロードしたアセット</returns>
		public override VfxBase LoadAsset(string path, ResourcesManager.AssetLoadPathType pathType, System.Action action)
		{
			// 対戦終了までリソースをロードしない
			if (_enable)
			{
				return base.LoadAsset (path, pathType, action);
			}
			else
			{
				return NullVfx.GetInstance();
			}
		}

		/// <summary>
		/// アセットパスからロードする.
		/// </summary>
		/// <param name="fullPath">読み込むアセットのフルパス</param>
		/// <param name="action">ロード終了時に呼ばれるコールバック</param>
		/// <returns>ロードしたアセット</returns>
		public override VfxBase LoadAsset(string fullPath, System.Action action)
		{
			// 対戦終了までリソースをロードしない
			if (_enable)
			{
				return base.LoadAsset (fullPath, action);
			}
			else
			{
				return NullVfx.GetInstance();
			}
		}

		/// <summary>
		/// AssetBundleから戦闘用のエフェクトデータをロードしてインスタンスを作成。(音はここではロードしない)
		/// 最初から戦闘かどうかを外部で判定する必要がないようにする
		/// </summary>
		/// <param name="objectFullPath">エフェクトオブジェクトのフルパス</param>
		/// <param name="objectPath">エフェクトオブジェクトのディレクトリーを含めたファイル名までのパス</param>
		/// <param name="sePath">エフェクトに紐づくSEのパス</param>
		public override VfxBase LoadEffectBattle(string objectFullPath, string objectPath, string sePath)
		{
			// 対戦終了までリソースをロードしない
			if (_enable)
			{
				return base.LoadEffectBattle (objectFullPath, objectPath, sePath);
			}
			else
			{
				return NullVfx.GetInstance();
			}
		}

		/// <summary>
		/// AssetBundle貯めずにエフェクトロードしてインスタンスを作成(音はここではロードしない).
		/// 通常のエフェクト発生に利用する.
		/// 最初から戦闘かどうかを外部で判定する必要がないようにする
		/// </summary>
		/// <param name="objectPath">エフェクトオブジェクトのファイルパス</param>
		/// <param name="engineType">エフェクトのエンジン種別</param>
		/// <param name="sePath">エフェクトに紐づくSEのファイルパス</param>
		/// <param name="loadEndCallback">戦闘用エフェクトロード終了時に呼ばれるコールバック</param>
		/// <returns>作成したインスタンス</returns>
		public override VfxBase LoadAndCreateEffectBattleInstance(
			string objectPath, EffectMgr.EngineType engineType, string sePath, System.Action<EffectBattle> loadEndCallback)
		{
			// 対戦終了までリソースをロードしない
			if (_enable)
			{
				return base.LoadAndCreateEffectBattleInstance (objectPath, engineType, sePath, loadEndCallback);
			}
			else
			{
				return NullVfx.GetInstance();
			}
		}

		/// <summary>
		/// リソースロードを開始する.
		/// </summary>
		public void EnableLoadResouce()
		{
			_enable = true;
		}
	}
}
