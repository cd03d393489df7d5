/*
 * Wires the result screen buttons for network matches and runs a player-report flow. Setup can
 * show a report button, then sets the mission, home and retry buttons; retry opens a deck window
 * attached to the object passed to Setup. Reporting takes three steps: a confirmation dialog, a
 * report window whose three toggles set reason flags, and a network request whose completion shows
 * a notice. The toggle flags live in locals captured by the closures, so the send handler reads
 * whatever the toggles last set.
 */
using Cute;
using UnityEngine;
using Wizard;

public class NetworkMatchNextSceneSelector : INextSceneSelector
{
    BattleResultNewControl m_battleResultNewControl;

    public NetworkMatchNextSceneSelector(BattleResultNewControl battleResultControl)
    {
        this.m_battleResultNewControl = battleResultControl;
    }

	public void Setup(bool isWin, GameObject gameObject)
    {
        // 通報ボタン
		if (m_battleResultNewControl.resultMsgReportBtnFlag) {
			m_battleResultNewControl.ReportBtnObj.labels[0].text = Wizard.Data.SystemText.Get("System_0032");
			m_battleResultNewControl.ReportBtnObj.gameObject.SetActive(true);
			m_battleResultNewControl.ReportBtnObj.buttons[0].onClick.Clear();
			m_battleResultNewControl.ReportBtnObj.buttons[0].onClick.Add(new EventDelegate( delegate () {
				CreateReportConfirmWindow();
			}));
		}

		m_battleResultNewControl.MissionBtnObj.labels[0].text = Wizard.Data.SystemText.Get("Battle_0200");
        // Clearing first keeps the button from firing handlers left by an earlier Setup call.
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Clear();
        m_battleResultNewControl.MissionBtnObj.buttons[0].onClick.Add(new EventDelegate(delegate () {
            
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
			// The overlay goes up before the request starts. The success callback builds the
			// mission list, and failures go to the shared BaseTask handlers.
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
			// Unlike the home button, retry does not end the battle here; it opens a deck window
			// attached to the object passed into Setup.
			UIManager.GetInstance().creatDeckWindow(gameObject, true, 0, true, null);
		}));
    }

    public void Show()
    {
		iTween.MoveTo(m_battleResultNewControl.ButtonGrid.gameObject, iTween.Hash("position", m_battleResultNewControl.DefaultPosDict["ButtonGrid"], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
    }

	/// <summary>
	/// First step of reporting: a medium dialog with blue and cancel buttons, whose confirm
	/// delegate opens the report window.
	/// </summary>
	private void CreateReportConfirmWindow()
	{
		var sysTxt = Wizard.Data.SystemText;
		var dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel(sysTxt.Get("System_0025"));
		dialog.SetText(sysTxt.Get("System_0031"), false);
		dialog.SetButtonText(sysTxt.Get("System_0033"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        
        // ダイアログの確認ボタンを押したとき
        var noCallback = new EventDelegate(delegate () {
			CreateReportWindow();
		});

		dialog.SetButtonDelegate(noCallback, null, null, null);

	}

	private void CreateReportWindow()
	{
		var sysTxt = Wizard.Data.SystemText;
		var dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel(sysTxt.Get("System_0025"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		dialog.SetButtonText(sysTxt.Get("Dia_Result_001_Button"));

        // UR通報パネルクラスのプレハブつけて、インスタンス化
        var ReportPanel = NGUITools.AddChild(dialog.gameObject, m_battleResultNewControl.m_ReportBase.gameObject).GetComponent<ReportBase>();
        //変数の初期化
        ReportPanel.ReportTitleLabel.text = sysTxt.Get("System_0026");
        ReportPanel.ReportOptionObjs[0].labels[0].text = sysTxt.Get("System_0027");
        ReportPanel.ReportOptionObjs[1].labels[0].text = sysTxt.Get("System_0028");
        ReportPanel.ReportOptionObjs[2].labels[0].text = sysTxt.Get("System_0029"); 
		//通報理由の値のつじつまを合わせる
        int is_obj_report = 0;
        int is_effect_report = 0;
        int is_etc_report = 0;
        
        // Each toggle plays an on or off sound and stores its new value as 1 or 0 in the matching
        // flag.
        ReportPanel.ReportOptionObjs[0].toggles[0].onChange.Add(new EventDelegate(delegate () {
        
        bool isReportChara = ReportPanel.ReportOptionObjs[0].toggles[0].value;
        if(isReportChara){
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }else{
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
       is_obj_report = System.Convert.ToInt32(isReportChara);
       }));
        
        ReportPanel.ReportOptionObjs[1].toggles[0].onChange.Add(new EventDelegate(delegate () {

        bool isReportEffect = ReportPanel.ReportOptionObjs[1].toggles[0].value;
        if(isReportEffect){
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }else{
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
        is_effect_report = System.Convert.ToInt32(isReportEffect);
        }));
        
        ReportPanel.ReportOptionObjs[2].toggles[0].onChange.Add(new EventDelegate(delegate () {

        bool isReportEtc = ReportPanel.ReportOptionObjs[2].toggles[0].value;
        if(isReportEtc){
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }else{
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
        is_etc_report = System.Convert.ToInt32(isReportEtc);
        }));

        // ダイアログの「報告する」ボタンを押したとき
        var yesCallback = new EventDelegate(delegate () {
            var task = new BattleReportTask();
			// The flags are read when the button is pressed. Toggling the first and third reasons
			// on therefore sends (1, 0, 1) with the id of the current real-time battle.
			task.SetParameter(is_obj_report, is_effect_report, is_etc_report, ToolboxGame.RealTimeNetworkBattle.GetBattleId());
			m_battleResultNewControl.StartCoroutine(Toolbox.NetworkManager.Connect(task, OnReportFinished, null, null, true));
        });

        dialog.SetButtonDelegate(yesCallback, null, null, null);
	}

	/// <summary>
	/// Runs when the report request completes and shows a medium dialog with a single OK button and
	/// the notice text.
	/// </summary>
	private void OnReportFinished(Cute.NetworkTask.ResultCode error)
	{
		var sysTxt = Wizard.Data.SystemText;

		var dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel(sysTxt.Get("System_0025"));
		dialog.SetText(sysTxt.Get("System_0030"), false);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
	}
}
