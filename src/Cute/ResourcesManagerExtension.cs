// Lets callers reach ResourcesManager's static API through the Toolbox.ResourcesManager instance as well as through the type.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cute;

/// <summary>
/// The class sits in the global namespace, and no method reads its receiver, so the calls also work
/// while Toolbox.ResourcesManager is still null.
/// </summary>
public static class ResourcesManagerExtension
{
	/// <summary>
	/// For path "card/card_master" and Master, isLoadPath gives "Master/card/card_master";
	/// otherwise the group name is "master_card_master".
	/// </summary>
	public static string GetAssetTypePath(this ResourcesManager r, string path, ResourcesManager.AssetLoadPathType assetLoadPathType, bool isLoadPath = false) { return ResourcesManager.GetAssetTypePath(path, assetLoadPathType, isLoadPath); }
	public static UnityEngine.Object LoadObject(this ResourcesManager r, string path, bool localCache = true, bool isErrorLog = false) { return ResourcesManager.LoadObject(path, localCache, isErrorLog); }
	/// <summary>
	/// A Component type loads the prefab's GameObject and returns its component.
	/// </summary>
	public static T LoadObject<T>(this ResourcesManager r, string path, bool localCache = true, bool isErrorLog = false) where T : UnityEngine.Object { return ResourcesManager.LoadObject<T>(path, localCache, isErrorLog); }
	/// <summary>
	/// The evolved name is "&lt;cardId&gt;_evo". Open bundles starting with "&lt;type&gt;_" are
	/// searched first, then Resources, with a warning if the material is missing.
	/// </summary>
	public static Material FindCardMaterial(this ResourcesManager r, int cardId, ResourcesManager.AssetLoadPathType type, bool isEvolve = false) { return ResourcesManager.FindCardMaterial(cardId, type, isEvolve); }
	/// <summary>
	/// The enumerator does nothing until the caller runs it as a coroutine. A null list counts as
	/// empty.
	/// </summary>
	public static IEnumerator LoadAssetGroupAsync(this ResourcesManager r, List<string> list, Action callback = null, bool alwaysFullPath = false) { return ResourcesManager.LoadAssetGroupAsync(list, callback, alwaysFullPath); }
	/// <summary>
	/// The coroutine runs on AssetManager.Runner, not on the receiver.
	/// </summary>
	public static void StartCoroutine_LoadAssetGroupAsync(this ResourcesManager r, List<string> list, Action callback, bool alwaysFullPath = false) { ResourcesManager.StartCoroutine_LoadAssetGroupAsync(list, callback, alwaysFullPath); }
	public static void StartCoroutine_LoadAssetGroupAsync(this ResourcesManager r, string path, Action callback, bool alwaysFullPath = false) { ResourcesManager.StartCoroutine_LoadAssetGroupAsync(path, callback, alwaysFullPath); }
	/// <summary>
	/// alwaysFullPath is true here, so a path with an extension is fetched as that exact file.
	/// </summary>
	public static IEnumerator LoadAssetAsync(this ResourcesManager r, string path, Action callback) { return ResourcesManager.LoadAssetAsync(path, callback); }
	public static void RemoveAssetGroup(this ResourcesManager r, List<string> list) { ResourcesManager.RemoveAssetGroup(list); }
	/// <summary>
	/// Each entry is resolved as with alwaysFullPath true, so it should match how the entry was
	/// loaded.
	/// </summary>
	public static void RemoveAsset(this ResourcesManager r, string path) { ResourcesManager.RemoveAsset(path); }
	public static bool IsUseAssetBundle(this ResourcesManager r) { return ResourcesManager.IsUseAssetBundle(); }
	public static bool IsLoadedAssetBundle(this ResourcesManager r, string path) { return ResourcesManager.IsLoadedAssetBundle(path); }
	/// <summary>
	/// The counters add up across groups until ClearLoadCount resets them.
	/// </summary>
	public static int GetLoadingCompleted(this ResourcesManager r) { return ResourcesManager.GetLoadingCompleted(); }
	public static int GetLoadingMax(this ResourcesManager r) { return ResourcesManager.GetLoadingMax(); }
	public static int GetDownLoadCompleted(this ResourcesManager r) { return ResourcesManager.GetDownLoadCompleted(); }
	public static int GetDownLoadMax(this ResourcesManager r) { return ResourcesManager.GetDownLoadMax(); }
	/// <summary>
	/// Entries are taken as manifest file names, without mapping them to group names.
	/// </summary>
	public static IEnumerator DownloadAssetGroup(this ResourcesManager r, List<string> list, Action callback) { return ResourcesManager.DownloadAssetGroup(list, callback); }
	public static bool IsLoadTutorialData(this ResourcesManager r) { return ResourcesManager.IsLoadTutorialData(); }
	public static void ClearLoadCount(this ResourcesManager r) { ResourcesManager.ClearLoadCount(); }
	/// <summary>
	/// The core count is clamped to 1..8; with 12 cores this gives 8, and a load yields a frame
	/// after every 8 retains.
	/// </summary>
	public static int GetPreferredParallelLoadNum(this ResourcesManager r) { return ResourcesManager.GetPreferredParallelLoadNum(); }
	public static int GetPreferredParallelDownloadNum(this ResourcesManager r) { return ResourcesManager.GetPreferredParallelDownloadNum(); }
}
