/*
 * Downloads one asset handle's file synchronously to its local cache path with WebClient and, for
 * non-scene assets, records the file's hash on both the handle and its manifest. Failures are
 * reported by setting the handle's errorMessage and returning early rather than by throwing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;

namespace Cute
{
	public class AsyncDownloadTask
	{
		public bool isEnd{ get; set; }
		public AssetHandle assetHandle{ get; set; }

		public AsyncDownloadTask(AssetHandle handle)
		{
			this.isEnd = false;
			this.assetHandle = handle;
		}

		public void Download()
		{
			WebClient client = new WebClient();

			// Handles not flagged for re-download are left untouched.
			if(this.assetHandle.isReDownloadAsset){
				try{
					client.DownloadFile(this.assetHandle.url, this.assetHandle.localCachePath);
				}catch( Exception e ){
					this.assetHandle.errorMessage = e.Message;
					client.Dispose();
					return;
				}

				// Scene downloads are deleted right after being written, so no hash is taken for
				// them.
				if(this.assetHandle.assetType == AssetHandle.ASSET_TYPE.SCENE){
					try{
						Debug.Log( "remove:" + this.assetHandle.localCachePath );
						System.IO.File.Delete(this.assetHandle.localCachePath);
					}catch( Exception e ){
						this.assetHandle.errorMessage = e.Message;
						client.Dispose();
						return;
					}
				}else{
					try{
						var data = System.IO.File.ReadAllBytes( this.assetHandle.localCachePath );
						var hash = Utility.CreateHash( data ).ToString();
						this.assetHandle.dataHash = hash;
						this.assetHandle.assetManifest.dataHash = hash;
					}catch( Exception e ){
						this.assetHandle.errorMessage = e.Message;
						client.Dispose();
						return;
					}
				}
			}
			client.Dispose();
		}
	}
}
