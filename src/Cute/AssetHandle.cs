// One file of the resource server (asset bundle, sound, movie): its manifest row, URL, local copy and download.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Cute
{
	public class AssetHandle
	{
		public enum ASSET_TYPE
		{
			ASSETBUNDLE,
			SCENE,
			SOUND,
			MOVIE,
			FILE
		}

		public string fileName { get; private set; }
		public AssetManifest assetManifest { get; set; }
		public string url { get; private set; }
		public string localCachePath { get; private set; }
		public ASSET_TYPE assetType { get; private set; }
		/// <summary>Hash of the local copy (computed once, set again by each download).</summary>
		public string dataHash { get; set; }
		public string errorMessage { get; set; }
		internal bool isDownloading;

		public AssetHandle(string fileName, AssetManifest manifest)
		{
			this.fileName = fileName;
			assetManifest = manifest;
			url = AssetManager.GetFileURL(fileName);
			localCachePath = AssetManager.GetLocalPath(fileName);
			string ext = Path.GetExtension(fileName);
			if (ext == AssetManager.BUNDLE_EXTENSION) {
				assetType = fileName.StartsWith("scene_") ? ASSET_TYPE.SCENE : ASSET_TYPE.ASSETBUNDLE;
			} else if (ext == ".acb" || ext == ".awb") {
				assetType = ASSET_TYPE.SOUND;
			} else if (ext == ".usm" || ext == ".mp4") {
				assetType = ASSET_TYPE.MOVIE;
			} else {
				assetType = ASSET_TYPE.FILE;
			}
		}

		/// <summary>True when the local copy is missing, or differs from the manifest's hash.</summary>
		public bool isReDownloadAsset
		{
			get {
				if (!File.Exists(localCachePath)) {
					return assetManifest != null;
				}
				if (assetManifest == null) {
					return false;
				}
				if (dataHash == null) {
					dataHash = Utility.CreateHash(File.ReadAllBytes(localCachePath)).ToString();
				}
				return dataHash != assetManifest.dataHash;
			}
		}

		public string BuildLocalPath()
		{
			return localCachePath;
		}

		/// <summary>Fetches the file with WWW and writes it to the local cache.</summary>
		public IEnumerator Download()
		{
			errorMessage = null;
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				errorMessage = www.error;
			} else {
				try {
					Directory.CreateDirectory(Path.GetDirectoryName(localCachePath));
					File.WriteAllBytes(localCachePath, www.bytes);
					dataHash = Utility.CreateHash(www.bytes).ToString();
				} catch (Exception e) {
					errorMessage = e.Message;
				}
			}
			yield return DownloadAfterProcess();
		}

		/// <summary>Checks the downloaded copy against the manifest and logs what went wrong.</summary>
		public IEnumerator DownloadAfterProcess()
		{
			if (errorMessage == null && assetManifest != null && dataHash != assetManifest.dataHash) {
				errorMessage = "hash mismatch (" + dataHash + " != " + assetManifest.dataHash + ")";
			}
			if (errorMessage != null) {
				Debug.LogWarning("AssetHandle: " + fileName + " from " + url + ": " + errorMessage);
			}
			yield break;
		}
	}
}
