/*
 * Checks the asset manifest and, if assets are missing, asks the player before downloading them.
 * It finishes without a download when a battle is being recovered or nothing is missing. Closing
 * the prompt without pressing OK cancels the step.
 */
using Cute;
using System;
using System.Collections.Generic;
using Toolbox = Cute.Toolbox;
using UnityEngine;

namespace Wizard.Title
{
	public class ResourceDownloader : ITitleProc
	{
		private List<string> m_assetList;
		private readonly MonoBehaviour m_coroutineObj;
		
		public ResourceDownloader(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
		}
		
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get; private set; }
		public bool IsCheckedManifest { get; private set; }
		public bool IsNeedDownload { get; private set; }
		
		/// <summary>
		/// IsCanceled is reset because this instance is reused across runs. The manifest is checked
		/// only once, and a later Start reuses the cached list.
		/// </summary>
		public void Start()
		{
			IsCanceled = false;
			
			CheckManifest(m_coroutineObj, () =>
			{
				if (UIManager.GetInstance().isBattleRecovery == true)
				{
					IsFinished = true;
					
					return;
				}
				
				if (!IsNeedDownload)
				{
					IsFinished = true;
				}
				else
				{
					var createProgress = new Action(() =>
					{
						// The screen is kept awake for the whole download and set back to the
						// system setting only after the closing fade completes.
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
						
						UIManager.GetInstance().createLoding();
						
						m_coroutineObj.StartCoroutine(Cute.Toolbox.ResourcesManager.DownloadAssetGroup(m_assetList, () =>
						{
							UIManager.GetInstance().fadeOutLoading();
							UIManager.GetInstance().CreatFadeClose(() =>
							{
								UIManager.GetInstance().createInSceneLoading(false, false, true);
								UIManager.GetInstance().closeLoding();
								
								Screen.sleepTimeout = SleepTimeout.SystemSetting;
								
								// The list is cleared only after a successful download, so a
								// canceled prompt keeps it for the next attempt.
								m_assetList.Clear();
								m_assetList = null;
								IsNeedDownload = false;
								
								IsFinished = true;
							});
						}));
					});
					
					UIManager.GetInstance().closeInSceneLoading(true);
					
					var systemText = Data.SystemText;
					
					var yesNoDialog = UIManager.GetInstance().CreateDialogClose(false);
					
					yesNoDialog.SetTitleLabel(systemText.Get("Title_0010"));
					yesNoDialog.SetText(systemText.Get("Title_0011"), false);
					yesNoDialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
					yesNoDialog.SetPanelDepth(2000);
					
					yesNoDialog.onCloseWithoutSelect = () =>
					{
						IsCanceled = true;
					};
					
					yesNoDialog.onPushButton1 = createProgress;
					
					yesNoDialog.OnClose = () =>
					{
						UIManager.GetInstance().CreatFadeOpen(null);
					};
				}
			});
		}
		
		private void CheckManifest(MonoBehaviour coroutineObj, Action onFinished)
		{
			if (IsCheckedManifest == true)
			{
				onFinished.Call();
			}
			else
			{
				coroutineObj.StartCoroutine(Cute.Toolbox.AssetManager.InitializeManifest(() =>
			    {
					// The pre-download list is computed against the saved RES_VER value, and
					// "10000000" is used when none is saved. Any entries at all mean a download is
					// needed.
					m_assetList = Cute.Toolbox.AssetManager.GetPreDownloadList(Cute.Toolbox.SavedataManager.GetString("RES_VER", "10000000"));
					Cute.Toolbox.ResourcesManager.ClearLoadCount();
					IsNeedDownload = m_assetList.Count > 0;
					IsCheckedManifest = true;
					
					onFinished.Call();
				}));
			}
		}
	}
}
