/*
 * Sets the Android audio buffering times on every CriWareInitializer in the scene, then
 * initializes each one, all inside Awake. Test values are used when the config file under
 * AssetManager._savePath has loaded or UseTestValue has been set. Otherwise the device table
 * SoundSizeTable is used, looked up by android.os.Build.MODEL. Models not in the table keep the
 * initializer's own settings. Before each initialization, an authentication file is copied from
 * StreamingAssets to persistentDataPath, with a 30-second limit on stalled progress, and the
 * initializer's decrypter is pointed at the copy. SaveAndroidConfig writes the test values in the
 * same order that LoadAndroidConfig reads them back.
 */
using UnityEngine;
using System.IO;

namespace Cute
{
	public class AudioCriSetting : MonoBehaviour
	{
		/// <summary>
		/// A fixed record of a device model name, its buffering time and its start buffering time.
		/// Its fields can only be set through the constructor.
		/// </summary>
		public struct SoundBufferSizeTable
		{
			public SoundBufferSizeTable(string devname, int bfSize, int startTime)
			{
				 _devicename = devname;
				 _bufferSize = bfSize;
				 _startTime = startTime;
			}
			
			public string getDeviceName(){ return _devicename; }
			
			public int getbufferSize(){ return _bufferSize; }
			
			public int getStartTime(){ return _startTime; }
			
			private string _devicename;
			private int _bufferSize;
			private int _startTime;
		};

		#region Table , define
		
		public const int _defaultSoundBufferSize = 133;		/// ライブラリ内部で指定されている
		public const int _defaultSoundStartTime  = 133;		/// ライブラリ内部で指定されている
		/// <summary>
		/// These defaults fill the record that GetSoundBufferSizeTable returns for a model not in
		/// the table, and they are the starting test values.
		/// </summary>
		public const int _wizard_defSndBufferSize = 160;
		public const int _wizard_defSndStartTime  = 50;
		
		/// <summary>
		/// Lookup stops at the first exact match, so for a model listed twice, such as 201F, only
		/// the first entry is used.
		/// </summary>
		private SoundBufferSizeTable[] SoundSizeTable = new SoundBufferSizeTable[]{
	    	new SoundBufferSizeTable("L-01E",   210, 50),
	    	new SoundBufferSizeTable("LGL21",   133, 50),
	    	new SoundBufferSizeTable("201F",    200, 50),
	    	new SoundBufferSizeTable("SHL23",   133, 50),
			new SoundBufferSizeTable("AT500",   200, 100),
	    	new SoundBufferSizeTable("F-01D",   200, 50),
	    	new SoundBufferSizeTable("F-05D",   250, 50),
	    	new SoundBufferSizeTable("SH-01D",  300, 50),
	    	new SoundBufferSizeTable("P-04D",   250, 50),
	    	new SoundBufferSizeTable("ISW12HT", 190, 50),
	    	new SoundBufferSizeTable("FJL21",   280, 70),
	    	new SoundBufferSizeTable("P-06D",   230, 50),
	    	new SoundBufferSizeTable("L-02D",   170, 50),
	    	new SoundBufferSizeTable("F-10D",   300, 50),
	    	new SoundBufferSizeTable("L-06D",   170, 50),
	    	new SoundBufferSizeTable("SH-01F",  170, 50),
	    	new SoundBufferSizeTable("F-02E",   170, 170),  ///< 奇跡的に通る設定
	    	new SoundBufferSizeTable("N-06E",   180, 50),
	    	new SoundBufferSizeTable("201F",    200, 50),
	    	new SoundBufferSizeTable("F-04G",   180, 50),
	    	new SoundBufferSizeTable("KYL21",   250, 150),
	    	new SoundBufferSizeTable("CAL21",   170, 50),
	    	new SoundBufferSizeTable("404SH",   200, 150),
	    	new SoundBufferSizeTable("SH-06D",  160, 50),
	    	new SoundBufferSizeTable("SBM106SH",160, 50),
	    	new SoundBufferSizeTable("SBM104SH",160, 50),
	    	new SoundBufferSizeTable("DM-01G",  220, 220),
			new SoundBufferSizeTable("KYV34",   220, 220)
	    };
	
		#endregion  Table , define
		
		#region Test, Android Config File
		
		/// <summary>
		/// The leading slash is needed because the name is added directly to the end of the save
		/// path.
		/// </summary>
		private static string FILE_NAME = "/criAndroidConfig";
		private static int _test_SndBufferSize = _wizard_defSndBufferSize;
		private static int _test_SndStartTime  = _wizard_defSndStartTime ;
		private static bool _bUseTestValue = false;
		
