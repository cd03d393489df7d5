// Lets callers reach AssetManager's static API through the Toolbox.AssetManager instance as well as through the type.
using System;
using System.Collections;
using System.Collections.Generic;
using Cute;

/// <summary>
/// C# cannot call a static member through an instance, so a call such as
/// Toolbox.AssetManager.ClearMovieAll() binds to these extension methods instead. Each one ignores
/// its parameter a and passes the other arguments to the static method of the same name, so even a
/// null receiver reaches the static call without throwing.
/// </summary>
public static class AssetManagerExtension
{
	public static void AddUnloadAssetGroupName(this AssetManager a, string groupName) { AssetManager.AddUnloadAssetGroupName(groupName); }
	public static void ClearAssetCacheAssetBundle(this AssetManager a) { AssetManager.ClearAssetCacheAssetBundle(); }
	/// <summary>
	/// The enumerator from the static method is returned as is. This wrapper does not start it, so
	/// the caller has to drive it, for example with StartCoroutine.
	/// </summary>
	public static IEnumerator DownloadAssetBundleAll(this AssetManager a, Action callback) { return AssetManager.DownloadAssetBundleAll(callback); }
	public static AssetHandle GetAssetHandle(this AssetManager a, string fileName, bool isCheckManifest) { return AssetManager.GetAssetHandle(fileName, isCheckManifest); }
	public static object LoadObjectByte(this AssetManager a, string fileName, Type type, bool isResources) { return AssetManager.LoadObjectByte(fileName, type, isResources); }
	public static void CacheAsset(this AssetManager a, string fileName, Action callback) { AssetManager.CacheAsset(fileName, callback); }
	public static void CachePersistantAssetBeforeManifestLoad(this AssetManager a, string fileName, Action callback) { AssetManager.CachePersistantAssetBeforeManifestLoad(fileName, callback); }
	public static void ClearAssetBundleAll(this AssetManager a, bool unload) { AssetManager.ClearAssetBundleAll(unload); }
	public static void ClearSoundFileAll(this AssetManager a) { AssetManager.ClearSoundFileAll(); }
	public static void ClearSoundFileBgm(this AssetManager a) { AssetManager.ClearSoundFileBgm(); }
	public static void ClearSoundFileSe(this AssetManager a) { AssetManager.ClearSoundFileSe(); }
	public static void ClearSoundFileVoice(this AssetManager a) { AssetManager.ClearSoundFileVoice(); }
	public static void ClearSoundFileVoiceStory(this AssetManager a) { AssetManager.ClearSoundFileVoiceStory(); }
	public static void ClearMovieAll(this AssetManager a) { AssetManager.ClearMovieAll(); }
	public static IEnumerator DownloadSoundAll(this AssetManager a, Action callback) { return AssetManager.DownloadSoundAll(callback); }
	public static IEnumerator DownloadMovieAll(this AssetManager a, Action callback) { return AssetManager.DownloadMovieAll(callback); }
	public static void SetCategoryList(this AssetManager a, string[] list) { AssetManager.SetCategoryList(list); }
	/// <summary>
	/// createSavePath and createPackagePath keep the lower-case names of the static methods, so the
	/// instance call reads the same as the static one.
	/// </summary>
	public static void createSavePath(this AssetManager a) { AssetManager.createSavePath(); }
	public static void createPackagePath(this AssetManager a) { AssetManager.createPackagePath(); }
	/// <summary>
	/// Like DownloadAssetBundleAll, the returned enumerator does nothing here until the caller runs
	/// it.
	/// </summary>
	public static IEnumerator InitializeManifest(this AssetManager a, Action callback) { return AssetManager.InitializeManifest(callback); }
	public static List<string> GetPreDownloadList(this AssetManager a, string resourceVersion) { return AssetManager.GetPreDownloadList(resourceVersion); }
	public static void UnloadAssetAll(this AssetManager a) { AssetManager.UnloadAssetAll(); }
	/// <summary>
	/// Both counts are read at the moment of the call and nothing is cached in this wrapper, so
	/// calls made in different frames may differ.
	/// </summary>
	public static int assetbundleOpenCount(this AssetManager a) { return AssetManager.assetbundleOpenCount(); }
	public static int assetbundleListCount(this AssetManager a) { return AssetManager.assetbundleListCount(); }
}
