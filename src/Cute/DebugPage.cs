/*
 * Runs a developer overlay built from NGUI labels, with one label per page and only the current
 * page's label active. Each frame, Update rebuilds the text of the current page only, from shared
 * frame-rate samples, measurement state that other code switches between START and END, project
 * managers, and two capped log queues. CreatePage must run before SetVisible, NextPage or SetPage,
 * because those index the label list by page number. DebugfileInfo holds fixed slots for files
 * being downloaded or loaded, which the FPS page lists while the load meter is on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Cute
{
	/// <summary>
	/// Page labels are indexed by the numeric value of PageType, so the enum order and the order of
	/// pages_ must match.
	/// </summary>
	public class DebugPage : MonoBehaviour
	{
		//----------------------------------------------------------------
		// 各ページ名
		//----------------------------------------------------------------
		public enum PageType : int
		{
			/// <summary>
			/// None also gets an empty label at index 0, which is the one left active while the
			/// overlay is hidden.
			/// </summary>
			None = 0,
			FPS,
			TQA,
			UserConfig,
			UnityMemory,
			TraceLog,
			SoundLog,

			Max,
		};
		private PageType	current_page_;	// 現在のページ名

		//----------------------------------------------------------------
		// 各ページのGameObject管理
		//----------------------------------------------------------------
		private List<GameObject>	pages_	= new List<GameObject>();

		public PageType current_page { get { return current_page_; } }

		/// <summary>
		/// A type of 0 is drawn in white on the log pages, and any other value in yellow.
		/// </summary>
		private class LogInfo
		{
			public int type;
			public string log;

			public LogInfo(int i, string s)
			{
				type = i;
				log = s;
			}
		}
		// ログキュー
		private Queue<LogInfo> LogQueue = new Queue<LogInfo>();
		// SEログキュー
		private Queue<LogInfo> SoundLogQueue = new Queue<LogInfo>();

		void Awake()
		{
			// The overlay starts hidden; SetPage or SetVisible turns it on.
			IsEnable = false;

			current_page_ = PageType.None;
		}
		
		void Update()
		{
			// This retries every frame until the slot array exists, because it only allocates once
			// ResourcesManager is available.
			DebugFile.SetMaxArrayNumber();

			// Only the visible page is rebuilt, so hidden pages keep stale text and TQA
			// measurements advance only while the TQA page is shown.
			switch (current_page_) {
				case PageType.FPS:
					UpdateFPS();
					break;
				case PageType.TQA:
					UpdateTQA();
					break;
				case PageType.UserConfig:
					UpdateUserConfig();
					break;
				case PageType.UnityMemory:
					UpdateUnityMemory();
					break;
				case PageType.TraceLog:
					UpdateTraceLog();
					break;
				case PageType.SoundLog:
					UpdateSoundLog();
					break;
			}
		}
		public bool IsEnable { get; set; }

		// FPS
		private int ave_ = 3;
		private int fps_count_ = 0;
		private float[] f_ = new float[3];
		/// <summary>
		/// Shared by the FPS and TQA pages, and refreshed once every ave_ frames, not every frame.
		/// </summary>
		private float fps_ = 0;

		//---------------------------------
		// 表示フラグを操作する
		//---------------------------------
		public void SetVisible(bool enable)
		{
			// Turning the overlay on always returns to the FPS page, whichever page was shown
			// before.
			IsEnable = enable;

			if (IsEnable) {
				current_page_ = PageType.FPS;
			} else {
				current_page_ = PageType.None;
			}

			// Noneのときは非表示にしておく
			for (int i = 0; i < (int)PageType.Max; i++) {
				// Only the current page's label is active; when hidden, that is the empty None
				// label.
				pages_[i].SetActive((i == (int)current_page_) ? true : false);
			}
		}

		//---------------------------------
		// ページを生成
		//---------------------------------
		public void CreatePage(GameObject root)
		{
			// The overlay is parented under root at unit scale before any labels are made, so the
			// labels inherit that space.
			transform.parent = root.transform;
			transform.localScale = Vector3.one;

			// One label is made for each value from None up to Max minus one and named after the
			// value, such as "FPS". A second call would append more labels, but indices 0 to Max
			// minus one would still point at the first set.
			for (int i = 0; i < (int)PageType.Max; i++) {
				pages_.Add(CreateDebugPage(gameObject, ((PageType)i).ToString()));
			}
		}
		
		//---------------------------------
		// ページを次へ送る
		//---------------------------------
		public void NextPage()
		{
			// Steps one page forward. From SoundLog (6) the next value is Max (7), which SetPage
			// turns into None and hides, and from None the next step is FPS, so repeated calls
			// cycle through every page and an off state.
			SetPage((PageType)((int)current_page_+1));
		}
		
		//---------------------------------
		// ページを指定
		//---------------------------------
		public void SetPage(PageType page)
		{
			// Asking for the current page returns here, so IsEnable is not changed.
			if (current_page_ == page) return;

			// The old label is hidden before current_page_ moves on; otherwise two pages would
			// stay active.
			pages_[(int)current_page_].SetActive(false);

			current_page_ = page;

			IsEnable = true;
			// Any value at or past Max wraps to None and marks the overlay as off.
			if (current_page_ >= PageType.Max)
			{
				current_page_		= PageType.None;
				IsEnable			= false;
			}

			pages_[(int)current_page_].SetActive(true);
		}
		
		//---------------------------------
		// それぞれのページの親要素を作る
		//---------------------------------
		private GameObject CreateDebugPage(GameObject parent, string name)
		{
			// The prefab is expected to carry both a UILabel and a UIAnchor, because both are
			// fetched without a null check.
			GameObject label			= Instantiate(Resources.Load("Debug/DebugLabel")) as GameObject;
			label.transform.parent		= parent.transform;
			label.transform.localScale	= Vector3.one;
			label.transform.localPosition = Vector3.zero;
			label.name					= name;
			label.GetComponent<UILabel> ().text = string.Empty;
			label.GetComponent<UIAnchor>().relativeOffset.Set(0.05f, -0.07f);
			// Calling this here lets the file slots exist before the first Update when
			// ResourcesManager is already up.
			DebugFile.SetMaxArrayNumber();
			return label;
		}

		//----------------------------
		// 最新ロードしているページ
		//----------------------------
		[HideInInspector]
		public bool isEnableLoadMeter;
		/// <summary>
		/// Set by loading code: when isEnableLoadMeter is true, the FPS page shows groupName and
		/// loadMeter under the frame rate.
		/// </summary>
		[HideInInspector]
		public string groupName;
		[HideInInspector]
		public string loadMeter;
		/// <summary>
		/// Holds one slot per parallel download or load, which is listed on the FPS page.
		/// </summary>
		public DebugfileInfo DebugFile = new DebugfileInfo();

		private void UpdateFPS()
		{
			// FPS
			if (fps_count_ == ave_) {
				fps_ = 0f;
				for (int i = 0; i < ave_; ++i) {
					fps_ += f_[i];
				}
				fps_ /= ave_;
				fps_count_ = 0;
			}
			f_[fps_count_] = 1f/Time.deltaTime;
			fps_count_++;

			// FPS
			string fps = string.Empty;
			// Codes in square brackets such as [ffff00] are NGUI color codes that apply to the
			// text after them.
			fps += string.Format("[ffff00]FPS:{0} 最大FPS:{1}\n", fps_.ToString("f0"), Application.targetFrameRate.ToString("f0"));
			fps += string.Format("\n");

			if(isEnableLoadMeter)
			{
				fps += string.Format("\n");
				fps += "[00ff00]" + groupName + "\n";
				fps += loadMeter + "\n";
				if(DebugFile != null && DebugFile.Files != null)
				{
					for(int i = 0; i < DebugFile.Files.Length; ++i)
					{
						// Only slots in use are listed, with the progress text placed straight
						// after the file name with no separator.
						if(DebugFile.GetFileUse(i))
						fps += "[00ff00]" + DebugFile.GetFileName(i) + DebugFile.GetFileProgress(i) + "\n";
					}
				}
			}

			pages_[(int)PageType.FPS].GetComponent<UILabel>().text = fps;
		}

		//------------------------------------------
		// TQA用
		//------------------------------------------
		// シーン遷移
		public CalcChangeTimeType m_SceneChangeTimeType = CalcChangeTimeType.WAIT;
		private float SceneChangeStartTime = 0.0f;
		private float SceneChangeTime = 0.0f;
		// バトルOP
		public CalcChangeTimeType m_BattleOPTimeType = CalcChangeTimeType.WAIT;
		private List<float> BattleOpFPSList = new List<float>();
		private float BattleOPFPS = 0.0f;
		// エフェクトロード
		public CalcChangeTimeType m_EffectLoadTimeType = CalcChangeTimeType.WAIT;
		private float EffectLoadStartTime = 0.0f;
		private float EffectLoadTime = 0.0f;
		// 進化
		public CalcChangeTimeType m_EvolutionTimeType = CalcChangeTimeType.WAIT;
		private List<float> BattleEvoFPSList = new List<float>();
		private float BattleEvolutionFPS = 0.0f;
		// バトル所要時間
		public CalcChangeTimeType m_BattleTakeTimeType = CalcChangeTimeType.WAIT;
		private float BattleTakeStartTime = 0.0f;
		private float BattleTakeTime = 0.0f;
		// バトル平均FPS
		private List<float> BattleTakeFPSList = new List<float>();
		private float BattleAverageFPS = 0.0f;

		// 計測状態
		public enum CalcChangeTimeType : int
		{
			WAIT = 0,
			START,
			END,
		};

		/// <summary>
		/// Samples fps_ in the same way as UpdateFPS, so the FPS averages below are made from those
		/// three-frame averages, not raw frame rates.
		/// </summary>
		private void UpdateTQA()
		{
			// FPS
			if(fps_count_ == ave_){
				fps_ = 0f;
				for(int i=0;i<ave_;++i){
					fps_ += f_[i];
				}
				fps_ /= ave_;
				fps_count_ = 0;
			}
			f_[fps_count_] = 1f/Time.deltaTime;
			fps_count_++;

			string tqa_str = string.Empty;

			//-----------------------------
			// ** シーン遷移時間 [開始, 計測中, 計測完了] **
			// > 画面がOnになってからFadeOutするまでの時間
			switch(m_SceneChangeTimeType)
			{
			    // While the state stays START the start time is reset every frame, so timing
			    // begins from the last frame before END is set.
			    case CalcChangeTimeType.START:
					SceneChangeTime = 0.0f;
			        SceneChangeStartTime = Time.realtimeSinceStartup;
			        break;

			    case CalcChangeTimeType.END:
					// END is held until the UI fade has finished, so the measured time includes
					// the fade.
					if(!UIManager.GetInstance().isFading()){
						m_SceneChangeTimeType = CalcChangeTimeType.WAIT;
						SceneChangeTime = Time.realtimeSinceStartup - SceneChangeStartTime;
					}
			        break;
			}

			//-----------------------------
			// ** バトルOP平均FPS [開始, 計測中] **
			// > バトルシーンがOnになってからゲーム画面に遷移するまでの平均FPS
			switch(m_BattleOPTimeType)
			{
			    // One sample is added per frame while START holds, so longer phases get more
			    // samples but each frame has equal weight.
			    case CalcChangeTimeType.START:
			        BattleOpFPSList.Add(fps_);
			        break;

			    case CalcChangeTimeType.END:
					m_BattleOPTimeType = CalcChangeTimeType.WAIT;
					float opTotalFPS = 0.0f;
					for(int i = 0; i < BattleOpFPSList.Count; i++){
						opTotalFPS = opTotalFPS + BattleOpFPSList[i];
					}
					// With no samples this divides 0 by 0, which gives NaN for a float.
					BattleOPFPS = opTotalFPS/BattleOpFPSList.Count;
					BattleOpFPSList.Clear();
			        break;
			}
			
			//-----------------------------
			// ** エフェクトロード時間 [開始, 計測完了] **
			// > エフェクトロードを開始してから全エフェクトのGetObject()が完了するまでの時間

			switch(m_EffectLoadTimeType)
			{
			    case CalcChangeTimeType.START:
					EffectLoadStartTime = Time.realtimeSinceStartup;
			        break;

			    // Unlike the scene-change timer, END finishes at once without waiting on a fade.
			    case CalcChangeTimeType.END:
					m_EffectLoadTimeType = CalcChangeTimeType.WAIT;
					EffectLoadTime = Time.realtimeSinceStartup - EffectLoadStartTime;
			        break;
			}
			
			//-----------------------------
			// ** 進化平均FPS [開始, 計測中] **
			// > 進化演出３Dパート開始から２Dパートが終了して戻るまで
			switch(m_EvolutionTimeType)
			{
			    case CalcChangeTimeType.START:
			        BattleEvoFPSList.Add(fps_);
			        break;

			    case CalcChangeTimeType.END:
					m_EvolutionTimeType = CalcChangeTimeType.WAIT;
					float evoTotalFPS = 0.0f;
					for(int i = 0; i < BattleEvoFPSList.Count; i++){
						evoTotalFPS = evoTotalFPS + BattleEvoFPSList[i];
					}
					BattleEvolutionFPS = evoTotalFPS/BattleEvoFPSList.Count;
					BattleEvoFPSList.Clear();
			        break;
			}
			
			//-----------------------------
			// ** バトル所要時間 & バトル平均FPS [開始, 計測中] **
			switch(m_BattleTakeTimeType)
			{
			    case CalcChangeTimeType.START:
	                // A start time of zero marks that no battle is being timed. That lets START
	                // repeat every frame without restarting the clock, and resetting it to zero at
	                // END lets the next battle start fresh.
	                if (BattleTakeStartTime == 0)
					{
						BattleAverageFPS  	= 0;
						BattleTakeTime    	= 0;
						BattleTakeStartTime = Time.realtimeSinceStartup;
					}
			        BattleTakeFPSList.Add(fps_);
			        break;

			    case CalcChangeTimeType.END:
					m_BattleTakeTimeType = CalcChangeTimeType.WAIT;
					BattleTakeTime = Time.realtimeSinceStartup - BattleTakeStartTime;
					float totalFPS = 0.0f;
					for(int i = 0; i < BattleTakeFPSList.Count; i++){
						totalFPS = totalFPS + BattleTakeFPSList[i];
					}
					// The elapsed time and the average FPS cover the same START-to-END span.
					BattleAverageFPS = totalFPS/BattleTakeFPSList.Count;
					BattleTakeFPSList.Clear();
					BattleTakeStartTime = 0;
			        break;
			}


			tqa_str += string.Format("[ffff00]\n");
			tqa_str += string.Format("{0}{1}秒\n", "遷移時間:", SceneChangeTime.ToString("0.00"));
			tqa_str += string.Format("{0}{1}FPS\n", "バトルOP平均FPS:", BattleOPFPS.ToString("f0"));
			tqa_str += string.Format("{0}{1}秒\n", "エフェクトロード時間:", EffectLoadTime.ToString("0.00"));
			tqa_str += string.Format("{0}{1}FPS\n", "進化平均FPS:", BattleEvolutionFPS.ToString("f0"));
			tqa_str += string.Format("{0}{1}秒\n", "バトル所要時間:", BattleTakeTime.ToString("0.00"));
			tqa_str += string.Format("{0}{1}FPS\n", "バトル平均FPS:", BattleAverageFPS.ToString("f0"));
			
			pages_[(int)PageType.TQA].GetComponent<UILabel>().text = tqa_str;
		}

		//------------------------------------------
		// ユーザー設定情報
		//------------------------------------------
		private void UpdateUserConfig()
		{
			string user_config_str = string.Empty;
			user_config_str += string.Format("{0}{1}\n", "AppVer:", Toolbox.DeviceManager.GetAppVersionName());
			// Shows the saved resource version, or the default when none has been saved.
			user_config_str += string.Format("{0}{1}\n", "ResVer:", Toolbox.SavedataManager.GetString("RES_VER", CustomPreference._defaultResourceVersion));
			user_config_str += string.Format("\n");
			user_config_str += string.Format("{0}{1}\n", "ViewerID:", Certification.ViewerId);
			user_config_str += string.Format("{0}{1}\n", "UDID:", Certification.Udid);
			user_config_str += string.Format("\n");
			user_config_str += string.Format("{0}{1}\n", "API Server:", CustomPreference.GetApplicationServerURL());
			user_config_str += string.Format("{0}{1}\n", "Resource Server:", CustomPreference.GetResourceServerURL());
			user_config_str += string.Format("{0}{1}\n", "Node Server:", CustomPreference.GetNodeServerURL());
			user_config_str += string.Format("\n");
			user_config_str += string.Format("{0}{1}\n", "Device:", SystemInfo.deviceName);
			user_config_str += string.Format("{0}{1}\n", "GPU:", SystemInfo.graphicsDeviceName);
			user_config_str += string.Format("{0}{1}\n", "API:", SystemInfo.graphicsDeviceType);
			user_config_str += string.Format("\n");
			user_config_str += string.Format("{0}{1}\n", "GPULevel:", QualityManager.GetGPUQualityLevel().ToString());
			user_config_str += string.Format("{0}{1}\n", "MemoryLevel:", QualityManager.GetMemoryQualityLevel().ToString());
			user_config_str += string.Format("{0}{1}\n", "AssetBundleLevel:", QualityManager.GetAssetQualityLevel().ToString());
			user_config_str += string.Format("{0}{1}\n", "SoundLevel:", QualityManager.GetSoundQualityLevel().ToString());
			// The screen size is shown in pixels as (width,height).
			user_config_str += string.Format("{0}({1},{2})\n", "ScreenResolution:", Screen.width.ToString(), Screen.height.ToString());
			user_config_str += string.Format("{0}{1}\n", "ScreenOrientation:", Screen.orientation);
			user_config_str += string.Format("\n");
			user_config_str += string.Format("{0}{1}\n", "VoiceVolume:", 0.8f);
			// アセットバンドル取得状況
			if (!Toolbox.AssetManager.isCompressionAssetBundle)
                user_config_str += "AssetBundle：圧縮なし\n";
            else
                user_config_str += "AssetBundle：圧縮あり\n";
			user_config_str += string.Format("[ffff00]{0}{1}\n", "AssetBundleオープン数:", Toolbox.AssetManager.assetbundleOpenCount().ToString());
			user_config_str += string.Format("[ffff00]{0}{1}\n", "AssetBundleロード数:", Toolbox.AssetManager.assetbundleListCount().ToString());

			pages_[(int)PageType.UserConfig].GetComponent<UILabel>().text = user_config_str;
		}

		//------------------------------------------
		// メモリ情報
		//------------------------------------------
		private void UpdateUnityMemory()
		{
			// Each query gives a byte total for one object type; these are converted to MB or KB
			// when formatted below.
			uint UnityObjSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.Object ) );
			
			uint TexSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.Texture ) );
			
			uint MeshSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.Mesh ) );
			
			uint MatSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.Material ) );
			
			uint AnimSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.AnimationClip ) );
			
			uint AudioSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( UnityEngine.AudioClip ) );
			
			uint RendSize = Toolbox.DebugManager.MemoryCalculation.GetObjectMemory( typeof( RenderTexture ) );
			
			Toolbox.DebugManager.MemoryCalculation.GCCalcMemory();
			
			string mem_str = string.Empty;
			// Resident memory is read in bytes and converted to MB.
			float useMemData = NativePluginWrapper.GetUseResidentMemory () / 1024f / 1024f;
			// One bar is drawn for every 5 MB, rounded down, so 230 MB gives 46 bars.
			int memMaximum = ((int)(useMemData) / 5);
			
			// メモリゲージ
			mem_str += "[00ff00]";
			// Bars 0 to 19 are green, 20 to 39 yellow, 40 to 59 orange and 60 onward red. From 60
			// to 79 the orange and red tags are both added and red, coming last, wins. After that
			// the last tag still applies, so 46 bars show 20 green, 20 yellow and 6 orange.
			for (int i = 0; i < memMaximum; i++) {
				if(i/20 == 1) mem_str += "[ffff00]";
				if(i/40 == 1) mem_str += "[ff8000]";
				if(i/60 == 1) mem_str += "[ff0000]";
				mem_str += "|";
			}
			mem_str += "\n";
			
			mem_str += string.Format("\n");
			mem_str += string.Format("[ffff00]{0}{1:F3}\n", "アプリ総使用メモリ(mb) : ", useMemData);
			mem_str += string.Format("[ffff00]{0}{1:F3}\n", "VM使用メモリ(mb) : ", NativePluginWrapper.GetVmUseMemory() / 1024f / 1024f);
			mem_str += string.Format("[ffffff]\n");
			mem_str += string.Format("--- Unity RunTimeMemory ---\n");
			mem_str += string.Format("{0}{1:F3}({2:F3})\n", "Total Use Mem(mb) :", Toolbox.DebugManager.MemoryCalculation.GetTotalMemorySize() / 1024f / 1024f,  Toolbox.DebugManager.MemoryCalculation.GetPeakMemorySize() / 1024f / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Total Use Object Mem(mb) :", UnityObjSize / 1024f / 1024f);
			mem_str += string.Format("\n");
			// マネージメージリソース
			mem_str += string.Format("{0}{1:F3}\n", "Texture(mb) :", TexSize / 1024f / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "RenderTexture(mb) : ", RendSize / 1024f / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Mesh(kb) :", MeshSize / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Material(kb) :", MatSize / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Animation(kb) :", AnimSize / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Audio(mb) :", AudioSize / 1024f / 1024f);
			mem_str += string.Format("\n");
			// ヒープ
			mem_str += string.Format("{0}{1:F3}\n", "Heap(mb) :", (Toolbox.DebugManager.MemoryCalculation.GetTotalMemorySize() - (TexSize + MeshSize + MatSize + AnimSize + AudioSize))/ 1024f / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Mono heap(mb) :", Toolbox.DebugManager.MemoryCalculation.GetMonoHeapSize() / 1024f / 1024f);
			mem_str += string.Format("{0}{1:F3}\n", "Mono used(mb) :", Toolbox.DebugManager.MemoryCalculation.GetMonoUsedSize() / 1024f / 1024f);
			mem_str += string.Format(Toolbox.DebugManager.MemoryCalculation.memInfo);
			
			pages_[(int)PageType.UnityMemory].GetComponent<UILabel> ().text = mem_str;
		}

		//------------------------------------------
		// SE管理ページ
		//------------------------------------------
		public void UpdateSoundLog()
		{
			string log_str = string.Empty;

			log_str += string.Format("[ffff00]{0}\n", "Cute.Toolbox.DebugManager.instance.SoundLog()で出力されます");
			log_str += "---------------------------------------------------\n";
			log_str += string.Format("現在のBGM:{0}\n", Toolbox.AudioManager.bgmName);
			log_str += "---------------------------------------------------\n";

			// ログを出力
			int index = 0;
			foreach (var info in SoundLogQueue) {
				
				log_str += ((info.type == 0) ? "[ffffff]" : "[ffff00]");
				log_str += string.Format("{0}:{1}\n", index, info.log);
				index++;
			}

			pages_[(int)PageType.SoundLog].GetComponent<UILabel> ().fontSize = 25;
			pages_[(int)PageType.SoundLog].GetComponent<UILabel> ().text = log_str;
		}

		//------------------------------------------
		// システムワープログ
		//------------------------------------------
		private void UpdateTraceLog()
		{
			string log_str = string.Empty;

			log_str += string.Format("[ffff00]{0}\n", "Cute.Toolbox.DebugManager.instance.Log()で出力されます");

			// ログを出力
			int index = 0;
			// The queue yields the oldest entry first, so index 0 is the oldest line kept and the
			// newest line is at the bottom.
			foreach (var info in LogQueue) {

				log_str += ((info.type == 0) ? "[ffffff]" : "[ffff00]");
				log_str += string.Format("{0}:{1}\n", index, info.log);
				index++;
			}

			pages_[(int)PageType.TraceLog].GetComponent<UILabel>().text = log_str;
		}

		//------------------------------------------
		// ログ追加
		//------------------------------------------
		public void AppendLog(int type, string log)
		{
			// ファイル出力のために蓄積
			TaskManager.GetInstance().AccumulateTraceLog(log);

			// Keeps at most 64 lines: when the queue is full the oldest line is dropped before the
			// new one is added. An exact count is enough because only this method adds lines.
			if (LogQueue.Count == 64) {
				LogQueue.Dequeue();
			}
			LogQueue.Enqueue(new LogInfo(type, log));
		}

		//------------------------------------------
		// ログクリア
		//------------------------------------------
		public void ClearLog()
		{
			// Empties only the on-screen queue; nothing is sent to TaskManager here.
			LogQueue.Clear();
		}

		//------------------------------------------
		// SEログ追加
		//------------------------------------------
		public void AppendSoundLog(int type, string log, bool isBGM = false)
		{
			// Keeps at most 20 entries, dropping the oldest first in the same way as AppendLog.
			if (SoundLogQueue.Count == 20) {
				SoundLogQueue.Dequeue();
			}
			SoundLogQueue.Enqueue(new LogInfo(type, log));
		}

		//------------------------------------------
		// SEログクリア
		//------------------------------------------
		public void ClearSoundLog()
		{
			SoundLogQueue.Clear();
		}
	}


	// ファイル情報
	public class Debugfile{

		/// <summary>
		/// One slot for a file in flight. A slot with use false is free, and its name and progress
		/// are empty.
		/// </summary>
		public Debugfile()
		{
			fileName = string.Empty;
			progress = string.Empty;
			use = false;
		}

		public bool use;
		public string fileName = string.Empty;
		public string progress = string.Empty;
	}

	public class DebugfileInfo
	{
		public Debugfile[] Files;

		public DebugfileInfo()
		{
		}

		public void SetMaxArrayNumber()
		{
			// Allocated once only, so later changes to the preferred counts do not resize it.
			if(Files == null && Toolbox.ResourcesManager != null){
				// ダウンロード最大数
				int downloadNum = Toolbox.ResourcesManager.GetPreferredParallelDownloadNum();

				// ロード最大数
				int loadNum = Toolbox.ResourcesManager.GetPreferredParallelLoadNum();

				// 配列の長い方で
				Files = new Debugfile[(downloadNum > loadNum ? downloadNum : loadNum)];
				for(int i = 0; i < Files.Length; ++i)
				{
					Files[i] = new Debugfile();
				}
			}
		}

		public void SetInfo(string file, string prog)
		{
			if(Files == null)
				return;

			// Takes the first free slot. When every slot is in use the entry is dropped, and the
			// same file registered twice takes two slots.
			for(int i = 0; i < Files.Length; ++i)
			{
				if(!Files[i].use)
				{
					Files[i].fileName = file;
					Files[i].progress = prog;
					Files[i].use = true;
					return ;
				}
			}
		}

		public void OverwriteInfo(string file, string prog)
		{
			if(Files == null)
				return;

			int findNum = -1;
			// Updates only the first slot with this name; a file that has not been registered is
			// ignored.
			if((findNum = FindFileInfo(file)) >= 0)
			{
				Files[findNum].progress = prog;
			}
		}

		public int FindFileInfo(string file)
		{
			if(Files == null)
				return -1;

			// Matching is by name only, so a free slot with an empty name matches an empty string,
			// and with duplicates the lowest slot is found.
			for(int i = 0; i < Files.Length; ++i){
				if(file == Files[i].fileName)
				{
					return i;
				}
			}
			return -1;
		}

		public void DeleteInfo(string file)
		{
			if(Files == null)
				return;

			// Frees only the first matching slot, so a duplicate entry stays listed until it is
			// deleted again.
			int delnum = -1;
			if((delnum = FindFileInfo(file)) >= 0)
			{
				Files[delnum].fileName = string.Empty;
				Files[delnum].progress = string.Empty;
				Files[delnum].use = false;
			}
		}

		public string GetFileName(int index)
		{
			// An index at or beyond the slot count gives an empty string, as it also does when no
			// slots exist yet.
			if(Files == null || index >= Files.Length)
			   return string.Empty;
			return Files[index].fileName;
		}

		public string GetFileProgress(int index)
		{
			if(Files == null || index >= Files.Length)
			   return string.Empty;
			return Files[index].progress;
		}

		public bool GetFileUse(int index)
		{
			// Reports false when the slots are missing or the index is too high, so the FPS page
			// skips that row.
			if(Files == null || index >= Files.Length)
			   return false;
			return Files[index].use;
		}
	}
}
