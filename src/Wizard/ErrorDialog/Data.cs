/*
 * Builds one error dialog definition from a row of string fields, filling in default text ids from
 * the error id and parsing the contact and button columns into typed values.
 */
namespace Wizard.ErrorDialog
{
	public class Data
	{
		public enum ContactDisplayType{
			_NONE_ = 0,
			表示,
			MAX,
		}

		public enum ButtonType{
			_NONE_ = 0,
			OK,
			リトライ,
			タイトルへ戻る,
			ホームへ戻る,
			アプリ終了,
			バージョンアップ,
			推奨端末一覧,
			MAX,
		}

		public const string MAGIC_NUMBER = "ERROR_DIALOG_DATA";
		public const string VERSION = "01_01";
		public const string NONE = "-";

		public Data(
			string id,
			string titleId,
			string bodyId,
			string contactDisplay,
			string mainButton,
			string subButton )
		{
			int temp;
			// A numeric id is padded to four digits, so "7" becomes "0007"; a non-numeric id such
			// as TIMEOUT stays as given.
			if(int.TryParse(id, out temp)){
				id = temp.ToString("0000");	//各種のエラーコードがパースしようとしたら数値だった場合、文字列にし直さないと前ゼロが失われるので。
			}
			// Data.NONE in a column selects the default id, e.g. "ErrorHeader_0007"; the title
			// text is resolved now, while the body is kept only as a key.
			this.TitleId = (titleId == Data.NONE)? "ErrorHeader_" + id : titleId;
			this.Title = Wizard.Data.SystemText.Get(this.TitleId);
			this.BodyId = (bodyId == Data.NONE)? "Error_" + id : bodyId;
			// int.Parse throws on non-numeric contact or button text, and button numbers are cast
			// to ButtonType without a range check.
			this.IsDisplayContact = (int.Parse(contactDisplay) == (int)ContactDisplayType.表示)? true : false;
			this.MainButton = (Data.ButtonType)(int.Parse(mainButton));
			this.SubButton = (Data.ButtonType)(int.Parse(subButton));
		}

		public const string DEFAULT_ID 						= "DEFAULT";
		public const string _TIMEOUT						= "TIMEOUT";
		public const string _COMMUNICATION					= "COMMUNICATION";
		public const string _RES_VERSION_UP					= "RES_VERSION_UP";
		public const string _URGENCY_MAINTENANCE			= "URGENCY_MAINTENANCE";				//緊急メンテ。
		public const string _SOCIAL_SERVICE_NO_RESPONSE 	= "SOCIAL_SERVICE_NO_RESPONSE";		//ソーシャルサーバーのレスポンス受け取り不能時。

		private string TitleId{ get; set; }
		public string Title{ get; private set; }
		public string BodyId{ get; private set; }
		public bool IsDisplayContact { get; private set; }
		public ButtonType MainButton{ get; private set; }
		public ButtonType SubButton{ get; private set; }
	}
}
