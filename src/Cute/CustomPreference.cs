/*
 * Framework preferences set once at boot (Wizard.SetUp) and changed by language and debug server
 * switches: URL scheme, app signature, resource version folder, the four server roots, the
 * resource folder names and the language. Server URLs are stored without a scheme and returned
 * with it; createResourcePath builds the language's resource root from them.
 */
namespace Cute
{
	public static class CustomPreference
	{
		public enum eSchemeType
		{
			Http,
			Https,
		}

		/// <summary>
		/// Set once every preference has been given; managers wait for it before building paths.
		/// </summary>
		public static bool isPreferenceComplete = false;

		/// <summary>
		/// The resource version the app ships with (the version folder name).
		/// </summary>
		public static string _defaultResourceVersion = string.Empty;

		private static string _scheme = "http://";
		private static string _signature = string.Empty;
		private static string _applicationServerURL = string.Empty;
		private static string _resourceServerURL = string.Empty;
		private static string _nodeServerURL = string.Empty;
		private static string _deckBuilderServerURL = string.Empty;
		private static string _assetBundleFolderName = string.Empty;
		private static string _soundFolderName = string.Empty;
		private static string _movieFolderName = string.Empty;
		private static string _language = string.Empty;
		private static string _resourcePath = string.Empty;

		public static void SetScemeMode(eSchemeType type)
		{
			_scheme = (type == eSchemeType.Https) ? "https://" : "http://";
		}

		public static string GetScheme()
		{
			return _scheme;
		}

		public static void SetSignature(string signature)
		{
			_signature = signature;
		}

		public static string GetSignature()
		{
			return _signature;
		}

		public static void SetVersionFolderName(string name)
		{
			_defaultResourceVersion = name;
		}

		public static string GetVersionFolderName()
		{
			return _defaultResourceVersion;
		}

		public static void SetApplicationServerURL(string url)
		{
			_applicationServerURL = url;
		}

		public static string GetApplicationServerURL()
		{
			return WithScheme(_applicationServerURL);
		}

		public static void SetResourceServerURL(string url)
		{
			_resourceServerURL = url;
		}

		public static string GetResourceServerURL()
		{
			return WithScheme(_resourceServerURL);
		}

		public static void SetNodeServerURL(string url)
		{
			_nodeServerURL = url;
		}

		public static string GetNodeServerURL()
		{
			return WithScheme(_nodeServerURL);
		}

		public static void SetDeckBuilderServerURL(string url)
		{
			_deckBuilderServerURL = url;
		}

		public static string GetDeckBuilderServerURL()
		{
			return WithScheme(_deckBuilderServerURL);
		}

		public static void SetAssetBundleFolderName(string name)
		{
			_assetBundleFolderName = name;
		}

		public static string GetAssetBundleFolderName()
		{
			return _assetBundleFolderName;
		}

		public static void SetSoundFolderName(string name)
		{
			_soundFolderName = name;
		}

		public static string GetSoundFolderName()
		{
			return _soundFolderName;
		}

		public static void SetMovieFolderName(string name)
		{
			_movieFolderName = name;
		}

		public static string GetMovieFolderName()
		{
			return _movieFolderName;
		}

		public static void SetLanguage(string language)
		{
			_language = language;
		}

		public static string GetLanguage()
		{
			return _language;
		}

		/// <summary>
		/// Builds the resource root of the current language: resource server URL + language + "/".
		/// Called again after the language changes.
		/// </summary>
		public static void createResourcePath()
		{
			_resourcePath = GetResourceServerURL() + _language + "/";
		}

		public static string GetResourcePath()
		{
			return _resourcePath;
		}

		/// <summary>
		/// Adds the scheme unless the URL already has one (a server may hand out a full URL).
		/// </summary>
		private static string WithScheme(string url)
		{
			if (string.IsNullOrEmpty(url) || url.Contains("://")) {
				return url;
			}
			return _scheme + url;
		}
	}
}
