/*
 * Soft reset of the framework: runs the game's reset action, remembers the scene to boot into
 * and loads the soft-reset scene, whose SoftwareResetScene tears down the framework roots and
 * reloads _Boot. isSoftwareReset stays set until that scene has finished, so a second request in
 * the meantime is ignored.
 */
using UnityEngine;

namespace Cute
{
	public class SoftwareResetBase
	{
		/// <summary>
		/// The soft-reset scene; its root carries Cute.SoftwareResetScene.
		/// </summary>
		public const string SoftwareResetSceneName = "_SoftwareReset";

		public static bool isSoftwareReset = false;

		/// <summary>
		/// bootScene: scene BootApp changes to after the reset (null: the normal splash);
		/// onReset: game-side clean-up run before the reset scene loads.
		/// </summary>
		public static void SoftwareReset(string bootScene, System.Action onReset)
		{
			if (isSoftwareReset) {
				return;
			}
			isSoftwareReset = true;
			Debug.Log("SoftwareReset boot scene: " + (bootScene ?? "(default)"));
			BootApp.BootScene = bootScene;
			if (onReset != null) {
				onReset();
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene(SoftwareResetSceneName);
		}
	}
}
