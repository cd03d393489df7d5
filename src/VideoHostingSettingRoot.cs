/*
 * Holds the contents of a video settings dialog with two buttons, "record and watch" and "publish
 * settings". Start sets their labels and click handlers. Each handler plays the confirm sound,
 * closes the parent dialog, and then either asks VideoHostingManager to play back a recording or
 * opens the publish settings dialog.
 */
using System;
using UnityEngine;
using Wizard;
using Wizard.Dialog.Setting;

/// <summary>
/// 動画配信Settingダイアログ
/// </summary>
public class VideoHostingSettingRoot : MonoBehaviour {
  #region Unity Inspector参照

  // 録画して見る
  [SerializeField]
  private UIButton _recordWatchButton;
  [SerializeField]
  private UILabel _recordWatchLabel;

  // 配信設定
  [SerializeField]
  private UIButton _publishSettingButton;
  [SerializeField]
  private UILabel _publishSettingLabel;
  #endregion

  // 閉じるのに使う親
  private DialogBase _parent;

  #region Unity MonoBehaviourメソッド

  void Start() {
    var systemText = Data.SystemText;
    // Labels are assigned in Start, so they show the system text for the language loaded at that
    // point.
    _recordWatchLabel.text = systemText.Get("VideoHosting_0005");   // 録画して見る
    _publishSettingLabel.text = systemText.Get("VideoHosting_0003");  // 配信設定

    // 録画して見る
    _recordWatchButton.onClick.Add(new EventDelegate(_OnClickButtonRecordWatch));

    // 配信設定
    _publishSettingButton.onClick.Add(new EventDelegate(_OnClickButtonPublishSetting));
  }

  void OnDestroy() {
  }
  #endregion

  /// <summary>
  /// This must be called before any button is clicked, because each handler closes the dialog
  /// through _parent before acting.
  /// </summary>
  public void SetParent(DialogBase parent) {
    _parent = parent;
  }

  /// <summary>
  /// 動画をアップロードする
  /// </summary>
  private void _OnClickButtonRecordUpload() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    _parent.Close();
    SingletonMonoBehaviour<VideoHostingManager>.instance.UploadRecording();
  }

  /// <summary>
  /// 動画を視聴する
  /// </summary>
  private void _OnClickButtonRecordWatch() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    _parent.Close();
    // The parent is closed before playback starts, so the settings dialog is gone when the manager
    // takes over.
    SingletonMonoBehaviour<VideoHostingManager>.instance.WatchRecording();
  }

  /// <summary>
  /// 映像設定ダイアログを開く
  /// </summary>
  private void _OnClickButtonRecordSetting() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    _parent.Close();
    var dialog = UIManager.GetInstance().createSetting(SettingBase.Type.VIDEOHOSTING_SETTING_RECORD);
    dialog.SetTitleLabel(Data.SystemText.Get("VideoHosting_0002")); // 映像設定
  }

  /// <summary>
  /// 配信設定ダイアログを開く
  /// </summary>
  private void _OnClickButtonPublishSetting() {
    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
    _parent.Close();
    var dialog = UIManager.GetInstance().createSetting(SettingBase.Type.VIDEOHOSTING_SETTING_PUBLISH);
    dialog.SetTitleLabel(Data.SystemText.Get("VideoHosting_0003")); // 配信設定
  }
}
