/*
 * Implements the network layer's UI hooks: the loading spinner, system text lookup, scene changes
 * and every network error dialog. One shared instance carries keepLastRequest. The retry and
 * MyPage dialogs set it while they are open and clear it on close, so a second error cannot stack
 * another of them. The dialogs built by hand share the same size, depth and disabled fade button,
 * close the in-scene loading first, and name their button messages for the network manager's game
 * object. All other errors go to Dialog.Create, keyed by a result code or a string key.
 */
using Cute;
using Wizard.ErrorDialog;

namespace Wizard
{
	public class NetworkUI : INetworkUI
	{
		/// <summary>
		/// Created on the first GetInstance call and reused afterwards, so every caller shares one
		/// keepLastRequest flag.
		/// </summary>
		private static NetworkUI instance = null;
		/// <summary>
		/// Panel depth given to every dialog built by hand in this class.
		/// </summary>
		const int DEAPTH = 6000;
		/// <summary>
		/// True while a retry or MyPage error dialog is open. The methods that open those dialogs
		/// return early while it is set, and the title-bound dialogs reset it to false.
		/// </summary>
		public bool keepLastRequest;

		public NetworkUI()
		{
			this.keepLastRequest = false;
		}

		public static NetworkUI GetInstance()
		{
			if (instance == null)
			{
				instance = new NetworkUI();
			}
			return instance;
		}

		public bool IsKeepLastRequest()
		{
			return this.keepLastRequest;
		}

		public void SetKeepLastRequest(bool flag)
		{
			this.keepLastRequest = flag;
		}

		public void StartLoading(bool notEditor)
		{
			UIManager uiManager = UIManager.GetInstance();
			if (notEditor == true)
			{
				uiManager.createInSceneCenterLoading(true, false, false);
			}
			else
			{
				uiManager.createInSceneCenterLoading(true, false, false);
			}
		}

		public void StopLoading()
		{
			UIManager uiManager = UIManager.GetInstance();
			uiManager.closeInSceneCenterLoading(false);
		}

		/// <summary>
		/// Looks the code up in the system text and falls back to the code itself when the result
		/// is null or empty. A missing key such as System_0012 therefore still shows as System_0012
		/// rather than as a blank label.
		/// </summary>
		public string GetText(string code)
		{
			string retText = string.Empty;

			SystemText systemText = Data.SystemText;
			retText = systemText.Get(code);

			// 見つからなかったらコードを表示する
			if (string.IsNullOrEmpty(retText))
			{
				retText = code;
			}

			return retText;
		}

		public void GoToMypage()
		{
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.MyPage, null);
		}

		public void SoftwareRest()
		{
			SoftwareReset.exec();
		}

		/// <summary>
		/// Opens a dialog with a blue and a gray button whose messages are Retry and ReturnToTitle.
		/// It does nothing while another guarded dialog is open.
		/// </summary>
		public void OpenRetryAndToTitleErrorPopUp(string title, string message, string errorCode)
		{
			// The flag is set before the dialog is built, so an error arriving now returns here
			// instead of opening a duplicate. Only OnClose clears the flag again.
			if (this.keepLastRequest == true) { return; }

			this.keepLastRequest = true;

			// INゲーム状態等はローディングを閉じる
			UIManager.GetInstance().closeInSceneCenterLoading(true);

			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
			dialog.SetFadeButtonEnabled(false);
			dialog.SetSize(DialogBase.Size.M);
			dialog.SetPanelDepth(DEAPTH);
			dialog.SetTitleLabel(title);
			dialog.SetText(message);
			// Names Retry and ReturnToTitle as the messages for the network manager's game object;
			// the button texts that follow are given in the same order.
			dialog.SetReturnMsg(Toolbox.NetworkManager.gameObject, "Retry", "ReturnToTitle", string.Empty, string.Empty);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
			dialog.SetButtonText(GetText("System_0012"), GetText("System_0006"));
			// Only the second button gets the cancel-transition click sound.
			dialog.ClickSe_Btn2 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
			dialog.SetVisibleContactButton(true, errorCode);

			// Clearing the flag on close lets the guarded dialogs open again. If OnClose never
			// runs, later retry and MyPage errors open nothing.
			dialog.OnClose = () =>
			{
				this.keepLastRequest = false;
			};
		}

