/*
 * Configures the practice battle result screen's mission, home and retry buttons on the shared
 * BattleResultNewControl and slides the button grid in. Each button's click list is cleared before
 * its handler is added, so repeated Setup calls replace handlers. Home ends the battle on MyPage,
 * while retry does not end it and instead opens a deck window attached to the object passed to
 * Setup.
 */
using Cute;
using UnityEngine;
using Wizard;

public class PracticeNextSceneSelector : INextSceneSelector
{
    BattleResultNewControl m_battleResultNewControl;

    public PracticeNextSceneSelector(BattleResultNewControl battleResultControl)
    {
        this.m_battleResultNewControl = battleResultControl;
    }

	public void Setup(bool isWin, GameObject gameObject)
    {


		m_battleResultNewControl.MissionBtnObj.labels[0].text = Wizard.Data.SystemText.Get("Battle_0200");
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Clear();
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Add(new EventDelegate(delegate () {
            
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
			// The loading overlay is shown first. The success callback builds the mission list,
			// and failures go to BaseTask's handlers.
			UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
			var task = new MissionInfoTask();
			task.SetParameter();
			m_battleResultNewControl.StartCoroutine(Toolbox.NetworkManager.Connect(task, (NetworkTask.ResultCode error) =>{
                m_battleResultNewControl.CreateMissionList();
			}, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
        }));

        m_battleResultNewControl.HomeBtnObj.labels[0].text = Wizard.Data.SystemText.Get("Battle_0202");
		m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Clear();
		m_battleResultNewControl.HomeBtnObj.buttons[0].onClick.Add(new EventDelegate(delegate () {
			// Quest parameters are reset only when the current battle type is QUEST, before the
			// battle ends on MyPage.
			if(GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.QUEST){
				AreaSelectUI.ResetQuestParameters();
			}
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
			GameMgr.GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.MyPage);
        }));

		m_battleResultNewControl.RetryBtnObj.labels[0].text = Wizard.Data.SystemText.Get("Battle_0204");
		m_battleResultNewControl.RetryBtnObj.buttons[0].onClick.Clear();
		m_battleResultNewControl.RetryBtnObj.buttons[0].onClick.Add(new EventDelegate(delegate () {
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
			UIManager.GetInstance().creatDeckWindow(gameObject, true, 0, true, null);
		}));
    }

    public void Show()
    {
		// Slides the grid to its stored default local position over 0.5 seconds with an
		// exponential ease-out.
		iTween.MoveTo(m_battleResultNewControl.ButtonGrid.gameObject, iTween.Hash("position", m_battleResultNewControl.DefaultPosDict["ButtonGrid"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
    }
}
