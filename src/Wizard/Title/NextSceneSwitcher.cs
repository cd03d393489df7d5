/*
 * The last title step. It picks the first view scene, opens it and deactivates the title root
 * object. By default it goes to MyPage. An accepted battle recovery rebuilds the saved battle and
 * goes to Battle. Any tutorial step other than 100 overrides both and sends the player into the
 * tutorial.
 */
using Cute;
using System.Collections;
using UnityEngine;
using Wizard.Battle.Recovery;
using Wizard.BattleMgr;

namespace Wizard.Title
{
	public class NextSceneSwitcher : ITitleProc
	{
		private GameObject m_rootSceneObj;
		private MonoBehaviour m_coroutineObj;
		private UserTutorial m_tutorialInfo;
		private TutorialResultReporter m_tutorialReporter;
		
		public NextSceneSwitcher(GameObject rootSceneObj, MonoBehaviour coroutineObj)
		{
			m_rootSceneObj = rootSceneObj;
			m_coroutineObj = coroutineObj;
		}
		
		public bool IsFinished { get; private set; }
		public bool IsCanceled { get { return false; } }
		
		public void Start()
		{
			m_tutorialInfo = Data.Load.data.user_tutorial;		
			
			var uiMgr = UIManager.GetInstance();
			var param = new UIManager.ChangeViewSceneParam();
			var nextScene = UIManager.ViewScene.MyPage;
			param.IsSimpleChange = true;
			var isRecovery = false;
			// The recovery flag is cleared here, so it is used for only one scene switch.
			if (uiMgr.isBattleRecovery)
			{
				uiMgr.isBattleRecovery = false;
				
				var battleType = RecoveryRecoerdManager.GetRecoveryBattleType();
				
				GameMgr.GetIns().GetDataMgrIns().m_BattleType = battleType;
				
				// The battle type read from the saved record picks the manager. Network types
				// rebuild a NetworkBattleMgr from the network recovery file, and others rebuild a
				// SingleBattleMgr from the single-play file.
				if (DataMgr.IsNetworkBattleType(battleType))
				{
					var creator = new RecoveryNetworkBattleMgrContentsCreator(RecoveryRecoerdManager.DEFAULT_RECOVERY_NETWORK_FILE_NAME, RecoveryRecoerdManager.DEFAULT_RECOVERY_NETWORK_FILE_NAME);
					GameMgr.GetIns().SetBattleMgr(new NetworkBattleMgr(creator));
				}
				else
				{
					var creator = new RecoverySingleBattleMgrContentsCreator(RecoveryRecoerdManager.DEFAULT_RECOVERY_SINGLE_FILE_NAME, RecoveryRecoerdManager.DEFAULT_RECOVERY_SINGLE_FILE_NAME);
					GameMgr.GetIns().SetBattleMgr(new SingleBattleMgr(creator));
				}
				
				nextScene = UIManager.ViewScene.Battle;
				
				isRecovery = true;
			}
			
			// This check runs after the recovery branch and replaces its Battle target. For
			// example, step 1 goes to Prologue, step 5 goes to AreaSelect, and step 100 keeps
			// MyPage or Battle.
			if (m_tutorialInfo.tutorial_step != 100)
			{
				if (m_tutorialInfo.tutorial_step == 1)
				{
					//プロローグ
					nextScene = UIManager.ViewScene.Prologue;
					param.BeforeOpening += OnChangePrologue;
				}
				else
				{
					//エリアセレクト
					nextScene = UIManager.ViewScene.AreaSelect;
					param.BeforeOpening += OnChangeAreaSelect;
				}
				
				//ロード前の段階では仮のキャラIDを選択しておく
				GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID = 9;
			}
			
			uiMgr.ChangeViewScene(nextScene, param);
			uiMgr.Force_Increment_LockCountChangeView();
			
			// Unity stops coroutines on MonoBehaviours of an inactive GameObject. This is the
			// object the earlier steps ran their coroutines on, so nothing after this point may
			// rely on them.
			m_rootSceneObj.SetActive(false);
			
			IsFinished = true;
		}
		
		/// <summary>
		/// Runs before the prologue view opens. It makes the prologue continue to AreaSelect and
		/// not use the class character.
		/// </summary>
		private void OnChangePrologue(GameObject obj)
		{
			Prologue pro = obj.GetComponent<Prologue>();
			pro.SetNextScene(UIManager.ViewScene.AreaSelect);
			pro.SetUseClassChar(false);
			
		}
		
		/// <summary>
		/// Sets the shared static mode that AreaSelectUI reads, so the view opens in tutorial mode.
		/// </summary>
		private void OnChangeAreaSelect(GameObject obj)
		{
			AreaSelectUI.AREASELECT_MODE = AreaSelectUI.AreaSelectMode.Tutorial;
		}
		
		private IEnumerator UpDateTutorialStep(GameObject rootSceneObj, UserTutorial tutorialInfo)
		{
			if (tutorialInfo.tutorial_step == 100)
			{
				var uiMgr = UIManager.GetInstance();
				
				var task = new LoadTask();
				task.SetParameter();
				uiMgr.StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,
				                                            OnRequestTutorialFinish,
				                                            BaseTask.OnRequestFailed,
				                                            BaseTask.OnFailedErrorCode));
			}
			else
			{
				var reporter = new TutorialResultReporter();
				reporter.Report(true);
				
				while (!reporter.IsEnd)
				{
					yield return null;
				}
				
				reporter.Destroy();
				
				m_coroutineObj.StartCoroutine(UpDateTutorialStep(rootSceneObj, tutorialInfo));
			}
		}
		
		private void OnRequestTutorialFinish(NetworkTask.ResultCode successcode)
		{
			ToolboxGame.SetUp.BuildFirstScene();
			
			UIManager.GetInstance().AssetBundleLoad(() =>
	           {
				var uiMgr = UIManager.GetInstance();
				uiMgr.setAssetBundleEnd(false);
				
				uiMgr.DestroyViewAll();
				uiMgr.ChangeViewScene(UIManager.ViewScene.MyPage, null);
				
				m_rootSceneObj.SetActive(false);
			});
		}
	}
}
