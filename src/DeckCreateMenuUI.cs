/*
 * Offers three ways to start a new deck: from scratch, by copying an existing deck, or from a deck
 * code looked up over the network. The copy and deck-code paths hand the starting deck to the edit
 * screen through DeckCardEditUI's static CopySrcDeckData and IsCreatedByBuilder before changing
 * the view scene, then call OnSelectFinally. While a copy or code dialog is open, the menu hides
 * itself through Visible and shows again if the dialog is cancelled. A deck code is requested with
 * GetDeckDataFromCodeTask, and after the success dialog closes a DeckData is built from
 * Data.DeckDataFromDeckCode.
 */
using Cute;
using System;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.DeckCardEdit;

/// <summary>
/// 新規デッキ作成メニュー
/// </summary>
public class DeckCreateMenuUI : MonoBehaviour
{
    /// <summary>
    /// デッキコードの入力最小文字数
    /// </summary>
    private const int DECK_CODE_LENGTH_MIN = 4;

    [SerializeField]
    private UIButton m_btnCreateNew;
    [SerializeField]
    private UIButton m_btnCopy;
    [SerializeField]
    private UIButton m_btnDeckCode;

    private DialogBase m_nameEditDialog;

    private string m_deckCode;

    private UIInput _deckCodeInput;

    public Action OnSelectFinally { get; set; }

