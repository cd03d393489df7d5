// Stand-in for the Google Play OBB (APK expansion file) downloader: this is not Android, so there is no expansion
// storage, no OBB paths and nothing to fetch. The OBBDownloader namespace exists for the file that imports it.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }

	public static string GetExpansionFilePath() { return null; }

	public static string GetMainOBBPath(string expansionFilePath) { return null; }

	public static string GetPatchOBBPath(string expansionFilePath) { return null; }

	public static void FetchOBB() { Debug.Log("GooglePlayDownloader: not on Android, no expansion file to fetch"); }
}

namespace OBBDownloader
{
	static class NamespaceAnchor { }
}
