// Keeps the asset manifest of the resource server, downloads its files to the local cache and holds the open asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Cute
{
	public class AssetManager : MonoBehaviour, IManager
	{
		public const string BUNDLE_EXTENSION = ".unity3d";
		/// <summary>Local sub folders: bundle cache, BGM, SE, voice, movie (the sound folders are the ones AudioManager reads).</summary>
		const string BUNDLE_DIR = "c/", BGM_DIR = "b/", SE_DIR = "s/", VOICE_DIR = "v/", MOVIE_DIR = "m/";
		internal const int PARALLEL_DOWNLOAD = 4;

		static AssetManager instance;
		static string savePath;
		static string[] categoryList = new string[0];
		static readonly Dictionary<string, AssetHandle> handles = new Dictionary<string, AssetHandle>();
		static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
		static readonly Dictionary<string, int> refCounts = new Dictionary<string, int>();
		static readonly HashSet<string> residentGroups = new HashSet<string>();

		public bool isCompressionAssetBundle = true;
		static bool useStreamingAsset;

		/// <summary>Movies are played from StreamingAssets when the package holds them.</summary>
		public bool _isUseStreamingAsset
		{
			get { return useStreamingAsset; }
		}

		public static bool IsManifestLoaded { get; private set; }

		/// <summary>Root of the local cache (persistentDataPath).</summary>
		public static string _savePath
		{
			get { return savePath ?? Application.persistentDataPath; }
		}

		internal static MonoBehaviour Runner
		{
			get {
				if (instance == null) {
					GameObject go = new GameObject("AssetManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<AssetManager>();
				}
				return instance;
			}
		}

		void Awake()
		{
			instance = this;
			Toolbox.AssetManager = this;
		}

		/// <summary>Resource root of the language and version: "http://host/Eng/10000000/".</summary>
		static string ResourceRoot()
		{
			string root = CustomPreference.GetResourcePath();
			return (string.IsNullOrEmpty(root) ? CustomPreference.GetResourceServerURL() : root) + CustomPreference.GetVersionFolderName() + "/";
		}

		public static string GetManifestURL()
		{
			return ResourceRoot() + "manifest/assetmanifest";
		}

		/// <summary>Bundles under the asset bundle folder, sound files (b/ s/ v/) under the sound folder, movies (m/) under the movie folder.</summary>
		public static string GetFileURL(string fileName)
		{
			string folder = "";
			if (fileName.EndsWith(BUNDLE_EXTENSION)) {
				folder = CustomPreference.GetAssetBundleFolderName();
			} else if (fileName.StartsWith(BGM_DIR) || fileName.StartsWith(SE_DIR) || fileName.StartsWith(VOICE_DIR)) {
				folder = CustomPreference.GetSoundFolderName();
			} else if (fileName.StartsWith(MOVIE_DIR)) {
				folder = CustomPreference.GetMovieFolderName();
			}
			return ResourceRoot() + folder + fileName;
		}

		public static string GetLocalPath(string fileName)
		{
			return _savePath + "/" + (fileName.EndsWith(BUNDLE_EXTENSION) ? BUNDLE_DIR : "") + fileName;
		}

		public static void SetCategoryList(string[] list)
		{
			categoryList = list ?? new string[0];
		}

		/// <summary>The files' index belongs to one save folder: another folder starts it anew.</summary>
		public static void createSavePath()
		{
			if (savePath != Application.persistentDataPath) {
				handles.Clear();
			}
			savePath = Application.persistentDataPath;
			foreach (string dir in new[] { BUNDLE_DIR, BGM_DIR, SE_DIR, VOICE_DIR, MOVIE_DIR }) {
				Directory.CreateDirectory(savePath + "/" + dir);
			}
		}

		public static void createPackagePath()
		{
			useStreamingAsset = Directory.Exists(Application.streamingAssetsPath + "/" + MOVIE_DIR);
		}

		/// <summary>Downloads the manifest (CSV rows: file name, CRC-32, version, category, etc) and indexes its files.</summary>
		public static IEnumerator InitializeManifest(Action callback)
		{
			WWW www = new WWW(GetManifestURL());
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError("AssetManager: manifest " + GetManifestURL() + ": " + www.error);
			} else {
				foreach (ArrayList row in Utility.ConvertCSV(www.text, false)) {
					string[] c = (string[])row.ToArray(typeof(string));
					if (c.Length < 2 || c[0].Trim().Length == 0) {
						continue;
					}
					AssetManifest m = new AssetManifest(c[0].Trim().ToLower(), c[1].Trim(), c.Length > 2 ? c[2].Trim() : "", c.Length > 3 ? c[3].Trim() : "", c.Length > 4 ? c[4] : "");
					AssetHandle h;
					if (handles.TryGetValue(m.filename, out h)) {
						h.assetManifest = m;
					} else {
						handles[m.filename] = new AssetHandle(m.filename, m);
					}
				}
				IsManifestLoaded = true;
			}
			if (callback != null) {
				callback();
			}
		}

		/// <summary>
		/// Files to fetch before the game starts: missing or stale files of the common/tutorial categories and of
		/// SetCategoryList, plus local files that are stale and whose version is newer than resourceVersion.
		/// </summary>
		public static List<string> GetPreDownloadList(string resourceVersion)
		{
			List<string> list = new List<string>();
			foreach (AssetHandle h in handles.Values) {
				AssetManifest m = h.assetManifest;
				if (m == null || !h.isReDownloadAsset) {
					continue;
				}
				bool update = File.Exists(h.localCachePath) && !m.IsDevelopmentVersion() && string.CompareOrdinal(m.version, resourceVersion) > 0;
				if (m.IsPreDownload() || Array.IndexOf(categoryList, m.category) >= 0 || update) {
					list.Add(m.filename);
				}
			}
			return list;
		}

		public static AssetHandle GetAssetHandle(string fileName, bool isCheckManifest)
		{
			string key = fileName.ToLower();
			AssetHandle h;
			if (!handles.TryGetValue(key, out h)) {
				h = new AssetHandle(key, null);
				handles[key] = h;
			}
			return isCheckManifest && h.assetManifest == null ? null : h;
		}

		/// <summary>Reads a cached file (or a TextAsset under Resources) as bytes, or as a string when type is string.</summary>
		public static object LoadObjectByte(string fileName, Type type, bool isResources)
		{
			byte[] data = null;
			if (isResources) {
				TextAsset text = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
				data = text != null ? text.bytes : null;
			} else {
				string path = GetAssetHandle(fileName, false).localCachePath;
				data = File.Exists(path) ? File.ReadAllBytes(path) : null;
			}
			if (data != null && type == typeof(string)) {
				return Encoding.UTF8.GetString(data);
			}
			return data;
		}

		/// <summary>Downloads the handles that need it, PARALLEL_DOWNLOAD at a time; progress goes to ResourcesManager's counters.</summary>
		internal static IEnumerator Download(List<AssetHandle> list)
		{
			List<AssetHandle> work = new List<AssetHandle>();
			foreach (AssetHandle h in list) {
				if (!work.Contains(h) && (h.isDownloading || h.isReDownloadAsset)) {
					work.Add(h);
				}
			}
			ResourcesManager.downloadMax += work.Count;
			int next = 0, running = 0;
			while (next < work.Count || running > 0) {
				while (running < PARALLEL_DOWNLOAD && next < work.Count) {
					running++;
					Runner.StartCoroutine(DownloadOne(work[next++], () => { running--; ResourcesManager.downloadCompleted++; }));
				}
				yield return null;
			}
		}

		static IEnumerator DownloadOne(AssetHandle h, Action done)
		{
			if (h.isDownloading) {
				while (h.isDownloading) {
					yield return null;
				}
			} else {
				h.isDownloading = true;
				Unload(h.fileName);
				yield return h.Download();
				h.isDownloading = false;
			}
			done();
		}

		/// <summary>The open bundle of a cached file, opened now when needed; null when it is not cached.</summary>
		internal static AssetBundle OpenBundle(string fileName)
		{
			AssetBundle bundle;
			if (!bundles.TryGetValue(fileName, out bundle)) {
				string path = GetLocalPath(fileName);
				bundle = File.Exists(path) ? AssetBundle.LoadFromFile(path) : null;
				if (bundle != null) {
					bundles[fileName] = bundle;
				}
			}
			return bundle;
		}

		internal static bool IsOpened(string fileName)
		{
			return bundles.ContainsKey(fileName);
		}

		internal static List<AssetBundle> OpenBundles(string prefix)
		{
			List<AssetBundle> list = new List<AssetBundle>();
			foreach (KeyValuePair<string, AssetBundle> pair in bundles) {
				if (pair.Key.StartsWith(prefix)) {
					list.Add(pair.Value);
				}
			}
			return list;
		}

		internal static void Retain(AssetHandle h)
		{
			int n;
			refCounts.TryGetValue(h.fileName, out n);
			refCounts[h.fileName] = n + 1;
			if (h.assetType == AssetHandle.ASSET_TYPE.ASSETBUNDLE) {
				OpenBundle(h.fileName);
			}
		}

		/// <summary>Drops one reference; the last one closes the bundle unless its group is resident.</summary>
		internal static void Release(string fileName)
		{
			int n;
			if (!refCounts.TryGetValue(fileName, out n)) {
				return;
			}
			if (n > 1) {
				refCounts[fileName] = n - 1;
				return;
			}
			refCounts.Remove(fileName);
			if (!residentGroups.Contains(Path.GetFileNameWithoutExtension(fileName))) {
				Unload(fileName);
			}
		}

		static void Unload(string fileName)
		{
			AssetBundle bundle;
			if (bundles.TryGetValue(fileName, out bundle)) {
				bundles.Remove(fileName);
				bundle.Unload(false);
			}
		}

		/// <summary>Group names (bundle names without extension) that stay open through RemoveAssetGroup and UnloadAssetAll.</summary>
		public static void AddUnloadAssetGroupName(string groupName)
		{
			residentGroups.Add(groupName.ToLower());
		}

		/// <summary>Closes every bundle except the resident groups (scene change).</summary>
		public static void UnloadAssetAll()
		{
			foreach (string file in new List<string>(bundles.Keys)) {
				if (!residentGroups.Contains(Path.GetFileNameWithoutExtension(file))) {
					refCounts.Remove(file);
					Unload(file);
				}
			}
		}

		/// <summary>Closes every bundle and forgets the hashes of the local files, so they are checked again.</summary>
		public static void ClearAssetCacheAssetBundle()
		{
			foreach (string file in new List<string>(bundles.Keys)) {
				Unload(file);
			}
			refCounts.Clear();
			foreach (AssetHandle h in handles.Values) {
				h.dataHash = null;
			}
		}

		public static int assetbundleOpenCount()
		{
			return bundles.Count;
		}

		public static int assetbundleListCount()
		{
			return refCounts.Count;
		}

		/// <summary>Makes sure a file is cached (downloading it when missing or stale) and its bundle open, then calls back.</summary>
		public static void CacheAsset(string fileName, Action callback)
		{
			Runner.StartCoroutine(Cache(GetAssetHandle(fileName, false), false, callback));
		}

		/// <summary>Like CacheAsset before the manifest is known: a local copy is used as it is, else it is downloaded.</summary>
		public static void CachePersistantAssetBeforeManifestLoad(string fileName, Action callback)
		{
			Runner.StartCoroutine(Cache(GetAssetHandle(fileName, false), true, callback));
		}

		static IEnumerator Cache(AssetHandle h, bool beforeManifest, Action callback)
		{
			if (beforeManifest && h.assetManifest == null && !File.Exists(h.localCachePath)) {
				yield return h.Download();
			} else {
				yield return Download(new List<AssetHandle> { h });
			}
			if (h.assetType == AssetHandle.ASSET_TYPE.ASSETBUNDLE) {
				OpenBundle(h.fileName);
			}
			if (callback != null) {
				callback();
			}
		}

		public static IEnumerator DownloadAssetBundleAll(Action callback)
		{
			return DownloadAll(h => h.assetType == AssetHandle.ASSET_TYPE.ASSETBUNDLE || h.assetType == AssetHandle.ASSET_TYPE.SCENE, callback);
		}

		public static IEnumerator DownloadSoundAll(Action callback)
		{
			return DownloadAll(h => h.assetType == AssetHandle.ASSET_TYPE.SOUND, callback);
		}

		public static IEnumerator DownloadMovieAll(Action callback)
		{
			return DownloadAll(h => h.assetType == AssetHandle.ASSET_TYPE.MOVIE, callback);
		}

		static IEnumerator DownloadAll(Predicate<AssetHandle> match, Action callback)
		{
			List<AssetHandle> list = new List<AssetHandle>();
			foreach (AssetHandle h in handles.Values) {
				if (h.assetManifest != null && match(h)) {
					list.Add(h);
				}
			}
			yield return Download(list);
			if (callback != null) {
				callback();
			}
		}

		public static void ClearAssetBundleAll(bool unload)
		{
			if (unload) {
				ClearAssetCacheAssetBundle();
			}
			DeleteFiles(BUNDLE_DIR, null);
		}

		public static void ClearSoundFileAll()
		{
			ClearSoundFileBgm();
			ClearSoundFileSe();
			ClearSoundFileVoice();
		}

		public static void ClearSoundFileBgm()
		{
			DeleteFiles(BGM_DIR, null);
		}

		public static void ClearSoundFileSe()
		{
			DeleteFiles(SE_DIR, null);
		}

		public static void ClearSoundFileVoice()
		{
			DeleteFiles(VOICE_DIR, null);
		}

		public static void ClearSoundFileVoiceStory()
		{
			DeleteFiles(VOICE_DIR, "story");
		}

		public static void ClearMovieAll()
		{
			DeleteFiles(MOVIE_DIR, null);
		}

		static void DeleteFiles(string dir, string nameContains)
		{
			string path = _savePath + "/" + dir;
			if (!Directory.Exists(path)) {
				return;
			}
			foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) {
				if (nameContains == null || Path.GetFileName(file).Contains(nameContains)) {
					File.Delete(file);
				}
			}
			foreach (AssetHandle h in handles.Values) {
				h.dataHash = null;
			}
		}
	}
}
