/*
 * Compile-time constants for the server addresses, the app and resource version strings, the
 * language and the resource folder names. SetUp passes the URLs, folder names and language to the
 * framework preferences at start.
 */
namespace Wizard {
	/// <summary>
	/// Every member is const, so its value is copied into the code that uses it when that code is
	/// compiled, and a change needs those callers rebuilt. The URLs have no scheme because SetUp
	/// sets HTTP separately. The folder names end with a slash.
	/// </summary>
	public class SystemDefine {
		/// <summary>
		/// アプリケーションサーバーURL
		/// </summary>
		public const string _applicationServerUrl = "prd-game.app-server.example/app/";
		
		/// <summary>
		/// リソースサーバーURL
		/// </summary>
		public const string _resourceServerUrl = "prd-game.app-server.example/";
		/// <summary>
		/// NodeサーバーURL
		/// </summary>
		public const string _nodeServerUrl = "node-prd.app-server.example:13560/socket.io/";

		/// <summary>
		/// デッキビルダーURL
		/// </summary>
		public const string _deckBuilderUrl = "deck-portal.example/api/v1/game_api/";

		/// <summary>
		/// 現在のアプリケーションバージョン
		/// </summary>
		public const string _currentAppliversion = "1.0.0";

		/// <summary>
		/// / リソースバージョンとしてアタッチ文字列
		/// </summary>
		public const string _defaultResourceVersionName = "10000000";

		/// <summary>
		/// ローカライズPref
		/// </summary>
		public const string _localizePref = "Eng";
		
		#region フォルダ名定義

		/// <summary>
		/// フォルダリソースルート
		/// </summary>
		public const string _resourceFolderRoot = "/_WizardResources/Resources/";

		/// <summary>
		/// アセットバンドルフォルダ
		/// </summary>
		public const string _assetBundleFolder = "AssetBundles/";

		/// <summary>
		/// サウンドフォルダ
		/// </summary>
		public const string _soundFolder = "Sound/";

		/// <summary>
		/// ムービーフォルダ
		/// </summary>
		public const string _movieFolder = "Movie/";
		#endregion
	}
}