		/// <summary>
		/// Uses the same guard as the retry dialog, but has a single gray button whose message is
		/// GoToMypage.
		/// </summary>
		public void OpenGoToMypageErrorPopUp(string title, string message, string errorCode)
		{
			if (this.keepLastRequest == true) { return; }

			this.keepLastRequest = true;
			UIManager uiManager = UIManager.GetInstance();

			// INゲーム状態等はローディングを閉じる
			uiManager.closeInSceneCenterLoading(true);

			DialogBase dialog = uiManager.CreateDialogClose();
			dialog.SetFadeButtonEnabled(false);
			dialog.SetSize(DialogBase.Size.M);
			dialog.SetPanelDepth(DEAPTH);
			// Only string.Empty is replaced with the Error_0002 and System_0011 defaults; a null
			// title or message is passed on unchanged.
			dialog.SetTitleLabel(title == string.Empty ? GetText("Error_0002") : title);
			dialog.SetText(message == string.Empty ? GetText("System_0011") : message);
			dialog.SetReturnMsg(Toolbox.NetworkManager.gameObject, "GoToMypage", string.Empty, string.Empty, string.Empty);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
			dialog.SetButtonText(GetText("System_0010"));
			dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
			dialog.SetVisibleContactButton(true, errorCode);
			dialog.OnClose = () =>
			{
				this.keepLastRequest = false;
			};
		}

		/// <summary>
		/// Clears the flag instead of checking it, so this dialog always opens, even over a guarded
		/// one, and no OnClose reset is needed.
		/// </summary>
		public void OpenGoToTitleErrorPopUp(string title, string message, string errorCode)
		{
			this.keepLastRequest = false;
			UIManager uiManager = UIManager.GetInstance();

			// INゲーム状態等はローディングを閉じる
			uiManager.closeInSceneCenterLoading(true);

			DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
			dialog.SetFadeButtonEnabled(false);
			dialog.SetSize(DialogBase.Size.M);
			dialog.SetPanelDepth(DEAPTH);
			dialog.SetTitleLabel(title);
			dialog.SetText(message);
			dialog.SetReturnMsg(Toolbox.NetworkManager.gameObject, "ReturnToTitle", string.Empty, string.Empty, string.Empty);
			// Compares the title with the System_0022 text to choose the single OK layout. Any
			// other title gets one gray button labelled with the System_0006 text.
			if (title == GetText("System_0022"))
			{
				// アプリバージョン古いとき
				dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
			}
			else
			{
				dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
				dialog.SetButtonText(GetText("System_0006"));
				dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
			}
			dialog.SetVisibleContactButton(true, errorCode);
		}

		/// <summary>
		/// These three methods pass the result code straight to Dialog.Create and leave
		/// keepLastRequest unchanged.
		/// </summary>
		public void OpenCloseOnlyErrorPopUp(int resultCode)
		{
			ErrorDialog.Dialog.Create(resultCode);
		}

		public void OpenAccountBlockErrorPopUp(int resultCode)
		{
			ErrorDialog.Dialog.Create(resultCode);
		}

		public void OpenOtherServerErrorPopUp(int resultCode)
		{
			ErrorDialog.Dialog.Create(resultCode);
		}

		/// <summary>
		/// ルーピー足りない
		/// </summary>
		public void OpenGotoStoreErrorPopup()
		{
			SystemText systemText = Data.SystemText;

			// Looks up the data for code 204 to reuse its BodyId, then replaces the body with that
			// text, filled in with the System_0015 text.
			int errorCode = 204;	// ルーピー足りない
			ErrorDialog.Data data = ErrorDialog.Dialog.FindData(errorCode);
			DialogBase dialog = ErrorDialog.Dialog.Create(errorCode);
			dialog.SetText(systemText.Get(data.BodyId, systemText.Get("System_0015")));
		}

