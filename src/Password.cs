/*
 * Drives a two-mode password screen in which DisplayIssue and DisplayInput switch between an issue
 * mode and an input mode. Each mode refills the info, entry and button labels and disables the
 * button of the mode already shown. The main button's behaviour is held in Onclick: in issue mode
 * it is null, so ClickButton only plays the decide sound, and in input mode it opens a
 * confirmation dialog. Text typed on the on-screen keyboard is picked up by polling in Update.
 */
using System;
using UnityEngine;
using Wizard;

public class  Password : UIBase {
	#region variables
	// --------------------------------------------------------
	[SerializeField] UIButton	IssueButton;
	[SerializeField] UIButton	InputButton;
	// --------------------------------------------------------
	[SerializeField] UILabel	EntryText;
	[SerializeField]	UILabel	InfoText;

	[SerializeField] UILabel	ButtonLabel;

	[SerializeField] UILabel	IssueLabel;
	[SerializeField] UILabel	InputLabel;
	// --------------------------------------------------------
	private Action	Onclick;

	private bool m_isPlaySe;

	private TouchScreenKeyboard m_keyboard;
	#endregion variables

	#region methods
	public override void onFirstStart() {
		base.onFirstStart();
		
		SystemText text = Data.SystemText;

		UIManager.GetInstance().creatTopBar(base.gameObject, text.Get("OtherTop_0004"), UIManager.ViewScene.MyPage);

		IssueLabel.text	= text.Get("OtherPassword_0008");
		InputLabel.text	= text.Get("Common_0026");
		
		// The toggle sound is silenced for the initial DisplayIssue call, so opening the screen
		// makes no click, and is turned back on afterwards.
		m_isPlaySe		= false;

		// ---------------------------------------------
		DisplayIssue();
		// ---------------------------------------------
		
		m_isPlaySe		= true;
		
	}
	
	protected override void onOpen() {
		base.onOpen ();
		UIManager .GetInstance().OnReadyViewScene();
	}

	public override bool IsUseCommonBackground()
	{
		return true;
	}
	
	public void Update() {
		// This runs every frame. The keyboard reference is dropped once the keyboard is done, so a
		// finished keyboard is handled once, and canceled or empty input leaves the entry label
		// unchanged.
		if (m_keyboard != null && m_keyboard.done) {
			if (!m_keyboard.wasCanceled && !string.IsNullOrEmpty (m_keyboard.text))
				EntryText.text				=m_keyboard.text;
			m_keyboard							= null;
		}
	}

	public void DisplayIssue() {
		IssueButton.isEnabled			= false;
		InputButton.isEnabled			= true;
		if(m_isPlaySe) GameMgr.GetIns().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_TOGGLE_ON);
		
		SystemText		text			= Data.SystemText;
		InfoText.text					=text.Get( "OtherPassword_0001")	+ "\n" + text.Get( "OtherPassword_0002");
		EntryText.text					=text.Get( "OtherPassword_0003");
		ButtonLabel.text				=text.Get( "OtherPassword_0008");
		Onclick							= null;
	}

	public void DisplayInput() {
		IssueButton.isEnabled			= true;
		InputButton.isEnabled			= false;
		GameMgr.GetIns().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_TOGGLE_ON);

		SystemText		text			= Data.SystemText;
		InfoText.text					=text.Get( "OtherPassword_0001")	+ "\n";
		
		// This is NGUI inline colour markup, so the two text lines appended after it are drawn in
		// that colour.
		InfoText.text					+= "[ffca45]";
		InfoText.text					+=text.Get( "OtherPassword_0004")	+ "\n";
		InfoText.text					+=text.Get( "OtherPassword_0005");
		
		EntryText.text					=text.Get( "OtherPassword_0006");
		ButtonLabel.text				=text.Get( "Common_0003");
		
		// Runs when ClickButton is pressed in input mode and captures the text table fetched
		// above.
		Onclick							= delegate() 
		{
			DialogBase dialog 			= UIManager .GetInstance().CreateDialogClose(false);
			dialog.SetText(text.Get( "OtherPassword_0007"),false);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
			dialog.SetButtonText(text.Get( "Common_0001"));
		};
	}

	// キーボードの表示を開く
	public void OpenKeyboard() {
		TouchScreenKeyboard keyboard			= TouchScreenKeyboard.Open ("",TouchScreenKeyboardType.Default);
		m_keyboard								= keyboard;
	}
	
	public void ClickButton() {
		if (Onclick != null) {
			Onclick ();
		} else {
			// ノーマルのYESタップの場合はここに
			GameMgr.GetIns().GetSoundMgrIns ().PlaySe (Se.TYPE.SYS_BTN_DECIDE);
		}
	}
	#endregion methods
}
