/// <summary>
/// Fills a room-creation dialog. The message label gets a system text with RuleName substituted
/// into it. When IsShowCheckBox is set, the spectator-permission toggle is configured and the
/// widget is pivoted at its center; otherwise the toggle is hidden and the pivot moves to the
/// bottom. RuleName and IsShowCheckBox must be assigned before Start runs, because Start reads them
/// only once.
/// </summary>
public class RoomCreateUI : UnityEngine.MonoBehaviour
{
    public string RuleName { get; set; }
    public bool IsShowCheckBox { get; set; }

    /// <summary>
    /// メッセージテキスト
    /// </summary>
    [UnityEngine.SerializeField]
    private UILabel m_text;

    /// <summary>
    /// 簡易ステージ用のチェックボックス
    /// </summary>
    [UnityEngine.SerializeField]
    private Wizard.Dialog.Setting.ItemToggle m_simpleStageToggle;

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Start()
    {
        var systemText = Wizard.Data.SystemText;

        var uiWidget = this.GetComponent<UIWidget>();

        this.m_text.text = systemText.Get("Dia_Room_001_Text", new string[]{ this.RuleName });

        if (this.IsShowCheckBox)
        {
            //チェックボックス追加
            this.SettingToggle_SimpleStage();

            uiWidget.pivot = UIWidget.Pivot.Center;
        }
        else
        {
            (this.m_simpleStageToggle).gameObject.SetActive(false);

            uiWidget.pivot = UIWidget.Pivot.Bottom;
        }
    }

    // "ほかのユーザーに観戦を許可する"
    private Wizard.Dialog.Setting.ItemToggle SettingToggle_SimpleStage()
    {
        var systemText = Wizard.Data.SystemText;

        var item = this.m_simpleStageToggle;
        item.SetTitleLabel(systemText.Get("Dia_Room_001_CheckBox"));
        // The toggle starts from the saved preference, so the checkbox opens with the last choice
        // made in any earlier dialog.
        item.SetValue(Wizard.PlayerPrefsWrapper.GetBool(Wizard.PlayerPrefsWrapper.ROOM_MATCH_FRIEND_WATCH_PERMIT), true);

        // Each change is written to the same preference at once, using the value read back from
        // the toggle at that moment.
        item.AddChangeCallback(() =>
        {
            var isOn = item.GetValue();
            Wizard.PlayerPrefsWrapper.SetBool(Wizard.PlayerPrefsWrapper.ROOM_MATCH_FRIEND_WATCH_PERMIT, isOn);
        });

        item.SetActive_SeparatorLine(true);

        return item;
    }
}
