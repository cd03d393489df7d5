/*
 * The game's soft reset ("return to title"). setAction registers the game-side clean-up: the
 * game manager, the real-time battle agent, ToolboxGame and the load-done flag are cleared and the game roots
 * (GameMgr, _Game) are put out at once (their coroutines stop) and destroyed, so their seeds load them afresh and boot runs again. exec then
 * runs the framework reset, optionally booting into a debug scene.
 */
using Cute;
using UnityEngine;

namespace Wizard
{
	public class SoftwareReset : SoftwareResetBase
	{
		private static readonly string[] GameRootNames = { "GameMgr", "_Game" };

		private static System.Action resetAction = null;

		public static void setAction()
		{
			resetAction = ResetGame;
		}

		/// <summary>
		/// bootScene: a SceneType name to boot into instead of the splash (debug menu), or null.
		/// </summary>
		public static void exec(string bootScene = null)
		{
			SoftwareResetBase.SoftwareReset(bootScene, resetAction);
		}

		private static void ResetGame()
		{
			ToolboxGame.DestroyNetworkAgent();
			GameMgr.Destroy();
			ToolboxGame.Clear();
			Global.IS_LOAD_ALLDONE = false;
			for (int i = 0; i < GameRootNames.Length; i++) {
				GameObject root = GameObject.Find(GameRootNames[i]);
				if (root != null) {
					root.SetActive(false);
					Object.Destroy(root);
				}
			}
		}
	}
}