		/// 現在設定されているSND設定を書き込み
		public static void SaveAndroidConfig()
		{
			string path = AssetManager._savePath + FILE_NAME;
			Debug.Log("AudioCriSetting.SaveAndroidConfig");

			try
			{
				using (StreamWriter sw = new StreamWriter(path))
				{
					// Start time is written first and buffer size second, matching the order in
					// which LoadAndroidConfig parses the lines.
					if (sw != null)
					{
						sw.WriteLine(TestSndStartTime);
						sw.WriteLine(TestSndBufferSize);
					}
				}
			}
			catch(System.Exception e)
			{
				// Write errors are only logged, so a failed save leaves no file or a partial one
				// and does not report the failure to the caller.
				Debug.Log(string.Format("AudioCriSetting.SaveAndroidConfig - {0}",e.Message));
			}
		}
		
		/// SNDの設定を読み込む
		private void LoadAndroidConfig()
		{
			string path = AssetManager._savePath + FILE_NAME;
			Debug.Log("AudioCriSetting.LoadAndroidConfig");
		
			try{
				// When the file is missing, nothing changes here. The flag keeps its current value
				// and is not reset to false.
				if (File.Exists(path))
				{
					using (StreamReader sr = new StreamReader(path))
					{
						if (sr != null)
						{
							// A missing or non-numeric line throws and is caught below. If only
							// the second line fails, the start time has already changed while the
							// flag stays as it was.
							TestSndStartTime = System.Int32.Parse(sr.ReadLine());
							TestSndBufferSize = System.Int32.Parse(sr.ReadLine());
							// The flag is set only after both lines have parsed.
							_bUseTestValue = true;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Debug.Log(string.Format("AudioCriSetting.LoadAndroidConfig - {0}",e.Message));
			}
		}
		
		/// Flagは別途保存しないので、DebugMenu等から変更すること
		public static bool UseTestValue
		{
			get{ return _bUseTestValue; }
			set{ _bUseTestValue = value; }
		}
		
		public static int TestSndBufferSize
		{
			get{ return _test_SndBufferSize; }
			set{ _test_SndBufferSize = value; }
		}
		
		public static int TestSndStartTime
		{
			get{ return _test_SndStartTime; }
			set{ _test_SndStartTime = value; }
		}
		
		#endregion  Test , Android Config File
		
		/// Androidのデバイス名を取得
		/// 特定するためのキーに利用
		public static string GetAndroidName()
		{
    		// The model is read through the Java Build class on every call. Nothing is cached, so
    		// the table search makes one of these calls per row it checks.
    		AndroidJavaClass jBuild = new AndroidJavaClass("android.os.Build");
			string model_name = jBuild.GetStatic<string>("MODEL");
	
			return model_name;
		}
		
		// CriWareInitializerのアセットが編集されない限り
		// SoundSizeTableと同じインデックスを使えるはず
		private int GetCriInitializerSettingIndex()
		{
			// Linear search that returns the first row whose name matches the model exactly, or
			// -1. For example, "F-05D" returns 6.
			for(int i = 0; i < SoundSizeTable.Length; ++i)
			{
				if (GetAndroidName().CompareTo(SoundSizeTable[i].getDeviceName()) == 0)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		public void GetSoundBufferSizeTable(out SoundBufferSizeTable record)
		{
			int idx = GetCriInitializerSettingIndex();
			
			// A missing model gets a record carrying its own name and the defaults 160 and 50
			// instead of a table row.
			if (idx != -1 && idx < SoundSizeTable.Length)
			{
				record = SoundSizeTable[idx];
			}
			else
			{
				record = new SoundBufferSizeTable(GetAndroidName(),
												_wizard_defSndBufferSize,
												_wizard_defSndStartTime  );
			}
		}
		
		// 諸事情で決められたサイズを取得
		private int GetExceptionSoundBufferSize(int idx)
		{
			// An index outside the table falls back to 160; GetExceptionSoundStartTime below does
			// the same with 50.
			if (idx < 0 || idx >= SoundSizeTable.Length)
			{
				return _wizard_defSndBufferSize;
			}
			
			return SoundSizeTable[idx].getbufferSize();
		}
		
		// above , GetExceptionSoundBufferSize
		private int GetExceptionSoundStartTime(int idx)
		{
			if (idx < 0 || idx >= SoundSizeTable.Length)
			{
				return _wizard_defSndStartTime;
			}
			
			return SoundSizeTable[idx].getStartTime();
		}
		
		// criが想定していない端末用に、特殊な値を指定する
		public void SetCriInitializerSetting(int criIndex)
		{
			// The file is read again for every initializer, so each one in the Awake loop picks up
			// the current file contents.
			LoadAndroidConfig();
			
			// Test values replace the table completely and are applied even to models that have no
			// table row.
			if (UseTestValue)
			{
				// 値を変更
				// 設定を反映
				criWareInitializerList[criIndex].atomConfig.androidBufferingTime = _test_SndBufferSize;
				criWareInitializerList[criIndex].atomConfig.androidStartBufferingTime = _test_SndStartTime;
			}
			else
			{
				int idx = GetCriInitializerSettingIndex();
				// For a model not in the table, the initializer keeps the values from its own
				// asset; the defaults 160 and 50 are not applied here.
				if (idx < 0)
				{
					return;
				}
				
				// For example, the model "FJL21" gets a buffering time of 280 and a start time of
				// 70.
				int buffersize = GetExceptionSoundBufferSize(idx);
				int starttime  = GetExceptionSoundStartTime(idx);
				
				criWareInitializerList[criIndex].atomConfig.androidBufferingTime = buffersize; 
				criWareInitializerList[criIndex].atomConfig.androidStartBufferingTime = starttime;
			}
		}
		
		void Awake ()
		{
			// 0.CriWareInitializer を取得
			criWareInitializerList = FindObjectsOfType(typeof(CriWareInitializer)) as CriWareInitializer[];
			// With no initializers in the scene, nothing is configured, copied or initialized.
			if (criWareInitializerList.Length > 0)
			{
				for (int i = 0; i < criWareInitializerList.Length; i++)
				{
					// 1.Cri設定初期化
					SetCriInitializerSetting(i);
					
					// 2.認証ファイルの用意
					string targetPath = Application.streamingAssetsPath + criAuthFileName;
					WWW loader = null;
		
					// ロードを開始 
					loader = new WWW(targetPath);
					// The settings from step 1 are already in place, so Initialize in step 4 uses
					// them.
					if (loader != null)
					{
					    bool timeout = false;
    					// lastTime moves forward every time progress rises, so the limit applies
    					// to a stall and not to total load time. For example, progress stuck at
    					// 0.4 from t=10 to t=41 sets timeout.
    					float lastTime = Time.realtimeSinceStartup;
						float lastProgress = 0;
						float timeThreshold = 30;		
					
					    // ロード完了を待つ
					    while (!loader.isDone) {
							// This loop does not yield, so it blocks the main thread inside Awake
							// until the load finishes or stalls.
							float progress = loader.progress;
							if (progress > lastProgress) {
								lastTime = Time.realtimeSinceStartup;
								lastProgress = progress;
							} else if ((Time.realtimeSinceStartup - lastTime) > timeThreshold) {
								// After the break, loader.isDone may still be false, and the check
								// below then skips the copy.
								timeout = true;
								break;
							}
					    }
					
					    // URL間違いなどによるエラー
					    if (!string.IsNullOrEmpty(loader.error) || timeout) {
					        Debug.Log(string.Format("AudioCriSetting.Awake - auth file load failed: {0}, timeout={1}", loader.error, timeout));
					    } else {
							// データを取得して、auth.file にコピーする
					        File.WriteAllBytes(Application.persistentDataPath + criAuthFileName, loader.bytes);
					    }
					    // The loader is disposed whether or not it succeeded. After an error or
					    // timeout, step 3 points at whatever file already sits at the destination
					    // path.
					    loader.Dispose();
					}
					
					// 3.Cri認証ファイルの指定
					criWareInitializerList[i].decrypterConfig.authenticationFile = Application.persistentDataPath + criAuthFileName;
					
					// 4.Criの初期化
					criWareInitializerList[i].Initialize();
				}
			}
		}
		
		/// <summary>
		/// The leading slash is needed because the name is added directly to the end of both the
		/// StreamingAssets and persistentDataPath paths.
		/// </summary>
		private const string criAuthFileName = "/app_auth_file";
		/// <summary>
		/// Filled in Awake. The criIndex passed to SetCriInitializerSetting is a position in this
		/// array.
		/// </summary>
		private CriWareInitializer[] criWareInitializerList;
	}
}
