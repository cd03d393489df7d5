/*
 * Sets up the account transfer screen: on Awake it fills button and text labels from SystemText,
 * shows the Google button, hides the Game Center button and asks the button grid to lay out again.
 * Each social button's label depends on whether its account type is in
 * GameStartCheckTask.IsSocialAccountDataTransSet. SetDisplayType, called from outside, then picks
 * between the transfer code view and the code input view by switching the serialized containers on
 * and off.
 */
using UnityEngine;
using System;
using static Wizard.Data;
using Cute;

namespace Wizard {
	public class AccountBase : MonoBehaviour {
		[SerializeField] private GameObject TransferContainer;  // 引き継ぎコード表示画面
		[SerializeField] private GameObject InputContainer;     //InputBox表示画面
		[SerializeField] private GameObject TopContainer;       // ボタン表示の上にある引引き継ぎコードの説明文表示用コンテナ
		[SerializeField] private GameObject TitleContainer;		// アカウント引き継ぎ文字表示用のコンテナ
		[SerializeField] private GameObject OtherContainer;		// ボタンの下の説明文字表示用のコンテナ

		private DisplayType m_DisplayType; // 画面の表示状態 初期値は"NONE"

		public enum TransitionOriginalScreen
		{
			TITLE = 0,
			OTHER,
		}

		public enum DisplayType
		{
			NONE = 0,
			TITLE,		// 引き継ぎコード表示画面_タイトル画面から
			OTHER,		// 引き継ぎコード表示画面_その他画面から
			ACCOUNT,	// 引き継ぎコード表示画面_アカウント引き継ぎ画面から
			GETCODE		// 引き継ぎコード入力画面
		}

		[SerializeField] private UIGrid ButtonGrid; // ボタングリッド

		[SerializeField] public NguiObjs BtnTransferCode;			// 引き継ぎコード表示ボタン
		[SerializeField] public NguiObjs BtnGameCenter;				// ゲームセンターボタン
		[SerializeField] public NguiObjs BtnGoogle;					// グーグルボタン
		[SerializeField] public NguiObjs BtnFaceBook;				// フェイスブックボタン
		[SerializeField] public NguiObjs ButtonOpenPrivacyPolicy;	// プライバシーポリシー開くボタン

		// InputBox
		[SerializeField] public UIInput UserInputArea;	// 引き継ぎコード入力箇所

		// プライバシーポリシーチェックボックス
		[SerializeField] public UIToggle CheckBoxPrivacyPolicy;			// プライバシーポリシーチェックボックス
		[SerializeField] public UILabel CheckBoxPrivacyPolicyLabel;		// プライバシーポリシーチェックボックスの文字

		[SerializeField] public NguiObjs ButtonGetCode;	// 引き継ぎコードを送信ボタン

		// テキスト
		[SerializeField] public UILabel CommonLabelTop;		// ボタンの上のテキスト
		[SerializeField] public UILabel CommonLabelBtm;		// ボタンの下のテキスト
		[SerializeField] public UILabel AccountInfoTop;		// アカウント引き継ぎ文言タイトル
		[SerializeField] public UILabel AccountInfoBtm;		// アカウント引き継ぎ文面

		//アカウント引き継ぎ画面に変更した際の位置調整用
		Vector3 AccountPos = new Vector3(0, 70, 0);

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake () {
			SetLabels ();
			// Google is made visible and Game Center hidden with no platform check, though
			// SetLabels has already set both labels.
			BtnGoogle.gameObject.SetActive (true);
			BtnGameCenter.gameObject.SetActive (false);
			// Set after the visibility changes so the grid lays out its children again.
			ButtonGrid.repositionNow = true;
		}

		/// <summary>
		/// ラベルの設定
		/// </summary>
		private void SetLabels () {
			// ボタンのラベル
			BtnTransferCode.labels[0].text = SystemText.Get ("Account_0065");
			// Each social button gets the shared Account_0090 text when its account type is in the
			// set, and its own text otherwise.
			if (GameStartCheckTask.IsSocialAccountDataTransSet.Contains (CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE)) {
				BtnGoogle.labels [0].text = SystemText.Get("Account_0090");
			} else {
				BtnGoogle.labels[0].text = SystemText.Get("Account_0067");
			}
			if (GameStartCheckTask.IsSocialAccountDataTransSet.Contains (CuteNetworkDefine.ACCOUNT_TYPE.IOS)) {
				BtnGameCenter.labels[0].text = SystemText.Get("Account_0090");
			} else {
				BtnGameCenter.labels[0].text = SystemText.Get ("Account_0066");
			}
			if (GameStartCheckTask.IsSocialAccountDataTransSet.Contains (CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK)) {
				BtnFaceBook.labels [0].text = SystemText.Get("Account_0090");
			} else {
				BtnFaceBook.labels [0].text = SystemText.Get ("Account_0068");
			}
			ButtonOpenPrivacyPolicy.labels[0].text = SystemText.Get ("OtherTop_0009");
			CheckBoxPrivacyPolicyLabel.text = SystemText.Get ("Account_0070");
			ButtonGetCode.labels[0].text = SystemText.Get ("Account_0071");

			CommonLabelTop.text = SystemText.Get ("Account_0072");
			CommonLabelBtm.text = SystemText.Get ("Account_0073");
			AccountInfoTop.text = SystemText.Get ("Account_0074");
			AccountInfoBtm.text = SystemText.Get ("Account_0075");
		}

		/// <summary>
		/// SetDisplayType
		/// </summary>
		/// <param name="type">Type.</param>
		public void SetDisplayType(DisplayType type)
		{
			// Cases only switch containers off apart from Transfer and Input. No case switches
			// TopContainer, TitleContainer or OtherContainer back on, and NONE or any other value
			// changes nothing. A later call on the same instance therefore keeps the earlier
			// hides.
			switch(type)
			{
			case DisplayType.TITLE:
				// タイトル画面から表示
				TransferContainer.SetActive (true);
				InputContainer.SetActive (false);
				OtherContainer.SetActive(false);
				break;
			case DisplayType.OTHER:
				// その他画面から表示
				TransferContainer.SetActive (true);
				InputContainer.SetActive (false);
				TitleContainer.SetActive(false);
				break;
			case DisplayType.ACCOUNT:
				// アカウント引き継ぎ画面から表示
				TransferContainer.SetActive (true);
				TopContainer.SetActive (false);
				InputContainer.SetActive (false);
				OtherContainer.SetActive (false);
				// Only ACCOUNT moves TransferContainer, to (0, 70, 0), and no other case puts it
				// back.
				TransferContainer.transform.localPosition = AccountPos;
				break;
			case DisplayType.GETCODE:
				// インプットボックス表示
				InputContainer.SetActive (true);
				TransferContainer.SetActive (false);
				break;
			}
		}
	}
}
