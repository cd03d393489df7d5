/*
 * Runs the consent dialog shown before sharing match videos to the video site. Start wires the
 * agree toggle, two link buttons and an agree button, and sets their texts. SetParent then hooks
 * the host dialog's first and second buttons and disables the first one. Ticking the toggle
 * enables that button. Pressing it with consent given stores the agreement flag, checks the
 * video-sharing tips and opens the sharing settings.
 */
using System;
using UnityEngine;
using Wizard;

public class VideoHostingNicoNicoNotification : MonoBehaviour
{
    [SerializeField] private UIToggle _toggleAgree;
    [SerializeField] private UIButton _buttonNicoNico;
    [SerializeField] private UIButton _buttonNicoNama;
    [SerializeField] private UIButton _buttonAgree;
    [SerializeField] private UILabel _buttonLabelNicoNico;
    [SerializeField] private UILabel _buttonLabelNicoNama;
    [SerializeField] private UILabel _buttonLabelAgree;
    [SerializeField] private UILabel _labelDialogBody;
    private DialogBase _parent;
    /// <summary>
    /// Mirrors the toggle's last value; the OK handler proceeds only when it is true.
    /// </summary>
    private Boolean _isNicoNicoAgree;

    /// <summary>
    /// Start is called just before any of the Update methods is called the
    /// first time.
    /// </summary>
    private void Start()
    {
        SystemText systemText = Data.SystemText;

        // イベントハンドラの登録
        _toggleAgree.onChange.Add(new EventDelegate(OnClickNicoNicoNotificationAgree));
        _buttonNicoNico.onClick.Add(new EventDelegate(OnClickNicoNico));
        _buttonNicoNama.onClick.Add(new EventDelegate(OnClickNicoNama));
        _buttonAgree.onClick.Add(new EventDelegate(OnClickNicoNicoNotificationAgreeButton));
        
        // テキストを設定する
        _buttonLabelNicoNico.text = systemText.Get("VideoHosting_0034");
        _buttonLabelNicoNama.text = systemText.Get("VideoHosting_0035");
        _buttonLabelAgree.text    = systemText.Get("Title_0015");
        _labelDialogBody.text     = systemText.Get("VideoHosting_0036");
    }

    public void SetParent( DialogBase parent )
    {
        this._parent = parent;
        // The first button starts disabled and stays so until the toggle is ticked.
        this._parent.SetButtonDisable( true, false, false, false );
        this._parent.onPushButton1 += OnClickNicoNicoNotificationOK;
        this._parent.onPushButton2 += OnNotificationClose;
    }

    private void OnClickNicoNico()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        // Each link button plays a decide sound and asks the manager for a URL window of its own
        // type.
        UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.NICONICO);
    }
    
    private void OnClickNicoNama()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
        UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.NICONICO_PUBLISH);
    }
    
    private void OnClickNicoNicoNotificationAgree()
    {
        // Reads the toggle through UIToggle.current. The next line uses _parent, so SetParent must
        // run before the toggle changes.
        this._isNicoNicoAgree = UIToggle.current.value;
        this._parent.SetButtonDisable(!this._isNicoNicoAgree, false, false, false);
    }
    
    private void OnClickNicoNicoNotificationAgreeButton()
    {
        // The agree button only plays a sound: decide when consent is given, cancel otherwise.
        GameMgr.GetIns().GetSoundMgrIns().PlaySe((this._isNicoNicoAgree) ? Se.TYPE.SYS_BTN_DECIDE : Se.TYPE.SYS_BTN_CANCEL);
    }

	/// <summary>
	/// ニコニコ動画への投稿のダイアログから
	/// 「動画作成を依頼」ボタンから呼ばれる
	/// </summary>
	public void OnClickNicoNicoNotificationOK()
	{
        // Without consent nothing is saved or opened.
        if (this._isNicoNicoAgree)
        {
            VideoHostingUtil.SetOptionFlagFromPlayerPrefs(VideoHostingUtil.Option.NicoNicoNotificationAgreement, true);
            
			UIManager.GetInstance().CheckFirstTips(FirstTips.TipsType.VideoSharing);

            // ニコニコ外部投稿機能の設定画面を呼び出す
            VideoHostingUtil.CreateVideoHostingSetting();
        }
	}

	/// <summary>
	/// ニコニコ動画への投稿のダイアログの
	///「閉じる」が押されたとき呼ばれる
	/// </summary>
	public void OnNotificationClose()
    {
        // Only the reference is dropped; the handlers added to the dialog stay attached.
        this._parent = null;
    }
}
