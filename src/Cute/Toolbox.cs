/*
 * Static registry of the framework managers. Each manager puts itself here from its Awake or
 * Start; code waits until an entry is set and reaches the manager through it. Clear empties the
 * entries before a soft reset reloads the boot scene.
 */
namespace Cute
{
	public static class Toolbox
	{
		public static BootSystem BootSystem { get; set; }
		public static BootNetwork BootNetwork { get; set; }
		public static NetworkManager NetworkManager { get; set; }
		public static AudioManager AudioManager { get; set; }
		public static DebugManager DebugManager { get; set; }
		public static QualityManager QualityManager { get; set; }
		public static DownloadManager DownloadManager { get; set; }
		public static MovieManager MovieManager { get; set; }
		public static MovieTextureManager MovieTextureManager { get; set; }
		public static SavedataManager SavedataManager { get; set; }
		public static DeviceManager DeviceManager { get; set; }
		public static SceneChangeManager SceneManager { get; set; }
		public static AssetManager AssetManager { get; set; }
		public static ResourcesManager ResourcesManager { get; set; }

		/// <summary>
		/// Empties the registry. DebugManager stays: the _Debug root survives a soft reset (its seed
		/// loads it only when absent) and DebugManager registers itself only once, in Start.
		/// </summary>
		public static void Clear()
		{
			BootSystem = null;
			BootNetwork = null;
			NetworkManager = null;
			AudioManager = null;
			QualityManager = null;
			DownloadManager = null;
			MovieManager = null;
			MovieTextureManager = null;
			SavedataManager = null;
			DeviceManager = null;
			SceneManager = null;
			AssetManager = null;
			ResourcesManager = null;
		}
	}
}
