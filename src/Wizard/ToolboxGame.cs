/*
 * Static holder for game-wide references (setup, UI manager, game manager, real-time battle agent)
 * and loading and debug flags, with helpers to clear them and to create or destroy the battle
 * agent.
 */
using System.Collections;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// ゲーム用ツールボックス.
	/// </summary>
	public static class ToolboxGame
	{
		private enum SYSTEM_INIT
		{
			SYSTEM_NOT_READY, // 初期化処理実行前.
			SYSTEM_READY // 初期化処理実行後.
		}

		public static SetUp SetUp;
		public static UIManager UIManager;
		public static GameMgr GameManager;
		public static RealTimeNetworkBattleAgent RealTimeNetworkBattle
		{
			get;
			private set;
		}

		public static bool isLoadFromLocal = false;

		public static bool isLoadLocalSound = false;

		public static bool bDebugLogMode = true;

		/// <summary>
		/// クリア処理.
		/// </summary>
		public static void Clear()
		{
			// Only the UI and game manager references are cleared; SetUp and the battle agent stay
			// set.
			UIManager = null;
			GameManager = null;
		}
		public static void SetRealTimeNetworkBattle(RealTimeNetworkBattleAgent agent)
		{
			RealTimeNetworkBattle = agent;
		}
		public static void DestroyNetworkAgent()
		{
			if ( RealTimeNetworkBattle != null )
			{
				GameObject.DestroyImmediate( RealTimeNetworkBattle.gameObject );
				// The reference is cleared after destruction, so repeated calls do nothing.
				RealTimeNetworkBattle = null;
			}
		}

		public static IEnumerator CreateRealtTimeNetworkBattleAgent()
		{
			yield return BattleCoroutine.GetInstance().StartCoroutine(
				GameMgr.GetIns().GetPrefabMgrIns().LoadAync( "TurnBase/_TurnBaseManager" ) );

			// The prefab is instantiated only after the asynchronous load above completes.
			NGUITools.AddChild( GameObject.Find( "_Game" ),
			                    GameMgr.PrefabMgrIns().Get( "TurnBase/_TurnBaseManager" ) );

			yield return null;
		}
	}
}
