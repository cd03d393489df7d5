// Loads game assets by group: fetches a group's files through AssetManager, opens its bundles, counts references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cute
{
	/// <summary>
	/// An asset has a load path "&lt;AssetLoadPathType&gt;/&lt;name&gt;" (GetAssetTypePath(path, assetLoadPathType, true)) and lives in
	/// the bundle "&lt;type&gt;_&lt;last part of name&gt;.unity3d", lower case (GetAssetTypePath(path, assetLoadPathType) gives the group
	/// name without extension). Group lists may also name plain files with their folder, such as "b/bgm.acb".
	/// Assets missing from the bundles come from Resources.Load(load path).
	/// </summary>
	public class ResourcesManager : MonoBehaviour, IManager
	{
		public enum AssetLoadPathType
		{
			Arena, Background, BattleTexture, CHARACTER, CardDeco, CardFrameMaterial, CardFrameMaterialPlus, CardFrameMesh,
			CardFrameTexture, CardFrameTextureCommon, CardMenu, CharaMaster, ClassCharaBase, ClassCharaBaseLose,
			ClassCharaBaseWin, ClassCharaCard, ClassCharaEncampment, ClassCharaFrameTexture, ClassCharaHeader, ClassCharaIcon,
			ClassCharaIconLevel, ClassCharaMaterial, ClassCharaMaterialMain, ClassCharaMesh, ClassCharaMeshMaterials,
			ClassCharaName, ClassCharaProfile, ClassCharaShadow2Pick, ClassCharaShadowResult, ClassCharaSkinThumbnail,
			ClassCharaSpine, ClassCharaStory, ClassCharaTexture, Country_128_64, Country_32_16, Country_64_32, Country_S,
			DeckListTexture, Degree_256_64, Degree_S, Effect2D, Effect2DMaterials, Effect3D, Emblem_256_256, Emblem_64_64,
			Emblem_S, FirstTips, FoilTextures, HandCard, HandCardSpecular, Item, Master, OtherHeader, PackBox,
			RankIcon_128_128, RankIcon_256_256, RankIcon_64_64, RankIcon_S, SPELL, ShopBuildDeck, ShopBuildDeckThumbnail,
			ShopCardPack, ShopClassSkin, ShopSleeve, SkillIcon, Sleeve, SleeveMaterial, SleeveMesh, SleeveSpecular,
			SleeveTexture, SortCharacterIcon, SpellCardMaterial, SpellCardTextures, Story, StoryBackground, StoryCharacter,
			StoryTutorial, Tutorial, UiOtherTexture, UnitCardMaterial, UnitCardTextures, UnitHeader
		}

		/// <summary>Groups the screens keep loaded until they release them.</summary>
		public List<string> CardListAssetPathList = new List<string>();
		public List<string> SleeveListAssetPathList = new List<string>();
		public List<string> BattleListAssetPathList = new List<string>();
		public List<string> Card2DAssetPathList = new List<string>();
		public List<string> Card3DAssetPathList = new List<string>();

		internal static int downloadMax, downloadCompleted, loadingMax, loadingCompleted;
		static readonly int parallelLoadNum = Math.Max(1, Math.Min(8, Environment.ProcessorCount));
		static string[] typePrefixes;

		void Awake()
		{
			Toolbox.ResourcesManager = this;
		}

		public static string GetAssetTypePath(string path, AssetLoadPathType assetLoadPathType, bool isLoadPath = false)
		{
			string loadPath = assetLoadPathType + "/" + path;
			return isLoadPath ? loadPath : GroupName(loadPath);
		}

		/// <summary>"Master/card/card_master" gives "master_card_master".</summary>
		static string GroupName(string loadPath)
		{
			int first = loadPath.IndexOf('/');
			if (first < 0) {
				return loadPath.ToLower();
			}
			return (loadPath.Substring(0, first) + "_" + loadPath.Substring(loadPath.LastIndexOf('/') + 1)).ToLower();
		}

		/// <summary>The asset's name inside its bundle: the last part of a load path, or a group name without its type prefix.</summary>
		static string AssetName(string path)
		{
			int slash = path.LastIndexOf('/');
			if (slash >= 0) {
				return path.Substring(slash + 1);
			}
			if (typePrefixes == null) {
				typePrefixes = Array.ConvertAll(Enum.GetNames(typeof(AssetLoadPathType)), n => n.ToLower() + "_");
			}
			string prefix = "";
			foreach (string p in typePrefixes) {
				if (p.Length > prefix.Length && path.StartsWith(p, StringComparison.OrdinalIgnoreCase)) {
					prefix = p;
				}
			}
			if (prefix.Length == 0) {
				prefix = path.Substring(0, path.IndexOf('_') + 1);
			}
			return path.Substring(prefix.Length);
		}

		/// <summary>The file of a group entry: a full file path ("b/bgm.acb") when alwaysFullPath, else a bundle.</summary>
		static AssetHandle Resolve(string entry, bool alwaysFullPath)
		{
			string key = entry.ToLower();
			if (!(alwaysFullPath && Path.HasExtension(key))) {
				key = GroupName(key);
				if (!key.EndsWith(AssetManager.BUNDLE_EXTENSION)) {
					key += AssetManager.BUNDLE_EXTENSION;
				}
			}
			return AssetManager.GetAssetHandle(key, false);
		}

		public static UnityEngine.Object LoadObject(string path, bool localCache = true, bool isErrorLog = false)
		{
			return LoadObject(path, typeof(UnityEngine.Object), localCache, isErrorLog);
		}

		/// <summary>A component type loads the prefab and returns its component.</summary>
		public static T LoadObject<T>(string path, bool localCache = true, bool isErrorLog = false) where T : UnityEngine.Object
		{
			bool isComponent = typeof(Component).IsAssignableFrom(typeof(T));
			UnityEngine.Object obj = LoadObject(path, isComponent ? typeof(GameObject) : typeof(T), localCache, isErrorLog);
			GameObject go = obj as GameObject;
			return isComponent && go != null ? go.GetComponent(typeof(T)) as T : obj as T;
		}

		/// <summary>From the asset's bundle when localCache (opening a cached bundle if needed), else or failing that from Resources.</summary>
		static UnityEngine.Object LoadObject(string path, Type type, bool localCache, bool isErrorLog)
		{
			UnityEngine.Object obj = null;
			if (localCache) {
				AssetBundle bundle = AssetManager.OpenBundle(Resolve(path, false).fileName);
				if (bundle != null) {
					obj = bundle.LoadAsset(AssetName(path), type);
				}
			}
			if (obj == null) {
				obj = Resources.Load(path, type);
			}
			if (obj == null && isErrorLog) {
				Debug.LogWarning("ResourcesManager: no asset " + path);
			}
			return obj;
		}

		/// <summary>The material of a card (its evolved one when isEvolve) from the open bundles of that type.</summary>
		public static Material FindCardMaterial(int cardId, AssetLoadPathType type, bool isEvolve = false)
		{
			string name = cardId + (isEvolve ? "_evo" : "");
			foreach (AssetBundle bundle in AssetManager.OpenBundles(type.ToString().ToLower() + "_")) {
				Material m = bundle.LoadAsset(name, typeof(Material)) as Material;
				if (m != null) {
					return m;
				}
			}
			return LoadObject<Material>(GetAssetTypePath(name, type, true), false, true);
		}

		/// <summary>Downloads the group's missing files, opens its bundles and counts one reference for each entry.</summary>
		public static IEnumerator LoadAssetGroupAsync(List<string> list, Action callback = null, bool alwaysFullPath = false)
		{
			List<AssetHandle> group = new List<AssetHandle>();
			foreach (string entry in list ?? new List<string>()) {
				group.Add(Resolve(entry, alwaysFullPath));
			}
			loadingMax += group.Count;
			// An async load ends in a later frame, as the engine's asset loads do, even with nothing to fetch.
			yield return null;
			yield return AssetManager.Download(group);
			for (int i = 0; i < group.Count; i++) {
				AssetManager.Retain(group[i]);
				loadingCompleted++;
				if ((i + 1) % parallelLoadNum == 0) {
					yield return null;
				}
			}
			if (callback != null) {
				callback();
			}
		}

		public static void StartCoroutine_LoadAssetGroupAsync(List<string> list, Action callback, bool alwaysFullPath = false)
		{
			AssetManager.Runner.StartCoroutine(LoadAssetGroupAsync(list, callback, alwaysFullPath));
		}

		public static void StartCoroutine_LoadAssetGroupAsync(string path, Action callback, bool alwaysFullPath = false)
		{
			StartCoroutine_LoadAssetGroupAsync(new List<string> { path }, callback, alwaysFullPath);
		}

		public static IEnumerator LoadAssetAsync(string path, Action callback)
		{
			return LoadAssetGroupAsync(new List<string> { path }, callback, true);
		}

		public static void RemoveAssetGroup(List<string> list)
		{
			if (list == null) {
				return;
			}
			foreach (string entry in list) {
				RemoveAsset(entry);
			}
		}

		public static void RemoveAsset(string path)
		{
			AssetManager.Release(Resolve(path, true).fileName);
		}

		/// <summary>Fetches the files only (the title's pre-download); entries are manifest file names.</summary>
		public static IEnumerator DownloadAssetGroup(List<string> list, Action callback)
		{
			List<AssetHandle> group = new List<AssetHandle>();
			foreach (string entry in list) {
				group.Add(AssetManager.GetAssetHandle(entry, false));
			}
			yield return AssetManager.Download(group);
			if (callback != null) {
				callback();
			}
		}

		public static bool IsUseAssetBundle()
		{
			return AssetManager.IsManifestLoaded;
		}

		public static bool IsLoadedAssetBundle(string path)
		{
			return AssetManager.IsOpened(Resolve(path, true).fileName);
		}

		/// <summary>True when tutorial assets are cached, so the tutorial masters can be read.</summary>
		public static bool IsLoadTutorialData()
		{
			AssetHandle h = AssetManager.GetAssetHandle(GetAssetTypePath("tutorial_master", AssetLoadPathType.Master) + AssetManager.BUNDLE_EXTENSION, true);
			return h != null && !h.isReDownloadAsset;
		}

		public static void ClearLoadCount()
		{
			downloadMax = downloadCompleted = loadingMax = loadingCompleted = 0;
		}

		public static int GetPreferredParallelLoadNum()
		{
			return parallelLoadNum;
		}

		public static int GetPreferredParallelDownloadNum()
		{
			return AssetManager.PARALLEL_DOWNLOAD;
		}

		public static int GetLoadingCompleted()
		{
			return loadingCompleted;
		}

		public static int GetLoadingMax()
		{
			return loadingMax;
		}

		public static int GetDownLoadCompleted()
		{
			return downloadCompleted;
		}

		public static int GetDownLoadMax()
		{
			return downloadMax;
		}
	}
}