    /// <summary>
    /// Write-only; hides or shows the menu by enabling the panel of this object's UIWidget, and
    /// does nothing when there is no widget or panel.
    /// </summary>
    private bool Visible
    {
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if(widget != null && widget.panel != null)
            {
                widget.panel.enabled = value;
            }
        }
    }

    private void Start()
    {
        UIEventListener.Get(m_btnCreateNew.gameObject).onClick = OnClickCreateNew;
        UIEventListener.Get(m_btnCopy     .gameObject).onClick = OnClickCopy;
        UIEventListener.Get(m_btnDeckCode .gameObject).onClick = OnClickDeckCode;
    }

    private void OnClickCreateNew( GameObject g )
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

        // Resets the shared static state that the copy and deck-code paths set, so none of it
        // carries over into a deck started from scratch.
        DeckCardEditUI.CopySrcDeckData = null;
        DeckCardEditUI.IsCreatedByBuilder = false;

        ClassSelectionPage.m_Mode = ClassSelectionPage.eMode.DeckEdit;
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.ClassSelectionPage);
        OnSelectFinally.Call();
    }

    private void OnClickCopy( GameObject g )
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

        GameMgr.GetIns().GetDataMgrIns().m_BattleType = DataMgr.BattleType.NONE;

        UIManager         manager = UIManager.GetInstance();
        DialogBase dialog  = manager.creatDeckWindow(this.gameObject, false, 0, false, Data.SystemText.Get("Card_0109"));

        //キャンセルした時は表示に戻すように
        dialog.OnCloseStart = () => { Visible = true; };

        // The chosen deck comes back through returnDeckSelect, which asks for confirmation before
        // anything is copied.
        UIManager.GetInstance().OnSelectDeck = returnDeckSelect;

        this.Visible = false;
    }

    private void OnClickDeckCode( GameObject g )
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);

        m_nameEditDialog = UIManager.GetInstance().CreateInputDialogClose(16,16,UIInput.KeyboardType.Default);
        m_nameEditDialog.InputAreaObjs.labels[2].text = Data.SystemText.Get("Card_0110");
        m_nameEditDialog.InputAreaObjs.labels[3].text = string.Empty;

        m_nameEditDialog.SetTitleLabel(Data.SystemText.Get("Card_0111"));

        // The return handler is named by string, so renaming returnCodeInput also needs this
        // literal changed.
        m_nameEditDialog.SetReturnMsg(this.gameObject, "returnCodeInput", string.Empty, string.Empty, string.Empty);

        m_nameEditDialog.SetPanelDepth(2000);

        // Closing without a choice brings the menu back, because it is hidden just below.
        m_nameEditDialog.onCloseWithoutSelect = () => { Visible = true; };
        // The first button starts disabled; OnChangeCodeInput enables it once enough characters
        // are typed.
        m_nameEditDialog.SetButtonDisable(true,false,false,false);

        Visible = false;

        // The length check is attached only if the dialog contains a UIInput; otherwise the first
        // button stays disabled.
        _deckCodeInput = m_nameEditDialog.GetComponentInChildren<UIInput>();
        if(_deckCodeInput != null)
        {
            _deckCodeInput.onChange.Add(new EventDelegate(OnChangeCodeInput));
        }
    }

    /// <summary>
    /// Looks the deck up in the default-deck dictionary or among custom decks, then shows a
    /// confirmation. Only pressing the first button copies it, closes the deck window and opens the
    /// edit scene.
    /// </summary>
    private void returnDeckSelect( int deckID ,bool isDefault,bool isBattleEnd)
    {
        var dataMgr = GameMgr.GetIns().GetDataMgrIns();
        DeckData deck = null;

        if( isDefault )
        {
            deck = dataMgr.m_DefaultDeckDataDict[deckID];
        }
        else
        {
            deck = dataMgr.GetCustomDeck_UsingDeckId(deckID);
        }

        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetTitleLabel(Data.SystemText.Get("Card_0121"));
        dialog.SetText(Data.SystemText.Get("Card_0112", deck.GetDeckName()));
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(Data.SystemText.Get("Card_0122"));
        dialog.onPushButton1 =
            () =>{
                DeckCardEditUI.CopySrcDeckData = deck;
                DeckCardEditUI.IsCreatedByBuilder = false;
                UIManager.GetInstance().closeDeckWindow();
                UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit);
                OnSelectFinally.Call();
            };
        dialog.SetPanelDepth(100);
    }

    /// <summary>
    /// Called by the input's onChange. A code of "abc" (3 characters) keeps the button disabled;
    /// "abcd" (4) enables it.
    /// </summary>
    public void OnChangeCodeInput()
    {
        m_nameEditDialog.SetButtonDisable(_deckCodeInput.value.Length < DECK_CODE_LENGTH_MIN ,false,false,false);
    }

    private void returnCodeInput()
    {
        // Reads the code from the dialog's first input label rather than from _deckCodeInput.
        m_deckCode = m_nameEditDialog.InputAreaObjs.labels[0].text;

        GetDeckDataFromCodeTask task = new GetDeckDataFromCodeTask();
        task.SetParameter( m_deckCode );
        // Both failure overloads are passed, one for each callback type. Either way only
        // OnSelectFinally is called and the scene does not change.
        StartCoroutine(Toolbox.NetworkManager.Connect(task, OnSuccessDeckCodeInfo, OnFailedDeckCodeInfo, OnFailedDeckCodeInfo) );
    }

    private void OnSuccessDeckCodeInfo(Cute.NetworkTask.ResultCode errorcode)
    {
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.SetTitleLabel(Data.SystemText.Get("Card_0142"));
        dialog.SetText(Data.SystemText.Get("Card_0115"));
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetPanelDepth(2000);
        // The scene change waits until the OK dialog starts closing.
        dialog.OnCloseStart = ChangeViewFromDeckCode;
    }

    private void OnFailedDeckCodeInfo(Cute.NetworkTask.ResultCode errorcode)
    {
        OnSelectFinally.Call();
    }

    private void OnFailedDeckCodeInfo(int errorcode)
    {
        OnSelectFinally.Call();
    }

    /// <summary>
    /// Builds a new deck from the clan and card ids held in Data.DeckDataFromDeckCode, with an
    /// empty name and marked complete and available. IsCreatedByBuilder is true here, unlike the
    /// copy path.
    /// </summary>
    private void ChangeViewFromDeckCode()
    {
        var deck = new DeckData();
        deck.SetDeckClassID(Data.DeckDataFromDeckCode.clan_id);
        deck.SetDeckName(string.Empty);
        deck.SetDeckSleeveID(1);//裏面固定
        deck.SetDeckIsComplete(true);
        deck.SetDeckIsAvailable(true);
        deck.SetCardIdList(Data.DeckDataFromDeckCode.card_ids.ToList());
        DeckCardEditUI.CopySrcDeckData = deck;
        DeckCardEditUI.IsCreatedByBuilder = true;
        UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit);
        OnSelectFinally.Call();
    }
}
