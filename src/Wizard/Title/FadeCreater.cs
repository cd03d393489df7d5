/*
 * Plays the title-start sound and runs a closing fade. When the fade completes, it opens the
 * in-scene loading display and only then reports finished. It never cancels.
 */
using Cute;

namespace Wizard.Title
{
	public class FadeCreater : ITitleProc
	{
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }
		
		public void Start()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TITLE_START);
			
			UIManager.GetInstance().CreatFadeClose(() =>
			{
				UIManager.GetInstance().createInSceneLoading(false, false, true);
				
				IsFinished = true;
			});
		}
	}
}
