/*
 * What the running scene change should do: the scene to load, the state to set on its state
 * machine, and whether loaded assets are kept. BlankScene reads it after the blank scene loads.
 */
namespace Cute
{
	public class SceneChangeParameter
	{
		public SceneType NextScene;
		public string NextState;
		public bool KeepAssets;
	}
}
