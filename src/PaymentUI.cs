/*
 * Shows the payment flow's result dialogs and the loading indicator in the centre of the scene.
 * Each result method looks up its texts by ID in Wizard.Data.SystemText and passes them to
 * createNewDialog, which builds a dialog with only an OK button at a fixed panel depth.
 * StartLoading can also start the PaymentImpl timer. StopLoading always stops that timer before it
 * closes the indicator, so the two calls are meant to be used in pairs.
 */
using UnityEngine;

public class PaymentUI
{
	public PaymentUI() {}

	/*!***************************************************
	 * @param null
	 * @biref	御礼メッセージを出す
	 *****************************************************/
	public void PurchaseFinished(string name = "", int amount = 0, int sum = 0)
	{
		// A null or empty name is replaced by the Common_0201 text, which then goes into the
		// Shop_0022 thank-you message as its only argument.
		if (string.IsNullOrEmpty(name)) {
			name = Wizard.Data.SystemText.Get("Common_0201");
		}
		
		string strMessage = Wizard.Data.SystemText.Get("Shop_0022", new string[]{name});
		
		// The title is passed as an empty string, so createNewDialog leaves the title label unset
		// and the dialog shows only the message.
		createNewDialog(string.Empty, strMessage, DialogBase.Size.S);
	}

	//***********************************************************
	/*!**
	 * @brief		購入失敗時のメッセージを出す
	 * [text_id]	Shop_0084	決済処理に失敗しました。
	 */
	public void PurchaseFailed(string name = "", int amount = 0, int sum = 0)
	{
		Wizard.SystemText st = Wizard.Data.SystemText;
		// The failure and cancel dialogs share the Shop_0025 title and differ only in the message
		// ID.
		string strTitle		= st.Get("Shop_0025");
		string strMessage	= st.Get("Shop_0084");

		createNewDialog(strTitle, strMessage, DialogBase.Size.S);
	}
	
	//***********************************************************
	/*!**
	 * @brief		購入がキャンセル時のメッセージを出す
	 * [text_id]	Shop_0085	決済処理がキャンセルされました。
	 */
	public void PurchaseCancelled(string name = "", int amount = 0, int sum = 0)
	{
		Wizard.SystemText st = Wizard.Data.SystemText;
		string strTitle		= st.Get("Shop_0025");
		string strMessage	= st.Get("Shop_0085");

		createNewDialog(strTitle, strMessage, DialogBase.Size.S);
	}

	//***********************************************************
	/**!
	 * @brief		タイムアウト時のメッセージを出す
	 * [text_id]	Shop_0086	通信に失敗しました。通信環境の良い場所で、もう一度お試しください。
	 */
	public void PurchaseTimeOut(string message = "", string title = "", DialogBase.Size size = DialogBase.Size.M)
	{
		Wizard.SystemText st = Wizard.Data.SystemText;
		// Each empty or null argument falls back separately, so a caller can override just the
		// message and keep the default title. The default size here is M, while the other result
		// dialogs use S.
		if (string.IsNullOrEmpty(title)) {
			title = st.Get("Shop_0025");
		}
		if (string.IsNullOrEmpty(message)) {
			message = st.Get("Shop_0086");
		}
		
		createNewDialog(title, message, size);
	}

	//***********************************************************
	/**!
	 * @brief		ローディングを開始(プログレスを再生)する
	 */
	public void StartLoading(bool useTimeCount = false)
	{
		// The PaymentImpl timer runs only when the caller asks for it; without it the indicator
		// stays until StopLoading is called.
		if (useTimeCount)
		{
			// ローディングタイマーを開始させる
			PaymentImpl.GetInstance().StartTimeCount();
		}
		
		// ローディングを画面中央に出す
		UIManager.GetInstance().createInSceneCenterLoading(/*disableWarning*/false, /*screenFade*/false, /*adjustZPos*/true);
	}

	//***********************************************************
	/**!
	 * @brief		ローディングを停止(プログレスを停止＋戻る)する
	 */
	public void StopLoading()
	{
		// The timer is stopped on every call, even when StartLoading ran without it, so this call
		// is harmless to repeat.
		PaymentImpl.GetInstance().StopTimeCount();	// ローディングタイマーを止める
		UIManager.GetInstance().closeInSceneCenterLoading(/*screenFade*/true);
	}

	//***********************************************************
	/**!
	 * @brief		OKボタンのみのダイアログを作成して表示する
	 */
	private static void createNewDialog(string title, string message, DialogBase.Size size = DialogBase.Size.M)
	{
		// 新ダイアログを作成する
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(/*touchExit*/false);
		
		// With only an OK button, the dialog gives no choice and just closes.
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);	// OKボタンのみのレイアウトを指定
		
		// タイトルが存在しない場合はタイトルをセットしない
		if (title != string.Empty) {
			dialog.SetTitleLabel(title);
		}
		dialog.SetText(message);
		dialog.SetSize(size);
		// Every dialog from this class gets the same depth, so one opened later does not draw
		// above an earlier one because of its depth.
		dialog.SetPanelDepth(3000);
	}
	
	public string GetText(string text_id)
	{
		// The empty starting value is always overwritten by the lookup result.
		string strRet = string.Empty;
		Wizard.SystemText systemText = Wizard.Data.SystemText;
		strRet = systemText.Get(text_id);
		
		return strRet;
	}
}
