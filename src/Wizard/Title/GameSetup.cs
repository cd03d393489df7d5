/*
 * Runs the title startup steps strictly one after another from StartSetup, which must be driven as
 * a coroutine. Each step is started, then polled once per frame until it finishes or cancels. A
 * cancel ends the whole sequence and the rest never run. IsRunning is true only while the loop is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wizard.Title
{
	public class GameSetup
	{
		public bool IsRunning { get; private set; }
		
		/// <summary>
		/// These two instances live as long as GameSetup and keep their state between StartSetup
		/// calls. A ResourceDownloader that already finished is skipped, and one that was canceled
		/// reuses its manifest result.
		/// </summary>
		private UserInfoRequest m_userInfoRequest;
		private ResourceDownloader m_assetDownloader;
		private MonoBehaviour m_coroutineObj;
		
		public GameSetup(MonoBehaviour coroutineObj)
		{
			m_coroutineObj = coroutineObj;
			
			m_userInfoRequest = new UserInfoRequest(m_coroutineObj);
			m_assetDownloader = new ResourceDownloader(m_coroutineObj);
		}
		
		public IEnumerator StartSetup()
		{
			IsRunning = true;
			
			List<ITitleProc> procList = new List<ITitleProc>()
			{
				m_userInfoRequest,
				new TOSAgreement(),
                new VideoHostingTitleProc(),
				new UserNameInput(m_coroutineObj),
				new SocialAchievementSignIn(),
				new BattleRecovery(),
				new FadeCreater(),
				m_assetDownloader,
				new TraceLogSender(),
				new MasterInitializer(m_coroutineObj),
				new GameSettingsInitializer(m_coroutineObj),
				new NextSceneSwitcher(m_coroutineObj.gameObject, m_coroutineObj),
			};
			
			ITitleProc currentProc = null;
			
			while (true)
			{
				if (currentProc == null)
				{
					currentProc = procList.FirstOrDefault();
					
					if (currentProc == null)
					{
						IsRunning = false;
						
						yield break;
					}
					
					procList.Remove(currentProc);
					
					// A step that already reports finished is never started. For example,
					// TOSAgreement is skipped once agreement has been saved.
					if (!currentProc.IsFinished)
					{
						currentProc.Start();
					}
				}
				
				// A step that finishes inside Start is cleared in the same frame, and the next
				// step begins after the yield, so every step takes at least one frame.
				if (currentProc.IsFinished)
				{
					currentProc = null;
				}
				else if(currentProc.IsCanceled)
				{
					IsRunning = false;
					yield break;
				}
				
				yield return null;
			}
		}
	}
}
