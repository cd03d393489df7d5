/*
 * Starts game-setting initialization, then polls once per frame in a coroutine on the supplied
 * MonoBehaviour. It reports finished only when global loading, the pre-in effect and asset-bundle
 * loading are all done, and it never cancels.
 */
using Cute;
using System.Collections;
using UnityEngine;

namespace Wizard.Title
{
	public class GameSettingsInitializer : ITitleProc
	{
		private MonoBehaviour m_coroutineObj;
		
		public GameSettingsInitializer(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
		}
		
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }
		
		public void Start()
		{
			m_coroutineObj.StartCoroutine(Refresh());
		}
		
		private IEnumerator Refresh()
		{
			ToolboxGame.SetUp.InitGameSetting();
			
			while (!Global.IS_LOAD_ALLDONE ||
			       !GameMgr.GetIns().GetEffectMgrIns().isPreInEffectReady ||
			       !UIManager.GetInstance().getAssetBundleEnd())
			{
				yield return null;
			}
			
			IsFinished = true;
		}
	}
}
