/*
 * Copies bundled files from streaming assets into persistent storage at startup, but only on
 * Android and only when an expansion file path is found. Start first creates the target folders
 * and copies a fixed preinstall pair. It then copies every movie, and after that every sound,
 * listed in the manifests whose saved hash differs or whose target file is missing. Each copy runs
 * as its own _CopyAssets coroutine, throttled by parallelCount and counted by completeProcess, and
 * Start polls completeProcess against maxProcess before moving to the next phase. A failed write
 * sets isError, which stalls all copies and opens a storage dialog; Finish destroys the object,
 * which ends the loading animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using Cute;
using System.Text.RegularExpressions;

public class ObbShifter : MonoBehaviour {
	
	string[] shitFolder = {"/b/","/s/","/v/" };
	/// <summary>
	/// These two are copied on every run with an empty hash, so their result is never recorded in
	/// save data.
	/// </summary>
	string[] shitFile = {"/preinstall.acb","/preinstall.awb" };
	
	// temp hack start {
	static bool proceeded = false;
	// temp hack end }
	
	private const int MAX_PARALLEL_COUNT = 12;
	
	public string errorMessage { get; set; }
	
	private ArrayList CsvMovie;
	private ArrayList CsvSound;
	private UILabel LoadingFont;
	/// <summary>
	/// Counts _CopyAssets coroutines that have passed the throttle and not yet finished; it never
	/// exceeds MAX_PARALLEL_COUNT.
	/// </summary>
	private int parallelCount;
	/// <summary>
	/// Start resets maxProcess and completeProcess to zero before each phase, then waits until
	/// completeProcess reaches maxProcess.
	/// </summary>
	private int maxProcess;
	private int completeProcess;
	/// <summary>
	/// Once a failed write sets this, nothing here clears it, and every pending copy keeps waiting
	/// on it.
	/// </summary>
	private bool isError;

	/// <summary>
	/// Start this instance.
	/// <para>数据初始化</para>
	/// <para>统计data的文件数，并将文件data里的文件读取到unity工程内</para>
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start() 
	{
		// Both cameras stay hidden during the copy and are shown again only after the sound phase.
		var RootCam = GameObject.Find("Camera");
		var BootCam = GameObject.Find("BootCamera");
		if( RootCam != null)
			RootCam.SetActive(false);
		
		if( BootCam != null)
			BootCam.SetActive(false);

		// Hashes are read from and written to save data below, so the copy must not begin until it
		// exists.
		while( Toolbox.SavedataManager == null ) {
			yield return 0;
		}
	
		while( Toolbox.QualityManager == null ) {
			yield return 0;
		}
	
		// temp hack start {
		proceeded = true;
		// temp hack end }
	
		LoadingFont = GameObject.Find( "LoadingLabel" ).GetComponent<UILabel>();
		// Runs alongside Start until Finish destroys this object.
		StartCoroutine( _FontFlush() );
	
		// The copy targets live under these folders, and File.WriteAllBytes does not create
		// missing directories, so the folders must exist first.
		if(! Directory.Exists( Application.persistentDataPath + "/b"  ) ) {
			Directory.CreateDirectory( Application.persistentDataPath + "/b" );
		}
	
		if(! Directory.Exists( Application.persistentDataPath + "/s"  ) ) {
			Directory.CreateDirectory( Application.persistentDataPath + "/s" );
		}
	
		if(! Directory.Exists( Application.persistentDataPath + "/v"  ) ) {
			Directory.CreateDirectory( Application.persistentDataPath + "/v" );
		}
	
		if(! Directory.Exists( Application.persistentDataPath + "/c"  ) ) {
			Directory.CreateDirectory( Application.persistentDataPath + "/c" );
		}
	
		if(! Directory.Exists( Application.persistentDataPath + "/m"  ) ) {
			Directory.CreateDirectory( Application.persistentDataPath + "/m" );
		}
		
		// Off Android, and when no expansion path is found, nothing is copied.
		if(! GooglePlayDownloader.RunningOnAndroid()) {
			
			//Android以外
			Finish();
			yield break;
		}
		
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if(expPath == null)
		{
			Finish();
			yield break;
		}
		
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
		Debug.Log(" _CopyAssets FileExist " + mainPath);
				
		//prevent the file that does not play the movie in advance.
		
		parallelCount = 0;
		// Set before the coroutines start, because this phase always has exactly two files.
		maxProcess = shitFile.Length;
		completeProcess = 0;

		for( int i = 0; i < shitFile.Length; ++i ) {
			StartCoroutine( _CopyAssets( Application.streamingAssetsPath + shitFile[i], Application.persistentDataPath + shitFile[i], shitFile[i], string.Empty ) );
		}
	
		while( completeProcess < maxProcess ) {	// 全てのオブジェクトが読み込みを完了するまで待つ
			yield return 0;
		}
	
		CsvMovie = _ReadManifest( Application.streamingAssetsPath + "/manifest/moviemanifest" );
	
		maxProcess = 0;
		parallelCount = 0;
		completeProcess = 0;
		// Each row is read as a relative path, then a hash, and the path doubles as the save-data
		// key. On a first run there is no saved value, so the empty default differs from the
		// listed hash and the file is copied.
		for( int i = 0; i < CsvMovie.Count; ++i ) {
			ArrayList columns = (ArrayList)CsvMovie[i];
			string[] column = (string[])columns.ToArray(typeof(string));
			// 保存しているハッシュと比較し、異なっていたらファイルをコピー
			if(!Toolbox.SavedataManager.GetString(column[0], string.Empty).Equals(column[1]) || !File.Exists(Application.persistentDataPath + "/" + column[0])) {
				StartCoroutine( _CopyAssets( Application.streamingAssetsPath + "/" + column[0], Application.persistentDataPath + "/" + column[0], column[0], column[1] ) );
				// Counted only after StartCoroutine returns, but each copy yields at least once
				// before counting itself complete, so the wait below cannot end early.
				++maxProcess;
			}
		}
	
		// When every file is already up to date, maxProcess stays zero and this wait passes at
		// once.
		while( completeProcess < maxProcess ) {	// 全てのオブジェクトが読み込みを完了するまで待つ
			yield return 0;
		}
		////サウンドファイルチェック
		CsvSound = _ReadManifest(Application.streamingAssetsPath + "/manifest/soundmanifest");
	
		// The counters restart so the sound phase is waited on separately from the movie phase.
		maxProcess = 0;
		parallelCount = 0;
		completeProcess = 0;
		for( int i = 0; i < CsvSound.Count; ++i ) {
			ArrayList columns = (ArrayList)CsvSound[i];
			string[] column = (string[])columns.ToArray(typeof(string));
			// 保存しているハッシュと比較し、異なっていたらファイルをコピー
			if(!Toolbox.SavedataManager.GetString(column[0], string.Empty).Equals(column[1]) || !File.Exists(Application.persistentDataPath + "/" + column[0])) {
				StartCoroutine( _CopyAssets( Application.streamingAssetsPath + "/" + column[0], Application.persistentDataPath + "/" + column[0], column[0], column[1] ) );
				++maxProcess;
			}
		}
		
		while( completeProcess < maxProcess ) {	// 全てのオブジェクトが読み込みを完了するまで待つ
			yield return 0;
		}
		
		if( RootCam != null)
			RootCam.SetActive(true);
		
		if( BootCam != null)
			BootCam.SetActive(true);
		
		Finish();
		
	}//IEnumerator Start

	/// <summary>
	/// Copies the assets.
	/// <para>Copy动画的资源到SD卡内（判断是否存在等）</para>
	/// </summary>
	/// <returns>The assets.</returns>
	/// <param name="streamingpath">Streamingpath.</param>
	/// <param name="persistantpath">Persistantpath.</param>
	/// <param name="name">Name.</param>
	/// <param name="hash">Hash.</param>
	private IEnumerator _CopyAssets( string streamingpath, string persistantpath, string name, string hash ) {
		// At most MAX_PARALLEL_COUNT copies run at once, and none start after an error.
		while( parallelCount >= MAX_PARALLEL_COUNT || isError ) {
			yield return 0;
		}
		++parallelCount;

		WWW www = null;
		www = new WWW( streamingpath );

		if( www != null ) {
			bool isTimeOut = false;
			// The timeout measures time without progress, not total time: each rise in progress
			// restarts the 30 second window.
			float noProgressTime = Time.realtimeSinceStartup;
			float oldProgress = 0.0f;
			const float timeOut = 30.0f;

			while (www.isDone == false) { // ロード終了までループ
				
				float newProgress = www.progress;
				if (newProgress <= oldProgress) {
					float noProgressDelta = Time.realtimeSinceStartup - noProgressTime;
					if (noProgressDelta > timeOut) {
						isTimeOut = true;
						break;
					}
				} else {
					oldProgress = newProgress;
					noProgressTime = Time.realtimeSinceStartup;
				}
			}
			yield return 0;

			// On a read error or timeout nothing is written and no hash is saved, yet the copy
			// still counts as complete, so the file is tried again on the next start.
			if( (!string.IsNullOrEmpty(www.error)) || isTimeOut) {
				
				//エラー発生
				string errorText = errorMessage + " : " + streamingpath;

			} else {
				// タイムアウトもエラーもなく、読み込み完了
				try {
					File.WriteAllBytes( persistantpath, www.bytes );
				} catch {
					// A failed write opens the dialog only once, then returns without touching the
					// counters, so Start keeps waiting while the dialog decides what happens next.
					if(!isError) {
						StartCoroutine(_CreateErrorWindow());
					}
					isError = true;
					www.Dispose();
					yield break;
				}
				// The hash is stored only after a successful write, so a failed copy is redone
				// next time; an empty hash, as with the preinstall pair, is never stored.
				if( Toolbox.SavedataManager != null && hash != string.Empty ) {
					Toolbox.SavedataManager.SetString( name, hash );
				}
			}
			www.Dispose();
			
		} // if( www != null )
		
		// Freeing a slot lets the next waiting copy pass the throttle.
		++completeProcess;
		--parallelCount;
		
	}//_CopyAssets
	
	/// <summary>
	/// Reads the manifest. 
	/// <para>读取data/manifest/soundmanifest文件里的信息，并返回。动画时Csv内部是空的</para>
	/// </summary>
	/// <returns>The manifest.</returns>
	/// <param name="streamingpath">Streamingpath.</param>
	private ArrayList _ReadManifest( string streamingpath ) {
		WWW www = null;
		ArrayList ary = new ArrayList();

		if( ary != null ) {
			ary.Clear();
		}
		
		www = new WWW( streamingpath );
		if( www != null ) {
			bool isTimeOut = false;
			float noProgressTime = Time.realtimeSinceStartup;
			float oldProgress = 0.0f;
			const float timeOut = 30.0f;

			while (www.isDone == false) {
				
				float newProgress = www.progress;
				if (newProgress <= oldProgress) {
					float noProgressDelta = Time.realtimeSinceStartup - noProgressTime;
					if (noProgressDelta > timeOut) {
						isTimeOut = true;
						break;
					}
				} else {
					oldProgress = newProgress;
					noProgressTime = Time.realtimeSinceStartup;
				}
			}
			
			// On an error or timeout the list comes back empty, so that phase copies nothing.
			if( (!string.IsNullOrEmpty(www.error)) || isTimeOut) {

				//エラー発生
				string errorText = errorMessage + " : " + streamingpath;

				if( ary != null ) {
					ary.Clear();
				}
			} else {
				string csvtext = www.text;
				// Start casts each returned row to an ArrayList of strings.
				ary = Utility.ConvertCSV( csvtext, false );
			}
			www.Dispose();
			
		} // if( www != null )
		return ary;
	}

	// when ios does not work well.
	private static string[] GetFileNameWithoutMeta(string fullDirectorPath, string strPrefs) {
		return Array.FindAll(Directory.GetFiles(fullDirectorPath, strPrefs, SearchOption.AllDirectories), name => !Regex.IsMatch(name, ".meta", RegexOptions.IgnoreCase));
	}

	/// <summary>
	/// _s the font flush.
	/// <para>加载时的loading动画</para>
	/// </summary>
	/// <returns>The font flush.</returns>
	private IEnumerator _FontFlush() {
		//デフォルトはLoadingフォント
		int flameCount = 0;
		int dotnumber = 0;
		
		if( LoadingFont == null) {
			yield break;
		}
		
		// Stops once Finish destroys this object, because the name can no longer be found.
		while( GameObject.Find("ObbShifter(Clone)")) {
			flameCount ++; 
			// Cycles through zero to three dots: flameCount 7 gives 7 % 12 = 7, then 7 / 3 = 2,
			// which shows "Now Loading..".
			dotnumber = ((flameCount % MAX_PARALLEL_COUNT )/3);
			LoadingFont.text = "Now Loading";
			for(int i = 0;i < dotnumber;i ++){
				LoadingFont.text += ".";				
			}
			yield return null;
		}

	}//__FontFlush
		
	/// <summary>
	/// Shows the storage-error dialog and waits for UIManager.isErrorProc to turn true; unless
	/// isRetryProc is true at that point, the game is reset.
	/// </summary>
	private IEnumerator _CreateErrorWindow() {
		//マルチプル操作防止
		UIManager.GetInstance().isErrorProc = false;
	
		string errorTitle = "File Error";
	
		GameObject obj = Resources.Load( "Prefab/ObbDialogCloseWindow" ) as GameObject;
		// The dialog is parented to the object named ObbCamera(Clone), so that object must exist
		// when this runs.
		GameObject root = GameObject.Find("ObbCamera(Clone)");
		DialogBase dialog = Instantiate( obj ).GetComponent<DialogBase>();
		dialog.transform.parent = root.transform;
		dialog.transform.localPosition = new Vector3( 0, 0, 0 );	//シーンの中央位置がおかしいので、個別に補正
		dialog.transform.localScale = new Vector3( 0.003f, 0.003f, 0.003f );
	
		dialog.SetButtonLayout( DialogBase.ButtonLayout.NONE );
		if( dialog != null ) {
			dialog.SetFadeButtonEnabled( false );
			dialog.SetTitleLabel( errorTitle );
			dialog.SetText( "There is not enough available storage. Please close the app and check your storage.", false );
			dialog.SetReturnMsg( UIManager.GetInstance().gameObject, "CommonResetGame","","","");
			dialog.SetButtonLayout( DialogBase.ButtonLayout.NONE );
			dialog.ClickSe_Btn1 = Se.TYPE.SYS_BTN_CANCEL_TRANS;
			dialog.SetPanelDepth( 6000 );
		}
		// isNoAvailMemory stays true only while the dialog is waiting.
		UIManager.GetInstance().isNoAvailMemory = true;
		UIManager.GetInstance().isRetryProc = false;
		while( UIManager.GetInstance().isErrorProc == false ) {
			yield return 0;
		}
		UIManager.GetInstance().isNoAvailMemory = false;
		if(UIManager.GetInstance().isRetryProc == false) {
			SoftwareResetBase.SoftwareReset( null, null );
		}
	}

	/// <summary>
	/// Destroying the object also stops its coroutines, which ends _FontFlush.
	/// </summary>
	void Finish() {
		Destroy( gameObject );
	}
} // class ObbShifter
