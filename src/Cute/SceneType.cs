/*
 * The Unity scenes the scene manager can change to; each name is the scene file's name. The last
 * five are debug boot targets passed as strings to SoftwareReset.exec.
 */
namespace Cute
{
	public enum SceneType
	{
		_Boot,
		_Splash,
		GameTitle,
		Title,
		Battle,
		CardList,
		ServerTest,
		DebugCommand,
		BrowserTest,
		NodeTest,
		PaymentTest,
	}
}
