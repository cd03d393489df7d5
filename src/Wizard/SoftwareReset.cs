/*
 * The game's soft reset ("return to title"). setAction registers the game-side clean-up: the
 * real-time battle agent and the load-done flag are cleared and the game roots (GameMgr, _Game) are
 * put out at once (their coroutines stop) and destroyed, so their seeds load them afresh and boot runs again. exec then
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
			// GameMgr and ToolboxGame are not cleared here: the roots go at the end of the frame, and until then the
			// running click handlers and the views' OnDisable still reach them; a destroyed UIManager reads as null
			// and boot makes a new GameMgr.
			ToolboxGame.DestroyNetworkAgent();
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
