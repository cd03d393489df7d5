/*
 * Requires agreement to the terms and then the privacy policy, each in its own web view. Only
 * accepting both saves the flag, and that flag alone makes IsFinished true, so the step is skipped
 * on later launches. Declining or closing either view cancels the startup sequence.
 */
using Cute;
using System;
using UnityEngine;

namespace Wizard.Title
{
	public class TOSAgreement : ITitleProc
	{
		public bool IsFinished { get { return PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.TOS_PRIVACYPOLICY_AGREED); } }
		public bool IsCanceled { get; private set; }
		
		public void Start()
		{
			Display_TOS_PrivacyPolicy();
		}
		
		private void Display_TOS_PrivacyPolicy()
		{
			// Accepting the terms saves nothing itself. It only opens the privacy policy view.
			DisplayWebView(UIManager.WebViewType.TOS, new Action(DisplayPrivacyPolicy));
		}
		
		private void DisplayPrivacyPolicy()
		{
			DisplayWebView(UIManager.WebViewType.PRIVACY_POLICY, new Action(() =>
	       {
				PlayerPrefsWrapper.SetBool(PlayerPrefsWrapper.TOS_PRIVACYPOLICY_AGREED, true);
			}));
		}
		
		private void DisplayWebView(UIManager.WebViewType webViewType, Action onDegreed)
		{
			//Tosは全端末で表示は必須になってる
			var systemText = Data.SystemText;
			var dialog = UIManager.GetInstance().OpenWebView(webViewType);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
			dialog.SetButtonText(systemText.Get("Title_0022"), systemText.Get("Title_0023"), null);
			
			dialog.onPushButton1 = () =>
			{
				onDegreed.Invoke();
			};
			dialog.onPushButton2 = Cancel;
			dialog.onCloseWithoutSelect = Cancel;
		}
		
		void Cancel()
		{
			IsCanceled = true;
		}
	}
}
