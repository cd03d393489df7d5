/*
 * Holds the buttons of the my page "other" menu and their press handlers. Init moves fourteen pool
 * buttons into a grid, lays them out, deactivates the pool object, and rebuilds
 * _enableOtherButtons as profile, ranking, then those fourteen; MyPageOtherButtonMove animates
 * them in that order. Each handler plays the decide sound and then opens a scene, dialog, web view
 * or URL, or starts a network task. Code input spans OnBtnCodeInput, OnChangeCodeInput,
 * ReturnCodeInput and OnSuccessCodeInput. The item history flow sends a task whose success
 * callback _DisplayItemHistory builds a scroll dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;


namespace Wizard {

public class MyPageOtherButtons : UIBase
{
	// 変数
	// ===============================================================================
	// private:

	[SerializeField]
	private GameObject _dialogNotificationMenu;
	[SerializeField]
	private GameObject _dialogRewardScroll;
	[SerializeField]
	private UILabel _labelVideoHosting;
	/// <summary>
	/// Init deactivates this object after moving the listed buttons out of it, so any button still
	/// parented under it is hidden.
	/// </summary>
	[SerializeField]
	private GameObject _buttonPool;
	/// <summary>
	/// Target parent for the buttons Init reparents; its Reposition call lays them out.
	/// </summary>
	[SerializeField]
	private UIGrid _girdButtons;

	// other pool buttons
	[SerializeField]
	private UIButton _btnProfile;
	[SerializeField]
	private UIButton _btnRanking;
	[SerializeField]
	private UIButton _btnSetting;
	[SerializeField]
	private UIButton _btnReplay;
	[SerializeField]
	private UIButton _btnHelp;
	[SerializeField]
	private UIButton _btnGameGuide;
	[SerializeField]
	private UIButton _btnItemsHistory;
	[SerializeField]
	private UIButton _btnAchievement;
	[SerializeField]
	private UIButton _btnData;
	[SerializeField]
	private UIButton _btnAccountConnect;
	[SerializeField]
	private UIButton _btnContact;
	[SerializeField]
	private UIButton _btnNotification;
	[SerializeField]
	private UIButton _btnSwitchLanguage;
	[SerializeField]
	private UIButton _btnVideoHosting;
	[SerializeField]
	private UIButton _btnCodeInput;
	[SerializeField]
	private UIButton _btnReturnTitle;
    [SerializeField]
    private UIButton _btnPortalSite;
    [SerializeField]
    private UIButton _btnOffcialSite;
	[SerializeField]
	private UIButton _btnShutdown;

	// 関数
	// ===============================================================================
	// プロパティ：
	public List<UIButton> _enableOtherButtons { get; private set; }
	// その他ボタンリスト

	public UIButton btnAcievement { get { return _btnAchievement; } }


	/// <summary>
	/// Overwritten on every press of the code button and read by the change and submit callbacks
	/// that this dialog registers.
	/// </summary>
	private DialogBase _dialogCodeInput;

	private UIInput _codeInput;
	/// <summary>
	/// Passed as both length arguments of the input dialog. OnChangeCodeInput keeps the first
	/// button disabled until the input reaches this length.
	/// </summary>
	private const int CODE_NUMBER_MAX = 16;


	// ===============================================================================
	// CALLBACK:
	
	// 使用準備
	private void Start()
	{
		_labelVideoHosting.text = VideoHostingUtil.GetVideoHostingSettingTitle();
	}

	public void Init()
	{
		// List order decides grid order and the order in _enableOtherButtons. The portal, official
		// site and shutdown buttons are not added.
		var complementButtons = new List<UIButton>();
		complementButtons.Add(_btnSetting);
		complementButtons.Add(_btnReplay);
		complementButtons.Add(_btnHelp);
		complementButtons.Add(_btnGameGuide);
		complementButtons.Add(_btnItemsHistory);
		complementButtons.Add(_btnAchievement);
		complementButtons.Add(_btnData);
		complementButtons.Add(_btnAccountConnect);
		complementButtons.Add(_btnContact);
		complementButtons.Add(_btnNotification);
		complementButtons.Add(_btnSwitchLanguage);
		complementButtons.Add(_btnVideoHosting);
		complementButtons.Add(_btnCodeInput);
		complementButtons.Add(_btnReturnTitle);

		for(int i=0; i<complementButtons.Count; i++)
		{
			// Setting transform.parent keeps each button's world position; the Reposition call
			// below then places the buttons in the grid.
			complementButtons[i].transform.parent = _girdButtons.transform;
		}
		_girdButtons.Reposition();

		_buttonPool.SetActive(false);


		if(_enableOtherButtons == null)
		{
			_enableOtherButtons = new List<UIButton>();
		}
		// Clearing first keeps a second Init from duplicating entries. Because the list object is
		// reused, MyPageOtherButtonMove sees the new contents through its stored reference.
		_enableOtherButtons.Clear();
		// Profile and ranking are not moved into the grid but lead the list, so they animate
		// first. The list ends with sixteen buttons.
		_enableOtherButtons.Add(_btnProfile);
		_enableOtherButtons.Add(_btnRanking);
		_enableOtherButtons.AddRange(complementButtons);
	}

	// ===============================================================================
	// protected:

	// プロフィールボタンが押された
	public void OnBtnProfile()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Profile, null);
	}

	// ランキングボタンが押された
	public void OnBtnRanking()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Ranking, null);
	}
	
	// 設定ボタンが押された
	public void OnBtnSetting()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		UIManager.GetInstance().createSetting(Dialog.Setting.SettingBase.Type.NORMAL);
	}

	// リプレイボタンが押された
	public void OnBtnReplay()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		var task = new ReplayInfoTask();
		task.SetParameter();
		// The callback does not inspect the result code; it opens the replay dialog whenever
		// Connect invokes it.
		StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, (Cute.NetworkTask.ResultCode r) =>
			{
				UIManager.GetInstance().CreateReplayDialog();
			}));
	}

	// ヘルプボタンが押された
	public void OnBtnHelp()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		UIManager.GetInstance().OpenWebView(UIManager.WebViewType.HELP, null);
	}

	// ゲームガイドボタンが押された
	public void OnBtnGameGuide()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		UIManager.GetInstance().CreateOpenURLWindow(UIManager.UrlType.GAME_GUIDE);
	}

	// アイテム購入・譲渡履歴ボタンが押された
	public void OnBtnItemHistory()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		var task = new Wizard.Scripts.Network.Task.ItemAcquireHistory.ItemAcquireHistoryInfoTask();
		task.SetParameter();
		// Unlike the replay request, this one passes explicit failure handlers, and the success
		// callback builds the history dialog.
		StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, _DisplayItemHistory, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode));
	}

	// 実績ボタンが押された
	public void OnBtnAchievement()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		// The achievement screen opens only if the utility invokes this callback after its own
		// check.
		VideoHostingUtil.CheckVideoHostingAndShowAchievement(() =>
		{
			AchievementImpl.instance.ShowAchievements();
		});
	}

	// データボタンが押された
	public void OnBtnData()
	{
		SystemText systemText = Data.SystemText;
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		// While a recording or publish is active, a privacy dialog is shown instead of the account
		// flow. OnBtnAccountConnect makes the same check.
		if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording() || SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising())
		{
			VideoHostingUtil.CreateDialogPrivacyAccount();
		}
		else
		{
			// Two-button confirm dialog. Only the first button gets a delegate, which opens
			// account creation with the OTHER display type.
			var dialog1 = UIManager.GetInstance().CreateDialogClose(false);
			dialog1.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);

			// 新規作成を押したときに呼ばれる
			var onClickOkEvent = new EventDelegate(() =>
				{
				UIManager.GetInstance().creatAccount (AccountBase.DisplayType.OTHER, AccountBase.TransitionOriginalScreen.OTHER);
				});

			dialog1.SetButtonDelegate(onClickOkEvent, null, null, null);
			// ダイアログのタイトル
			dialog1.SetTitleLabel(systemText.Get("Account_0001"));
			// OKボタンテキスト
			dialog1.SetButtonText(systemText.Get("Account_0089"), null, null);
			// テキスト
			dialog1.SetText(systemText.Get("Account_0040"), false);
			// サイズ
			dialog1.SetSize(DialogBase.Size.M);
		}
	}

	// アカウント連携ボタンが押された
	public void OnBtnAccountConnect()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording() || SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising())
		{
			VideoHostingUtil.CreateDialogPrivacyAccount();
		}
		else
		{
			CreateDialogAccountLink();
		}
	}

	/// <summary>
	/// Static, so it can be called without an instance of this menu. Its first button opens the
	/// account screen with the ACCOUNT display type instead of OTHER.
	/// </summary>
	public static void CreateDialogAccountLink()
	{
		SystemText systemText = Data.SystemText;

		var dialog3 = UIManager.GetInstance().CreateDialogClose(false);

		// 引き継ぎへを押したときに呼ばれる
		var onClickOkEvent = new EventDelegate(() =>
			{
			UIManager.GetInstance().creatAccount (AccountBase.DisplayType.ACCOUNT, AccountBase.TransitionOriginalScreen.OTHER);
			});

		dialog3.SetTitleLabel(systemText.Get("Account_0087"));
		dialog3.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		dialog3.SetButtonText(systemText.Get("Account_0084"), null, null);
		dialog3.SetButtonDelegate(onClickOkEvent, null, null, null);
		dialog3.SetText(systemText.Get("Account_0083"), false);
		dialog3.SetSize(DialogBase.Size.M);

	}

	// 問い合わせボタンが押された
	public void OnBtnContactSupport()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		UIManager.GetInstance().CreateSupportDialog();
	}

	// 通知ボタンが押された
	public void OnBtnNotification()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		var dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(Data.SystemText.Get("OtherTop_0014"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
		// A fresh copy of the notification menu prefab becomes the dialog's content on each press.
		var obj = Instantiate(_dialogNotificationMenu) as GameObject;
		dialog.SetObj(obj);
	}

	// 言語ボタンが押された
	public void OnBtnSwitchLanguage()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		StartCoroutine(SetupLauguageCoroutine());
	}

	/// <summary>
	/// The language dialog opens only after the current language setting has been fetched.
	/// Confirming it resets the software.
	/// </summary>
	private IEnumerator SetupLauguageCoroutine()
	{
		// 現在の言語設定を取得
		yield return StartCoroutine(Cute.Toolbox.NetworkManager._certification.GetLanguage(false));

		UIManager.GetInstance().CreateSwitchLanguageDialog(new System.Action(() =>
			{
				// リセット
				SoftwareReset.exec();
			}));
	}
	
	// タイトルへ戻ることボタンが押された
	public void OnBtnReturnTitle()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		SystemText systemText = Data.SystemText;

		var dialog = UIManager.GetInstance().CreateDialogClose(false);

		dialog.SetTitleLabel(systemText.Get("OtherTop_0026"));
		dialog.SetText(systemText.Get("OtherTop_0027"), false);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		dialog.SetButtonText(systemText.Get("OtherTop_0028"), null, null);

		// Only the first button resets; the cancel button keeps the dialog's default behaviour.
		dialog.onPushButton1 = () =>
		{
			// リセット
			SoftwareReset.exec();
		};
	}

	public void OnBtnVideoHosting()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		// If video hosting is unsupported, a notice dialog is shown instead of the settings.
		if (SingletonMonoBehaviour<VideoHostingManager>.instance.IsVideoHostingSupported())
		{
			VideoHostingUtil.CreateVideoHostingSetting();
		}
		else
		{
			VideoHostingUtil.CreateDialogNotSupported();
		}
	}

    public void OnBtnPortalSite()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        SystemText systemText = Data.SystemText;
		// Shows a URL dialog whose title and address both come from system text entries.
		UIManager.ShowDialogUrl(systemText.Get( "OtherTop_0030" ), Data.SystemText.Get( "URL_0002" ));
}

    public void OnBtnOffcialSite()
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

        SystemText systemText = Data.SystemText;
        string urlId = "URL_0014";
        // Same flow as the portal button, using a different title key and URL key.
        UIManager.ShowDialogUrl( systemText.Get( "OtherTop_0031" ), systemText.Get( urlId ));
	}
	
	// コード入力ボタンが押された
	public void OnBtnCodeInput()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		// The dialog is kept in a field because the change and submit callbacks below need it.
		_dialogCodeInput = UIManager.GetInstance().CreateInputDialogClose(CODE_NUMBER_MAX, CODE_NUMBER_MAX, UIInput.KeyboardType.Default);
		
		// Label slots 2 and 3 are written by index, so the input dialog must have at least four
		// labels.
		_dialogCodeInput.InputAreaObjs.labels[2].text = Data.SystemText.Get("OtherCode_0009");
		_dialogCodeInput.InputAreaObjs.labels[3].text = string.Empty;
		_dialogCodeInput.SetTitleLabel(Data.SystemText.Get("OtherCode_0005"));
		_dialogCodeInput.onPushButton1 = ReturnCodeInput;

		// The first button starts disabled and is enabled by OnChangeCodeInput.
		_dialogCodeInput.SetButtonDisable(true, false, false, false);
		
		_codeInput = _dialogCodeInput.GetComponentInChildren<UIInput>();
		// On each edit, the first button is disabled while the length is below 16. For example, 15
		// characters keep it disabled and 16 enable it.
		_codeInput.onChange.Add(new EventDelegate(OnChangeCodeInput));
	}

	// コード入力が変更された時
	private void OnChangeCodeInput()
	{
		// ボタンの状態変更
		_dialogCodeInput.SetButtonDisable(_codeInput.value.Length < CODE_NUMBER_MAX, false, false, false);
	}
	
	// コード入力処理
	private void ReturnCodeInput()
	{
		// The code is read from label slot 0 of the dialog's input area, not from _codeInput.
		string inputCodeStr = _dialogCodeInput.InputAreaObjs.labels[0].text;

		var task = new MyPageCodeInputTask();
		task.SetParameter(inputCodeStr);
		// Only a success callback is passed here.
		StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnSuccessCodeInput));
	}

	private void OnSuccessCodeInput(Cute.NetworkTask.ResultCode errorcode)
	{
		var dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(Data.SystemText.Get( "OtherCode_0011" ));
		dialog.SetText(Data.SystemText.Get( "OtherCode_0010" ), false);
		dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
		// Pressing OK fetches the mail top data and switches to the Mail scene when that request
		// calls back.
		dialog.onPushButton1 = () =>
			{
				var task = GameMgr.GetIns().GetMailTopTask();
				task.SetParameter();
				StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, (Cute.NetworkTask.ResultCode result) =>
					{
						UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.Mail, null);
					}));
			};
	}
	
	// ゲーム終了ボタンが押された
	public void OnBtnShutdown()
	{
		GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

		// Quits the application directly, with no confirm dialog.
		Application.Quit();
	}
	
	// アイテム取得履歴を表示する
	private void _DisplayItemHistory(Cute.NetworkTask.ResultCode result)
	{
		// ダイアログ
		var dialog = UIManager.GetInstance().CreateDialogClose(false);
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel(Data.SystemText.Get("Mail_0050"));
		
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);

		// Called before the list is created so that the loading overlay is gone when the dialog
		// appears.
		UIManager.GetInstance().closeInSceneCenterLoading();		// ダイアログ表示時にアイテムリストをすべてLoadするため、受け取った時点でドラクエローディングを終了させる

		var obj = Instantiate(_dialogRewardScroll) as GameObject;
		dialog.SetObj(obj);

		var dialogScroll = obj.GetComponent<DialogRewardScroll>();

		// リソースハンドラを設定する
		var resourceHandler = this.gameObject.AddMissingComponent<ResourceHandler>();
		// AddMissingComponent reuses a handler that is already on this object, or adds a new one
		// if there is none.
		dialogScroll.Handler = resourceHandler;

		// Histories comes from the data filled by the item history task that triggered this
		// callback.
		dialogScroll.CurrentList = Data.ItemAcquireHistoryInfo.Histories;
		
		// Called after CurrentList is set so the scroll view is rebuilt from the new list.
		dialogScroll.resetScrollWrap();

		// 閉じた時のリソースの解放
		dialog.OnClose = () => {
			// Unloads the handler's resources and removes the component when the dialog closes, so
			// the next open starts with a fresh handler.
			resourceHandler.UnloadAll();
			Destroy(resourceHandler);
		};
	}
}
}
