/*
 * Shows the entry dialog where the player picks how to pay for the two-pick arena. Start fills in
 * held amounts and costs for tickets, rupies and crystals, and disables any button whose cost
 * exceeds what the player holds. Each payment callback opens a confirmation dialog above this one,
 * containing a TwoPickBuyDialog that shows before and after amounts, and records the chosen pay
 * type on TwoPickUI. Confirming runs _InTwoPick, which closes ParentDialog and switches scene, so
 * the creator must set ParentDialog before any confirmation.
 */
using UnityEngine;

using Wizard;

public class TwoPickInDialog : MonoBehaviour
{
    private const int TWO_PICK_DATA_INDEX = 0;
    /// <summary>
    /// Panel depth for the confirmation dialogs, so they draw above this dialog.
    /// </summary>
    private const int CHECK_DIALOG_DEPTH  = 10;

    [SerializeField]
    private GameObject BuyDialogObject;

    [SerializeField]
    private UILabel MainText;

    [SerializeField]
    private UIButton TicketButton;
    [SerializeField]
    private UIButton RupyButton;
    [SerializeField]
    private UIButton CrystalButton;

    [SerializeField]
    private UILabel TicketHaveTitle;
    [SerializeField]
    private UILabel TicketHaveNum;
    [SerializeField]
    private UILabel TicketHaveUnit;
    [SerializeField]
    private UILabel TicketButtonTitle;
    [SerializeField]
    private UILabel TicketButtonSubTitle;
    [SerializeField]
    private UILabel TicketButtonUseNum;
    [SerializeField]
    private UILabel TicketButtonUseUnit;

    [SerializeField]
    private UILabel RupyHaveTitle;
    [SerializeField]
    private UILabel RupyHaveNum;
    [SerializeField]
    private UILabel RupyHaveUnit;
    [SerializeField]
    private UILabel RupyButtonTitle;
    [SerializeField]
    private UILabel RupyButtonSubTitle;
    [SerializeField]
    private UILabel RupyButtonUseNum;
    [SerializeField]
    private UILabel RupyButtonUseUnit;

    [SerializeField]
    private UILabel CrystalHaveTitle;
    [SerializeField]
    private UILabel CrystalHaveNum;
    [SerializeField]
    private UILabel CrystalHaveUnit;
    [SerializeField]
    private UILabel CrystalButtonTitle;
    [SerializeField]
    private UILabel CrystalButtonSubTitle;
    [SerializeField]
    private UILabel CrystalButtonUseNum;
    [SerializeField]
    private UILabel CrystalButtonUseUnit;

    /// <summary>
    /// The outer dialog that wraps this content; TwoPickIn sets it when it opens the dialog.
    /// </summary>
    public DialogBase ParentDialog{ get; set; }

    private void Start()
    {
        var text = Data.SystemText;

        ///////////////////// 文章 /////////////////////
        MainText.text = text.Get("Arena_0035");

        ///////////////////// TICKET /////////////////////
        TicketHaveTitle.text = text.Get("Arena_0037");
        TicketHaveNum.text = Data.ArenaActiveList.dataArray[0].ticketNum.ToString();
        TicketHaveUnit.text = text.Get("Common_0117");
        TicketButtonTitle.text = text.Get("Arena_0004");
        TicketButtonSubTitle.text = text.Get("Arena_0038");
        TicketButtonUseNum.text = Data.ArenaActiveList.dataArray[0].ticketCost.ToString();
        TicketButtonUseUnit.text = text.Get("Common_0117");

        ///////////////////// RUPY /////////////////////
        RupyHaveTitle.text = text.Get("Shop_0065");
        RupyHaveNum.text = PlayerStaticData.UserRupyCount.ToString();
        RupyHaveUnit.text = text.Get("Common_0120");
        RupyButtonTitle.text = text.Get("Arena_0036");
        RupyButtonSubTitle.text = text.Get("Shop_0062");
        RupyButtonUseNum.text = Data.ArenaActiveList.dataArray[0].rupyCost.ToString();
        RupyButtonUseUnit.text = text.Get("Common_0120");

        ///////////////////// CRYSTAL /////////////////////
        CrystalHaveTitle.text = text.Get("Shop_0064");
        CrystalHaveNum.text = PlayerStaticData.UserCrystalCount.ToString();
        CrystalHaveUnit.text = text.Get("Common_0116");
        CrystalButtonTitle.text = text.Get("Arena_0023");
        CrystalButtonSubTitle.text = text.Get("Shop_0061");
        CrystalButtonUseNum.text = Data.ArenaActiveList.dataArray[0].cost.ToString();
        CrystalButtonUseUnit.text = text.Get("Common_0116");

        // ボタン押下 無効条件確認
        if (Data.ArenaActiveList.dataArray[0].ticketCost > Data.ArenaActiveList.dataArray[0].ticketNum)
        {
            _SetButtonDisable(TicketButton, TicketButtonTitle);
        }
        if (Data.ArenaActiveList.dataArray[0].rupyCost > PlayerStaticData.UserRupyCount)
        {
            _SetButtonDisable(RupyButton, RupyButtonTitle);
        }
        if (Data.ArenaActiveList.dataArray[0].cost > PlayerStaticData.UserCrystalCount)
        {
            _SetButtonDisable(CrystalButton, CrystalButtonTitle);
        }
    }
    /// <summary>
    /// Turns the button off and greys its title label; zeroing the TweenColor duration applies the
    /// disabled color without a fade.
    /// </summary>
    protected void _SetButtonDisable(UIButton in_Button, UILabel in_Label)
    {
        in_Button.GetComponent<UIButton>().isEnabled = false;
        in_Label.color = LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
        in_Button.GetComponent<TweenColor>().duration = 0;
    }

