/*
 * Shows a deck confirmation message with the deck name and, optionally, a simple-stage on/off
 * toggle. DeckName and IsShowSimpleStageOption must be set before Start runs. Start either sets up
 * the toggle and centres the widget pivot, or hides the toggle and pivots at the bottom.
 */
using UnityEngine;
using Wizard;

/// <summary>
/// デッキ決定ダイアログ
/// </summary>
public class DeckDecisionUI : MonoBehaviour
{
    [SerializeField]
    private UILabel m_text;

    [SerializeField]
    private Wizard.Dialog.Setting.ItemToggle m_simpleStageToggle;

    /// <summary>
    /// デッキ名
    /// </summary>
    public string DeckName
    {
        get;
        set;
    }

    /// <summary>
    /// 簡易ステージON/OFFのオプションを表示するか
    /// </summary>
    public bool IsShowSimpleStageOption { get; set; }

    public virtual void Start()
    {
        var widget = GetComponent<UIWidget>();
        m_text.text = Data.SystemText.Get("Card_0006", DeckName);
        if( IsShowSimpleStageOption )
        {
            SettingToggle_SimpleStage();
            widget.pivot = UIWidget.Pivot.Center;
        }
        else
        {
            m_simpleStageToggle.gameObject.SetActive(false);
            widget.pivot = UIWidget.Pivot.Bottom;
        }
    }

    //=========================================================================
    //簡易ステージON/OFFトグル
    //=========================================================================
    protected Wizard.Dialog.Setting.ItemToggle SettingToggle_SimpleStage(bool isSeparatorLine = true)
    {
        var systemText = Data.SystemText;

        var item = m_simpleStageToggle;
        item.SetTitleLabel(systemText.Get("OtherConfig_0022"));
        item.SetStateText(systemText.Get("OtherConfig_0023"), systemText.Get("OtherConfig_0024"));
        //初期値
        item.SetValue(PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.SIMPLE_STAGE), true);

        //ボタン押した時のコールバック
        item.AddChangeCallback(() =>
        {
            // The value is read inside the callback, so every change is written to the
            // SIMPLE_STAGE preference at once.
            bool value = item.GetValue();
            PlayerPrefsWrapper.SetBool(PlayerPrefsWrapper.SIMPLE_STAGE, value);
        });
        item.SetActive_SeparatorLine(isSeparatorLine);

        return item;
    }
}
