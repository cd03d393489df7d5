/*
 * Runs a two-step report flow on the battle result screen. A confirmation dialog's blue button
 * opens a second dialog with three toggle options. That dialog's send button posts a
 * BattleReportTask for the current battle id. The three toggle states live in local variables
 * shared by closures, so the values sent are the ones in place when send is pressed. When the
 * network call returns, the last trace log is sent and then a completion dialog is shown.
 * CreateReportConfirmWindow is the only public entry, and the BattleResultNewControl passed to it
 * supplies both the report panel template and the MonoBehaviour that runs the upload coroutine.
 */
using System;
using UnityEngine;
using Toolbox = Cute.Toolbox;
using Cute;
using Wizard;
using Wizard.Battle.UI;

/// <summary>
/// リザルト画面での整合性違反レポート機能
/// </summary>
public static class ConsistencyReportButtonAction
{
  /// <summary>
  /// 最初の確認ウィンドウ
  /// </summary>
  public static void CreateReportConfirmWindow(BattleResultNewControl m_battleResultNewControl)
  {
    var config_Dialog = Wizard.Data.SystemText;
    DialogBase window = UIManager.GetInstance().CreateDialogClose();
    window.SetSize(DialogBase.Size.M);
    window.SetTitleLabel(config_Dialog.Get("System_0025")); // 整合性違反を報告する
    window.SetText(config_Dialog.Get("System_0031")); // このボタンを押すと、違反について報告できるようになります。
    window.SetButtonText(config_Dialog.Get("System_0033"), null, null); // 次へ
    window.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);

    // The blue button opens the report window. The control is captured here so the second window
    // can clone its report panel and run the upload coroutine.
    EventDelegate okDelegate = new EventDelegate(() =>
    {
      CreateReportWindow(m_battleResultNewControl);
    });
    window.SetButtonDelegate(okDelegate, null, null, null);
  }

  /// <summary>
  /// リザルト画面表示時の報告書ウィンドウ
  /// </summary>
  private static void CreateReportWindow(BattleResultNewControl m_battleResultNewControl)
  {
    var config_Dialog = Wizard.Data.SystemText;
    DialogBase window = UIManager.GetInstance().CreateDialogClose();
    window.SetSize(DialogBase.Size.M);
    window.SetTitleLabel(config_Dialog.Get("System_0025"));  //"不正プレイを通報する"
    window.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
    window.SetButtonText(config_Dialog.Get("Dia_Result_001_Button"), null, null); // 通報する

    // Instantiates a copy of the control's ReportBase template as a child of the dialog. Indexes 0
    // to 2 are used below, so the template needs at least three option objects, each with one
    // label and one toggle.
    var ReportPanel = NGUITools.AddChild(window.gameObject, m_battleResultNewControl.m_ReportBase.gameObject).GetComponent<ReportBase>();
    ReportPanel.ReportTitleLabel.text = config_Dialog.Get("System_0026"); //"下記の中から選択して送信してください。"
    ReportPanel.ReportOptionObjs[0].labels[0].text = config_Dialog.Get("System_0027"); //"・カードやデータが不正"
    ReportPanel.ReportOptionObjs[1].labels[0].text = config_Dialog.Get("System_0028"); //"・対戦相手の態度・選択が不正"
    ReportPanel.ReportOptionObjs[2].labels[0].text = config_Dialog.Get("System_0029"); //"・その他"

    // 送信するレポートの種類
    var is_obj_report = 0;		//カードやデータの不正
    var is_effect_report = 0;	//処理の違反
    var is_etc_report = 0;		//その他

    // Each toggle handler plays the on or off sound and stores its value as 0 or 1 in the matching
    // flag. All flags start at 0, so for example toggling option 0 on and then off leaves
    // is_obj_report at 0.
    ReportPanel.ReportOptionObjs[0].toggles[0].onChange.Add(new EventDelegate(() =>
      {
        var enable = ReportPanel.ReportOptionObjs[0].toggles[0].value;
        if (enable)
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }
        else
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
        is_obj_report = Convert.ToInt32(enable);
      }
    ));
    ReportPanel.ReportOptionObjs[1].toggles[0].onChange.Add(new EventDelegate(() =>
      {
        var enable = ReportPanel.ReportOptionObjs[1].toggles[0].value;
        if (enable)
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }
        else
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
        is_effect_report = Convert.ToInt32(enable);
      }
    ));
    ReportPanel.ReportOptionObjs[2].toggles[0].onChange.Add(new EventDelegate(() =>
      {
        var enable = ReportPanel.ReportOptionObjs[2].toggles[0].value;
        if (enable)
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
        }
        else
        {
          GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
        }
        is_etc_report = Convert.ToInt32(enable);
      }
    ));

    // The flags are read when the button is pressed, not when the window was built. The task is
    // sent even when all three flags are 0, and the coroutine runs on the result control.
    EventDelegate okDelegate = new EventDelegate(() =>
      {
        var task = new BattleReportTask();
        task.SetParameter(is_obj_report, is_effect_report, is_etc_report, ToolboxGame.RealTimeNetworkBattle.GetBattleId());
        m_battleResultNewControl.StartCoroutine(Toolbox.NetworkManager.Connect(task, OnReportFinished));
      }
    );
    window.SetButtonDelegate(okDelegate, null, null, null);
  }
  /// <summary>
  /// 通報完了後表示するウィンドウ
  /// </summary>
  private static void OnReportFinished(NetworkTask.ResultCode error)
  {
    // The result code is not consulted: once the last trace log is sent, the same completion
    // dialog is built for any outcome.
    TaskManager.GetInstance().SendLastTraceLog(() =>
      {
        var config_Dialog = Wizard.Data.SystemText;
        DialogBase window = UIManager.GetInstance().CreateDialogClose();
        window.SetSize(DialogBase.Size.M);
        window.SetTitleLabel(config_Dialog.Get("System_0025")); // 整合性違反を報告する
        window.SetText(config_Dialog.Get("System_0030")); // 報告が完了しました。お知らせいただきありがとうございます。
        window.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
      }
    );
  }
}