		/// <summary>
		/// 再試行失敗
		/// </summary>
		public void OpenRetryFailErrorPopup()
		{
			// Clears the guard so later errors can open dialogs again. It then opens the fade and
			// closes the loading so that neither covers this dialog.
			this.keepLastRequest = false;

			// もしフェード中なら消す
			UIManager.GetInstance().CreatFadeOpen(null);

			// INゲーム状態等はローディングを閉じる
			UIManager.GetInstance().closeInSceneCenterLoading(true);

			// Passing false hides the close button, so the single gray button that sends
			// ReturnToTitle is the only button shown.
			DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);	// 閉じるボタンは表示しない
			dialog.SetFadeButtonEnabled(false);
			dialog.SetSize(DialogBase.Size.M);
			dialog.SetPanelDepth(DEAPTH);
			dialog.SetTitleLabel(GetText("Error_0002"));
			dialog.SetText(GetText("System_0018"));
			dialog.SetReturnMsg(Toolbox.NetworkManager.gameObject, "ReturnToTitle", string.Empty, string.Empty, string.Empty);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
			dialog.SetButtonText(GetText("System_0006"));
			dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
		}

		/// <summary>
		/// タイムアウト
		/// </summary>
		public void OpenTimeOutErrorPopUp()
		{
			// Like OpenSessionErrorPopUp, these string-key methods leave keepLastRequest
			// unchanged.
			ErrorDialog.Dialog.Create("TIMEOUT");
		}

		/// <summary>
		/// HTTPステータスがエラー
		/// </summary>
		public void OpenHttpStatusErrorPopUp()
		{
			ErrorDialog.Dialog.Create("COMMUNICATION");
		}

		/// <summary>
		/// リソースバージョンの不整合
		/// </summary>
		public void OpenResourceVersionUpPopUp()
		{
			ErrorDialog.Dialog.Create("RES_VERSION_UP");
		}

		/// <summary>
		/// セッションエラー
		/// </summary>
		public void OpenSessionErrorPopUp()
		{
			ErrorDialog.Dialog.Create(201);
		}

		/// <summary>
		/// サーバーエラーハンドリング対象かどうか
		/// </summary>
		public bool isCloseDialogGroupError(int resultCode)
		{
			return NetworkDefine.IsCloseOnlyDialogError(resultCode);
		}

		/// <summary>
		/// 緊急メンテ関係
		/// </summary>
		public void OpenAllMaintenancePopUp(int resultCode, string endTime)
		{
			SystemText systemText = Data.SystemText;

			// A null or empty end time shows the URGENCY_MAINTENANCE dialog with the Common_0118
			// text in its body. Otherwise the dialog for resultCode shows endTime converted to
			// local time in the long time-date format.
			if(string.IsNullOrEmpty(endTime))
			{
				string key = "URGENCY_MAINTENANCE";	// 緊急メンテ
				ErrorDialog.Data data = ErrorDialog.Dialog.FindData(key);
				DialogBase dialog = ErrorDialog.Dialog.Create(key);
				dialog.SetText(systemText.Get(data.BodyId, systemText.Get("Common_0118")));
			}
			else
			{
				ErrorDialog.Data data = ErrorDialog.Dialog.FindData(resultCode);
				DialogBase dialog = ErrorDialog.Dialog.Create(resultCode);
				dialog.SetText(systemText.Get(data.BodyId, ConvertTime.ToLocal(endTime, ConvertTime.FORMAT.TIME_DATE_LONG)));
			}
		}

		/// <summary>
		/// 個別厳格ケドメイン関係
		/// </summary>
		public void OpenStrictServerErrorPopUp(int resultCode)
		{
			ErrorDialog.Dialog.Create(resultCode);
		}

		/// <summary>
		/// 個別機能メンテ関連
		/// </summary>
		public void OpenEachFunctionMaintenancePopUp(int resultCode)
		{
			ErrorDialog.Dialog.Create(resultCode);
		}

		/// <summary>
		/// ソーシャルとの通信エラー
		/// </summary>
		public void OpenSocialServiceNoResponseErrorPopup()
		{
			SystemText systemText = Data.SystemText;
			string key = "SOCIAL_SERVICE_NO_RESPONSE";
			DialogBase dialog = ErrorDialog.Dialog.Create(key);
			// The service name from SocialServiceUtility is put into the
			// SOCIAL_SERVICE_NO_RESPONSE body after the dialog has been created.
			string service = SocialServiceUtility.GetSocialServiceName();
			ErrorDialog.Data data = ErrorDialog.Dialog.FindData(key);

			dialog.SetText(systemText.Get(data.BodyId, service));
		}
	}
}
