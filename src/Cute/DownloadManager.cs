/*
 * Keeps a list of asset download tasks guarded by a lock and hands finished work back to Unity's
 * main thread. Request wraps a handle in a task and appends it. The worker loop takes the task at
 * the head of the list, downloads it and stores its handle in temporaryAssetHandle. On the next
 * frame, Update starts that handle's DownloadAfterProcess as a coroutine and clears the field.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Collections.Generic;

namespace Cute {
	public class DownloadManager : MonoBehaviour,IManager {

		void Start () {
			Toolbox.DownloadManager = this;
		}

		AssetHandle temporaryAssetHandle = null;

		public DownloadManager(){

		}

		void OnApplicationQuit()
		{
		}

		void OnDestroy()
		{
			running = false;
		}

		void Update () {
			AssetHandle finishedHandle;
			lock (syncObj) {
				finishedHandle = temporaryAssetHandle;
				temporaryAssetHandle = null;
			}
			if(finishedHandle !=null){
				StartCoroutine(finishedHandle.DownloadAfterProcess());
			}
		}

		
		private List< AsyncDownloadTask > taskList = new List<AsyncDownloadTask>();
		
		private UnityEngine.Object syncObj = new UnityEngine.Object();
		
		private volatile bool running = true;
		
		private Thread downloadThread = null;
		
		private void downloadThreadWork()
		{
			while ( running ) {
				Thread.Sleep(0);
				if ( taskList.Count > 0 ) {
					AsyncDownloadTask task;
					lock (syncObj) {
						task = taskList[0];
					}
					if ( !task.isEnd ) {
						task.Download();
						task.isEnd = true;
						
						while ( running ) {
							lock (syncObj) {
								if ( temporaryAssetHandle == null ) break;
							}
							Thread.Sleep(1);
						}
						lock (syncObj) {
							temporaryAssetHandle = task.assetHandle;
							taskList.Remove ( task );
							task = null;
						}
					}
				}
			}
		}
		
		public void Request( AssetHandle handle ) {
			lock ( syncObj ) {
				AsyncDownloadTask task = new AsyncDownloadTask ( handle );
				this.taskList.Add ( task );
				if ( downloadThread == null ) {
					downloadThread = new Thread ( downloadThreadWork );
					downloadThread.IsBackground = true;
					downloadThread.Start ();
				}
			}
		}
		
		public void SetForceStop ( bool enable ) { }
	}
}