    public void TicketInButtonCallBack()
    {
        // The held count is read at click time, so the confirmation shows current holdings.
        int haveValue = Data.ArenaActiveList.dataArray[0].ticketNum;

        var text = Data.SystemText;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);

        dialog.SetTitleLabel(text.Get("Arena_0005"));
        dialog.SetPanelDepth(CHECK_DIALOG_DEPTH);
        TwoPickBuyDialog TwoPickBuyDialog = Instantiate(BuyDialogObject).GetComponent<TwoPickBuyDialog>();
        dialog.SetObj(TwoPickBuyDialog.gameObject);
        TwoPickBuyDialog.SetTicketConfirmDialog(Data.ArenaActiveList.dataArray[0].ticketCost, haveValue);

        // Confirming closes the outer entry dialog and leaves for the two-pick scene.
        dialog.onPushButton1 = _InTwoPick;

        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(text.Get("Dia_Arena_003_Button"));
        dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;

        // The pay type is recorded as soon as the confirmation opens, so cancelling leaves TICKET
        // set until another choice overwrites it.
        TwoPickUI.mode = TwoPickUI.eARENA_MODE.TWOPICK;
        TwoPickUI.payType = TwoPickUI.eARENA_PAY.TICKET;
    }

    public void CrystalInButtonCallBack()
    {
        int haveValue = PlayerStaticData.UserCrystalCount;

        var text = Data.SystemText;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetTitleLabel(text.Get("Arena_0005"));
        dialog.SetPanelDepth(CHECK_DIALOG_DEPTH);
        TwoPickBuyDialog TwoPickBuyDialog = Instantiate(BuyDialogObject).GetComponent<TwoPickBuyDialog>();
        dialog.SetObj(TwoPickBuyDialog.gameObject);
        TwoPickBuyDialog.SetClystalConfirmDialog(Data.ArenaActiveList.dataArray[0].cost, haveValue);

        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(text.Get("Dia_Arena_004_Button"));
        dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;

        dialog.onPushButton1 = _InTwoPick;

        TwoPickUI.mode = TwoPickUI.eARENA_MODE.TWOPICK;
        // As with the ticket path, this is set before the player confirms.
        TwoPickUI.payType = TwoPickUI.eARENA_PAY.CRYSTAL;
    }

    public void RupyInButtonCallBack()
    {
        int haveValue = PlayerStaticData.UserRupyCount;

        var text = Data.SystemText;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetTitleLabel(text.Get("Arena_0005"));
        dialog.SetPanelDepth(CHECK_DIALOG_DEPTH);
        TwoPickBuyDialog TwoPickBuyDialog = Instantiate(BuyDialogObject).GetComponent<TwoPickBuyDialog>();
        dialog.SetObj(TwoPickBuyDialog.gameObject);
        TwoPickBuyDialog.SetRupyConfirmDialog(Data.ArenaActiveList.dataArray[0].rupyCost, haveValue);

        dialog.onPushButton1 = _InTwoPick;
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(text.Get("Dia_Arena_005_Button"));
        dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_DECIDE_TRANS;

        TwoPickUI.mode = TwoPickUI.eARENA_MODE.TWOPICK;
        TwoPickUI.payType = TwoPickUI.eARENA_PAY.RUPY;
    }

    protected void _InTwoPick()
    {
        // Closes the outer dialog first; throws if ParentDialog was never set.
        ParentDialog.CloseWithoutSelect();
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.TwoPick, null);
    }
}
