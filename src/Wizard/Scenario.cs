/*
 * Plays a scripted story scene from CSV data. The constructor loads a common-settings table, a
 * swing-background table and the scenario table one after another. Each scenario row goes through
 * a setup table that fills lookup dictionaries and starts asset loads, and m_loadingNum counts the
 * loads still pending; IsValid reports when they are all done. After Start, each Update ticks
 * timers, tracks voice playback and calls the handler for the current STATE. Update_Exec walks
 * m_dataList, a flat list of commands separated by null markers, and dispatches each command to an
 * Exec_ handler until a page break. The page then waits in a transition state until a message end,
 * a tap, a timer, auto mode or a movie end moves it on.
 */
using Cute;
using MELVEFEN.Main;
using MELVEFEN.Main.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Wizard
{
	/// <summary>
	/// s_scenarioUI is static so the nested CharaData and PrefabData can reach the UI. Each
	/// constructor call replaces it for every instance, and Dispose of any instance sets it to null
	/// for all of them.
	/// </summary>
	public class Scenario
	{
		// 種類
		public enum STATE
		{
			/// <summary>
			/// This is the default state, because m_state is never initialised and STARTWAIT is the
			/// first enum value. Its update handler does nothing, so nothing runs until Start is
			/// called.
			/// </summary>
			STARTWAIT,
			/// <summary>
			/// Update_Exec runs every command of one page within a single frame, then switches to
			/// one of the wait states below.
			/// </summary>
			EXEC,
			/// <summary>
			/// Entered when the page's transition is by tap. OnEndMessage leaves this state; a
			/// click while in it only shows the rest of the message.
			/// </summary>
			TRANSWAIT_END_MSG,
			/// <summary>
			/// The message has finished and the scene waits for OnClick or the auto-message
			/// countdown in Update_TransWaitTap.
			/// </summary>
			TRANSWAIT_TAP,
			/// <summary>
			/// Left only by the Timer that Exec_TransCondition queues when no condition key is
			/// given.
			/// </summary>
			TRANSWAIT_END_TIMER,
			/// <summary>
			/// Left by OnEndPlayMovie, which is reached through the movie end callback or through
			/// SkipMovie.
			/// </summary>
			TRANSWAIT_END_PLAYMOVIE,
			/// <summary>
			/// SetState calls s_scenarioUI.OnAllEnd each time this state is entered.
			/// </summary>
			ALL_END,
			/// <summary>
			/// Set by End. Its update handler does nothing, so the scene stays frozen until
			/// Dispose.
			/// </summary>
			ENDWAIT,

			/// <summary>
			/// Sizes m_updateTbl, so it must stay the last value.
			/// </summary>
			MAX,
		}


		// 定数
		private const int VOICE_BUS_NO = 3;	// CriAtomConfigで設定したボイスのバスNo



		// 各種データ
		private readonly TimerMgr m_timerMgr = new TimerMgr();
		/// <summary>
		/// Assigned in the constructor before any load starts, because the setup callbacks and the
		/// nested classes use it.
		/// </summary>
		private static ScenarioUI s_scenarioUI = null;

		/// <summary>
		/// Collects the asset paths returned by every load (resources, sound, effect shader setup
		/// and movies). Dispose passes the whole list to RemoveAssetGroup.
		/// </summary>
		private List<string> m_unloadList = new List<string>();

		/// <summary>
		/// Keyed by the first column of the swing-background CSV. Exec_Swing_Bg reads all four
		/// values from one entry.
		/// </summary>
		private readonly IDictionary<string, SwingBgData> m_swingBgDataList = new Dictionary<string, SwingBgData>();	// ゆらゆら背景データリスト
		/// <summary>
		/// Both sound tables map a script ID to the file name that SoundMgr loaded. The Exec_
		/// handlers look the name up only when the command actually runs.
		/// </summary>
		private readonly IDictionary<string, string> m_bgmList = new Dictionary<string, string>();		// BGM情報
		private readonly IDictionary<string, string> m_envSoundList = new Dictionary<string, string>();	// 環境音情報
		/// <summary>
		/// Entries appear only after the whole background group has loaded, because BgData needs
		/// the loaded sprites.
		/// </summary>
		private readonly IDictionary<string, BgData> m_bgList = new Dictionary<string, BgData>();		// 背景情報
		private readonly IDictionary<string, CharaData> m_charaList = new Dictionary<string, CharaData>();		// キャラ情報
		private readonly IDictionary<string, PrefabData> m_bgEffectList = new Dictionary<string, PrefabData>();		// 背景エフェクト情報
		private readonly IDictionary<string, PrefabData> m_charaEffectList = new Dictionary<string, PrefabData>();	// キャラエフェクト情報
		private readonly IDictionary<string, MessageData> m_messageList = new Dictionary<string, MessageData>();		// メッセージ情報
		/// <summary>
		/// Layout: each command is a tag number followed by key/value pairs and a null terminator.
		/// A second null in a row marks a page break. For example, the row [group, t, k1, v1, k2,
		/// v2] appends t, k1, v1, k2, v2, null.
		/// </summary>
		private readonly IList<string> m_dataList = new List<string>();	// シナリオ(ネストの深い物は分離しているのでフラット)

		/// <summary>
		/// Starts at -1 so the first increment in Update_Exec reads index 0. Between pages it
		/// points at the page-break null.
		/// </summary>
		private int m_dataIdx = -1;
		/// <summary>
		/// Each async load adds one before it starts and subtracts one in its completion callback.
		/// A value of zero or less means the scene is ready.
		/// </summary>
		private int m_loadingNum;	// 読み込み数








		// 状態
		private STATE m_state;
		/// <summary>
		/// Reset to true at the start of every page. Only a transition-condition command can make
		/// the page end other than by tap.
		/// </summary>
		private bool m_isTransCondition_Tap = true;
		/// <summary>
		/// Has effect only when m_isTransCondition_Tap is false. Both flags are written together in
		/// Exec_TransCondition.
		/// </summary>
		private bool m_isTransCondition_EndPlayMovie;
		
		/// <summary>
		/// Indexed by ScenarioFormat.TAG_NO. InitExecTbl fills it, and Dispose clears it to drop
		/// references to this instance.
		/// </summary>
		private readonly ExecDelegate[] m_execTbl = new ExecDelegate[(int)ScenarioFormat.TAG_NO.MAX];


		// 共通パラメータ
		private int m_msgSpeed;						// (フレーム数)
		private float m_bgmPlayTop_FadeInTime;		// BGMを最初から再生する時のフェードイン時間(秒)
		private float m_bgmPlayMiddle_FadeInTime;	// BGMを途中から再生する時のフェードイン時間(秒)
		private float m_bgmStop_FadeOutTime;		// BGMの停止、クロスフェード時のフェードアウト時間(秒)
		private float m_bgmCrossFade_FadeOutTime;	// BGMのクロスフェード時フェードアウト時間(秒)
		private float m_bgmCrossFade_FadeInTime;	// BGMのクロスフェード時フェードイン時間(秒)
		private float m_envSoundPlay_FadeInTime;	// 環境音再生のフェードイン時間(秒)
		private float m_envSoundStop_FadeOutTime;	// 環境音停止のフェードアウト時間(秒)
		private float m_voiceStop_FadeOutTime;		// ボイスのフェードアウト時間(秒)
		private float m_seStop_FadeOutTime;			// SEのフェードアウト時間(秒)


		//----
		// 更新テーブル
		private readonly UpdateDelegate[] m_updateTbl = new UpdateDelegate[(int)STATE.MAX];

		// オートメッセージ再生中か
		private bool m_isAutoMessageMode;

		// 次のメッセージ表示までのタイマー(秒)
		private float m_autoMessageIntervalTimer;

		// 一時停止
		private bool m_isPausing;

		// シナリオボイス再生中
		private bool m_isPlayingVoice;

		// LOGボイス再生中
		private bool m_isPlayingVoice_Log;

		// 話しているキャラのデータ
		private CharaData m_speakChara;

		// 現在のメッセージにおける再生ボイスボタン
		private GameObject m_nowMsgVoicePlayBtn;

		// 現在のメッセージにおける再生ボイスID
		private string m_nowMsgVoice;

		/// <summary>
		/// These three events are one-shot queues. Handlers are added by character and prefab
		/// commands, invoked once, then the event is set to null.
		/// </summary>
		private event OnEndMessageDelegate m_onEndMessageEvent;
		private event OnTransNextDelegate m_onTransNextEvent;
		private event OnEndVoiceDelegate m_onEndVoiceEvent;


		/// <summary>
		/// Each nested load starts from the previous load's callback: common settings, then swing
		/// backgrounds, then the scenario. This ordering means the common fade times and volumes
		/// are set before Setup runs.
		/// </summary>
		public Scenario (ScenarioUI scenarioUI, string fileNameBase)
		{
			s_scenarioUI = scenarioUI;

			InitExecTbl();
			InitUpdateTbl();

			// 共通データ読み込み
			ResourcesManager resMgr = Toolbox.ResourcesManager;
			// fileName and filePath are captured by the lambdas below and reassigned before each
			// nested load. Each callback reads the name of its own load, because the reassignment
			// happens before the next load starts.
			string fileName = "scenario_common";
			string filePath = resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story);
			m_unloadList.Add(filePath);
			// One count covers the whole three-step chain and is released only after Setup
			// returns. Setup adds its own counts synchronously first, so the counter cannot reach
			// zero while loads are still queued.
			m_loadingNum++;
			resMgr.StartCoroutine_LoadAssetGroupAsync(filePath, () =>
			{
				TextAsset csvSet = resMgr.LoadObject(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story, true), true) as TextAsset;
				// ConvertCSV gives an ArrayList of rows, each an ArrayList of strings.
				// SetCommonParam converts each row to a string array.
				SetCommonParam(Utility.ConvertCSV(csvSet.ToString(), true));

				// ゆらゆら背景データ読み込み
				fileName = "scenario_swing_bg";
				filePath = resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story);
				m_unloadList.Add(filePath);
				resMgr.StartCoroutine_LoadAssetGroupAsync(filePath, () =>
				{
					csvSet = resMgr.LoadObject(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story, true), true) as TextAsset;
					SetSwingBgParam(Utility.ConvertCSV(csvSet.ToString(), true));

					// シナリオデータ読み込み
					fileName = "scenario_" + fileNameBase;
					filePath = resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story);
					m_unloadList.Add(filePath);
					resMgr.StartCoroutine_LoadAssetGroupAsync(filePath, () =>
					{
						csvSet = resMgr.LoadObject(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Story, true), true) as TextAsset;
						// Setup only takes effect once the swing data is already in place, because
						// it runs inside the swing load's callback.
						Setup(Utility.ConvertCSV(csvSet.ToString(), true));
						
						// The counter drops here for the chain started above. Any loads that Setup
						// queued still hold their own counts.
						m_loadingNum--;
					}, true);
				}, true);
			}, true);

			// Enables bus analysis so CheckVoiceEnd can read peak levels for lip sync. Dispose
			// turns it off again.
			CriAtom.SetBusAnalyzer(true);
		}

		/// <summary>
		/// Releases every loaded asset and breaks the references back to this instance: tables,
		/// events and character event handlers. Later calls to Update would fail, because the
		/// update table is cleared.
		/// </summary>
		public void Dispose()
		{
			s_scenarioUI = null;

			m_timerMgr.Dispose();
			Toolbox.MovieTextureManager.fullScreen.Unload();
			Toolbox.ResourcesManager.RemoveAssetGroup(m_unloadList);
			m_unloadList.Clear();
			m_bgmList.Clear();
			m_envSoundList.Clear();
			m_bgList.Clear();
			// CharaData events point at this instance's OnChangeChara methods, so they are cleared
			// before the characters are dropped.
			foreach(var data in m_charaList) data.Value.ClearEvent();
			m_charaList.Clear();
			m_bgEffectList.Clear();
			m_charaEffectList.Clear();
			m_messageList.Clear();
			m_dataList.Clear();
			for(int i=0; i<m_execTbl.Length; ++i) m_execTbl[i] = null;
			for(int i=0; i<m_updateTbl.Length; ++i) m_updateTbl[i] = null;
			m_onEndMessageEvent = null;
			m_onTransNextEvent = null;
			m_onEndVoiceEvent = null;

			CriAtom.SetBusAnalyzer(false);
		}

		/// <summary>
		/// Callers should wait for this to be true before Start, because Update_Exec reads
		/// m_dataList and the lookup tables that the loads fill.
		/// </summary>
		public bool IsValid()
		{
			return m_loadingNum <= 0;
		}

		/// <summary>
		/// Only changes the state; the first page runs on the next Update. SetState ignores a
		/// repeat, so calling Start again while in EXEC has no effect.
		/// </summary>
		public void Start()
		{
			SetState(STATE.EXEC);
		}

		public void End()
		{
			SetState(STATE.ENDWAIT);
		}

		//----------
		// セットアップ
		//----------
		private void SetCommonParam(ArrayList csvData)
		{
			// 再生前に値が設定されるわけではないので、初期値が必要
			float bgmVol = 1f;		// BGM音量(0f～1f)
			float envVol = 1f;		// 環境音音量(0f～1f)
			float movieVol = 1f;	// 動画音量(0f～1f)

			// Each row has a COMMON_KEY number in column 0 and its value in column 1. ラベル rows and
			// unknown keys are skipped. Fade times with no row keep their default of 0.
			foreach(ArrayList csv in csvData) {
				string[] items = (string[])csv.ToArray(typeof(string));
				ScenarioFormat.COMMON_KEY key = (ScenarioFormat.COMMON_KEY)int.Parse(items[0]);
				if(key == ScenarioFormat.COMMON_KEY.ラベル) continue;

				string value = items[1];
				switch(key)
				{
				case ScenarioFormat.COMMON_KEY.メッセージ_スピード:					m_msgSpeed = int.Parse(value); break;
				// Floats are parsed with the invariant culture, so the CSV's decimal points parse
				// the same on any device locale.
				case ScenarioFormat.COMMON_KEY.BGM_音量:							bgmVol = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.環境音_音量:							envVol = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.動画_音量:							movieVol = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.BGM_最初から再生_フェードイン時間:	m_bgmPlayTop_FadeInTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.BGM_途中から再生_フェードイン時間:	m_bgmPlayMiddle_FadeInTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.BGM_停止_フェードアウト時間:			m_bgmStop_FadeOutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.BGM_クロスフェード_フェードアウト時間:	m_bgmCrossFade_FadeOutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.BGM_クロスフェード_フェードイン時間:	m_bgmCrossFade_FadeInTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.環境音_再生_フェードイン時間:			m_envSoundPlay_FadeInTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.環境音_停止_フェードアウト時間:		m_envSoundStop_FadeOutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.ボイス_停止_フェードアウト時間:		m_voiceStop_FadeOutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.COMMON_KEY.SE_停止_フェードアウト時間:			m_seStop_FadeOutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:															break;
				}
			}

			// 音量を設定しておく
			SetBgmVolume(bgmVol);
			// The volumes are applied once after the loop, so if a key appears more than once the
			// last row wins. Absent volume keys leave the 1f defaults.
			SetEnvSoundVolume(envVol);
			GameMgr.GetIns().GetSoundMgrIns().SetMovieVolume(movieVol);
		}
		/// <summary>
		/// Row 1 is a header and is skipped. Each remaining row is [id, times, cycle time, x, y].
		/// Dictionary.Add throws if an ID appears twice.
		/// </summary>
		private void SetSwingBgParam(ArrayList csvData)
		{
			int i = 0;
			foreach(ArrayList csv in csvData) {
				string[] items = (string[])csv.ToArray(typeof(string));
				if(++i == 1) continue;

				string strTimes = items[1];
				// "-" means no repeat limit and becomes int.MaxValue. For example, "3" gives 3 and
				// "-" gives 2147483647.
				int times = strTimes != "-" ? int.Parse(strTimes) : int.MaxValue;
				m_swingBgDataList.Add(items[0], new SwingBgData(times, float.Parse(items[2], CultureInfo.InvariantCulture), float.Parse(items[3], CultureInfo.InvariantCulture), float.Parse(items[4], CultureInfo.InvariantCulture)));
			}
		}
		/// <summary>
		/// Dispatches each scenario CSV row by its first column, a DEF_GROUP number. The entries
		/// must follow the DEF_GROUP enum order. Rows of the two groups with null entries must not
		/// appear, because invoking a null delegate throws.
		/// </summary>
		private void Setup(ArrayList csvData)
		{
			SetupDelegate[] setupTbl = new SetupDelegate[(int)ScenarioFormat.DEF_GROUP.MAX] {
				Setup_Header,						// ヘッダ
				Setup_BgmDef,						// BGM情報定義
				Setup_EnvSoundDef,					// 環境音情報定義
				Setup_VoiceCueSheetDef,				// ボイスキューシート定義
				Setup_SeCueSheetDef,				// SEキューシート定義
				Setup_BgDef,						// 背景情報定義
				Setup_CharaDef,						// キャラ情報定義
				Setup_PrefabDef,					// プレファブ情報定義
				null,								// フォント情報定義
				null,								// 音声定義
				Setup_MessageDef,					// メッセージ情報定義
				Setup_ScenarioDef,					// シナリオ定義
				Setup_ScenarioDefEnd,				// シナリオ終了通知定義
				Setup_EndingDef,					// エンディング
				Setup_MovieDef,						// ムービー情報定義
			};

			// Rows run in file order, which sets the command order in m_dataList and the order in
			// which loads are queued.
			foreach(ArrayList csv in csvData) {
				string[] items = (string[])csv.ToArray(typeof(string));
				setupTbl[int.Parse(items[0])](items);
			}
		}

		private void Setup_Header(string[] items) {}
		/// <summary>
		/// Row layout: [group, count, id1, file1, id2, file2, ...], where i always points at the
		/// last column read. Each file adds one load count that LoadBGM's callback releases.
		/// </summary>
		private void Setup_BgmDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			SoundMgr smgr = GameMgr.GetIns().GetSoundMgrIns();
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				string fileName = items[++i];
				m_bgmList.Add(id, fileName);
				++m_loadingNum;
				// LoadBGM returns a set of paths, all of which are added for unloading in Dispose.
				m_unloadList.AddRange(smgr.LoadBGM(fileName, () => --m_loadingNum));
			}
		}
		/// <summary>
		/// Same layout and counting as Setup_BgmDef, but entries go to the environment-sound table.
		/// </summary>
		private void Setup_EnvSoundDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			SoundMgr smgr = GameMgr.GetIns().GetSoundMgrIns();
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				string fileName = items[++i];
				m_envSoundList.Add(id, fileName);
				++m_loadingNum;
				m_unloadList.AddRange(smgr.LoadEnvSound(fileName, () => --m_loadingNum));
			}
		}
		/// <summary>
		/// Row layout: [group, count, file...]. Cue sheets are not keyed by ID; Exec_Voice passes
		/// its ID straight to SoundMgr.
		/// </summary>
		private void Setup_VoiceCueSheetDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			SoundMgr smgr = GameMgr.GetIns().GetSoundMgrIns();
			for(int j=0; j<num; ++j) {
				string fileName = items[++i];
				++m_loadingNum;
				m_unloadList.Add(smgr.LoadVoice(fileName, () => --m_loadingNum));
			}
		}
		/// <summary>
		/// Same layout as the voice row. Exec_SE_Play uses the SE ID directly, so no table is kept.
		/// </summary>
		private void Setup_SeCueSheetDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			SoundMgr smgr = GameMgr.GetIns().GetSoundMgrIns();
			for(int j=0; j<num; ++j) {
				string fileName = items[++i];
				++m_loadingNum;
				m_unloadList.Add(smgr.LoadSe(fileName, () => --m_loadingNum));
			}
		}
		/// <summary>
		/// Gathers every distinct sprite name from all entries, loads them as one group, then
		/// builds every BgData in one callback. Row layout: [group, count, then per entry id, back,
		/// front, filter].
		/// </summary>
		private void Setup_BgDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			ResourcesManager resMgr = Toolbox.ResourcesManager;
			Action onAllLoaded = null;
			List<string> fileList = new List<string>();
			IDictionary<string, Sprite> spriteList = new Dictionary<string, Sprite>();
			// "-" is seeded with a null sprite, so a "-" column gives no sprite and never joins
			// the load list.
			spriteList.Add("-", null);
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				int colFileNameBegin = i;
				string backFileName = items[++i];
				string frontFileName = items[++i];
				string filterFileName = items[++i];
				// Walks the three file columns just read. For example, with the id at index 2,
				// colFileNameBegin is 2 and bufI is 5, so bufJ runs 3, 4, 5. Names already in
				// spriteList are loaded only once.
				for(int bufI=i, bufJ=colFileNameBegin+1; bufJ<=bufI; ++bufJ) {
					string fileName = items[bufJ];
					if(spriteList.ContainsKey(fileName)) continue;

					spriteList.Add(fileName, null);
					fileList.Add(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.StoryBackground));
				}

				// The BgData must wait for the group load, so creation is queued. Each closure
				// captures that iteration's own id and file names, because those locals are
				// declared inside the loop.
				onAllLoaded += () => {
					m_bgList.Add(id, new BgData(
						spriteList[backFileName],
						spriteList[frontFileName],
						spriteList[filterFileName]
					));
				};
			}
			m_unloadList.AddRange(fileList);

			++m_loadingNum;
			resMgr.StartCoroutine_LoadAssetGroupAsync(fileList, () =>
			{
				// Looping over a copy of the keys means assigning the loaded sprites does not
				// disturb the enumeration.
				foreach(string key in new List<string>(spriteList.Keys)) {
					if(key == "-") continue;

					spriteList[key] = resMgr.LoadObject<Sprite>(resMgr.GetAssetTypePath(key, ResourcesManager.AssetLoadPathType.StoryBackground, true), true);
				}
				onAllLoaded();
				// Released after onAllLoaded, so IsValid never becomes true while m_bgList is only
				// partly filled.
				--m_loadingNum;
			}, true);
		}
		/// <summary>
		/// Row layout: [group, count, then per entry id, prefab file, group]. Several IDs may share
		/// one prefab file, which is loaded once. Each ID still gets its own instance from
		/// AddCharaPrefab.
		/// </summary>
		private void Setup_CharaDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			ResourcesManager resMgr = Toolbox.ResourcesManager;
			Action onAllLoaded = null;
			List<string> fileList = new List<string>();
			IDictionary<string, GameObject> prefabObjList = new Dictionary<string, GameObject>();
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				string fileName = items[++i];
				string group = items[++i];
				if(!prefabObjList.ContainsKey(fileName)) {
					prefabObjList.Add(fileName, null);
					fileList.Add(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.StoryCharacter));
				}

				onAllLoaded += () => {
					// The group string lets Exec_Message bring the speaker forward and push back
					// the other characters in the same group.
					CharaData chara = new CharaData(id, s_scenarioUI.AddCharaPrefab(prefabObjList[fileName]), group);
					// Position, layer and direction changes are forwarded so character effects
					// following this character can update.
					chara.m_onChangePosEvent += OnChangeCharaPos;
					chara.m_onChangeLayerEvent += OnChangeCharaLayer;
					chara.m_onChangeDirEvent += OnChangeCharaDir;
					m_charaList.Add(id, chara);
				};
			}
			m_unloadList.AddRange(fileList);

			++m_loadingNum;
			resMgr.StartCoroutine_LoadAssetGroupAsync(fileList, () =>
			{
				foreach(string key in new List<string>(prefabObjList.Keys)) {
					prefabObjList[key] = resMgr.LoadObject(resMgr.GetAssetTypePath(key, ResourcesManager.AssetLoadPathType.StoryCharacter, true), true) as GameObject;
				}
				onAllLoaded();
				--m_loadingNum;
			}, true);
		}
		/// <summary>
		/// Row layout: [group, type, count, then per entry id, file, fade-out time], with a
		/// character ID after each entry only for the キャラエフェクト type. For example, a
		/// character-effect entry takes four columns and a background-effect entry takes three.
		/// </summary>
		private void Setup_PrefabDef(string[] items)
		{
			int i = 1;
			ScenarioFormat.PREFAB_TYPE type = (ScenarioFormat.PREFAB_TYPE)int.Parse(items[i]);
			bool isCharaEffect = (type == ScenarioFormat.PREFAB_TYPE.キャラエフェクト);
			int num = int.Parse(items[++i]);
			ResourcesManager resMgr = Toolbox.ResourcesManager;
			Action onAllLoaded = null;
			List<string> fileList = new List<string>();
			IDictionary<string, GameObject> prefabObjList = new Dictionary<string, GameObject>();
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				string fileName = items[++i];
				float fadeoutTime = float.Parse(items[++i], CultureInfo.InvariantCulture);
				string charaId = isCharaEffect ? items[++i] : null;
				if(!prefabObjList.ContainsKey(fileName)) {
					prefabObjList.Add(fileName, null);
					fileList.Add(resMgr.GetAssetTypePath(fileName, ResourcesManager.AssetLoadPathType.Effect2D));
				}

				onAllLoaded += () => {
					GameObject obj = prefabObjList[fileName];
					GameObject gameObj = isCharaEffect ? s_scenarioUI.AddCharaEffectPrefab(obj) : s_scenarioUI.AddBgEffectPrefab(obj);
					// A second count per object: SetUIParticleShader completes asynchronously, and
					// the PrefabData is registered only in its callback.
					++m_loadingNum;
					m_unloadList.AddRange(GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(gameObj, () =>
					{
						PrefabData data = new PrefabData(id, gameObj, type, fadeoutTime);
						(isCharaEffect ? m_charaEffectList : m_bgEffectList).Add(id, data);
						if(charaId != null) {
							// "-" leaves the effect unattached. Any other ID must already be in
							// m_charaList when this callback runs, or the lookup throws.
							if(charaId != "-") data.SetFollowChara(m_charaList[charaId]);
						}
						--m_loadingNum;
					}));
				};
			}
			m_unloadList.AddRange(fileList);

			++m_loadingNum;
			resMgr.StartCoroutine_LoadAssetGroupAsync(fileList, () =>
			{
				foreach(string key in new List<string>(prefabObjList.Keys)) {
					prefabObjList[key] = resMgr.LoadObject(resMgr.GetAssetTypePath(key, ResourcesManager.AssetLoadPathType.Effect2D, true), true) as GameObject;
				}
				onAllLoaded();
				--m_loadingNum;
			}, true);
		}
		/// <summary>
		/// Row layout: [group, count, then per entry id, name position, name, character ID]. A
		/// character ID of "-" turns off the layer change in Exec_Message.
		/// </summary>
		private void Setup_MessageDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			for(int j=0; j<num; ++j) {
				string id = items[++i];
				ScenarioFormat.NAME_DISP_POS pos = (ScenarioFormat.NAME_DISP_POS)int.Parse(items[++i]);
				string name = items[++i];
				string charaId = items[++i];
				m_messageList.Add(id, new MessageData(pos, name, charaId));
			}
		}
		/// <summary>
		/// One row becomes one command: every column after the group number, followed by a null
		/// terminator.
		/// </summary>
		private void Setup_ScenarioDef(string[] items)
		{
			for(int i=1; i<items.Length; ++i) {
				m_dataList.Add(items[i]);
			}
			m_dataList.Add(null);
		}
		/// <summary>
		/// Adds the extra null that Update_Exec reads as a page break, because it appears where a
		/// tag number is expected.
		/// </summary>
		private void Setup_ScenarioDefEnd(string[] items)
		{
			m_dataList.Add(null);
		}
		private void Setup_EndingDef(string[] items)
		{
			s_scenarioUI.CreateEnding();
		}
		/// <summary>
		/// Each movie holds one count until the full-screen player reports ready. A file name
		/// becomes a path such as "m/op.mp4" for the name "op". All files go through the same
		/// fullScreen object.
		/// </summary>
		private void Setup_MovieDef(string[] items)
		{
			int i = 1;
			int num = int.Parse(items[i]);
			ResourcesManager resMgr = Toolbox.ResourcesManager;
			MovieTextureManager.FullScreen movieFullScreen = Toolbox.MovieTextureManager.fullScreen;
			Action onAllLoaded = null;
			List<string> fileList = new List<string>();
			for(int j=0; j<num; ++j) {
				string fileName = "m/" + items[++i] + "." + "mp4";
				fileList.Add(fileName);
				// This count is released in the ready callback set just below, not by the group
				// load, so IsValid waits until the movie is ready to play.
				++m_loadingNum;

				onAllLoaded += () => {
					movieFullScreen.SetCallbackReady(() => --m_loadingNum);
					movieFullScreen.Load(fileName);
				};
			}
			m_unloadList.AddRange(fileList);

			++m_loadingNum;
			resMgr.StartCoroutine_LoadAssetGroupAsync(fileList, () =>
			{
				onAllLoaded();
				--m_loadingNum;
			}, true);
		}

		

		//----------
		// 実行テーブル
		//----------
		private void InitExecTbl()
		{
			// Each handler gets the start index of the command's first key and the end index of
			// its null terminator. The handler then reads the key/value pairs in steps of two.
			m_execTbl[(int)ScenarioFormat.TAG_NO.BGM_音量変更]		= Exec_BGM_Volume;
			m_execTbl[(int)ScenarioFormat.TAG_NO.BGM_再生]			= Exec_BGM_Play;
			m_execTbl[(int)ScenarioFormat.TAG_NO.BGM_停止]			= Exec_BGM_Stop;
			m_execTbl[(int)ScenarioFormat.TAG_NO.BGM_クロスフェード]	= Exec_BGM_CrossFade;
			m_execTbl[(int)ScenarioFormat.TAG_NO.環境音_音量変更]		= Exec_EnvSound_Volume;
			m_execTbl[(int)ScenarioFormat.TAG_NO.環境音_再生]			= Exec_EnvSound_Play;
			m_execTbl[(int)ScenarioFormat.TAG_NO.環境音_停止]			= Exec_EnvSound_Stop;
			m_execTbl[(int)ScenarioFormat.TAG_NO.ボイス_再生]			= Exec_Voice;
			m_execTbl[(int)ScenarioFormat.TAG_NO.SE_再生]			= Exec_SE_Play;
			m_execTbl[(int)ScenarioFormat.TAG_NO.SE_停止]			= Exec_SE_Stop;
			m_execTbl[(int)ScenarioFormat.TAG_NO.背景]				= Exec_Bg;
			m_execTbl[(int)ScenarioFormat.TAG_NO.キャラ]				= Exec_Chara;
			m_execTbl[(int)ScenarioFormat.TAG_NO.プレファブ]			= Exec_Prefab;
			// Tags with null entries must not occur in the scenario data, because Update_Exec
			// would invoke a null delegate.
			m_execTbl[(int)ScenarioFormat.TAG_NO.フォント]			= null;
			m_execTbl[(int)ScenarioFormat.TAG_NO.音声]				= null;
			m_execTbl[(int)ScenarioFormat.TAG_NO.メッセージ]			= Exec_Message;
			m_execTbl[(int)ScenarioFormat.TAG_NO.遷移条件]			= Exec_TransCondition;
			m_execTbl[(int)ScenarioFormat.TAG_NO.黒帯] 				= Exec_FadeIn_Black;
			m_execTbl[(int)ScenarioFormat.TAG_NO.黒帯解除] 			= Exec_FadeOut_Black;
			m_execTbl[(int)ScenarioFormat.TAG_NO.白フェード] 		= Exec_FadeIn_White;
			m_execTbl[(int)ScenarioFormat.TAG_NO.白フェード解除] 		= Exec_FadeOut_White;
			m_execTbl[(int)ScenarioFormat.TAG_NO.エンディングUI変更] 	= Exec_Ending_ChangeUI;
			m_execTbl[(int)ScenarioFormat.TAG_NO.エンディング再生] 	= Exec_Ending_Play;
			m_execTbl[(int)ScenarioFormat.TAG_NO.動画UI変更] 		= Exec_Movie_ChangeUI;
			m_execTbl[(int)ScenarioFormat.TAG_NO.動画_音量変更] 		= Exec_Movie_Volume;
			m_execTbl[(int)ScenarioFormat.TAG_NO.動画再生] 			= Exec_Movie_Play;
			m_execTbl[(int)ScenarioFormat.TAG_NO.動画終了演出表示] 	= Exec_Movie_DisplayEnd;
			m_execTbl[(int)ScenarioFormat.TAG_NO.ゆらゆら背景] 		= Exec_Swing_Bg;
		}
		/// <summary>
		/// A delay above zero queues the action on m_timerMgr, which advances in Update. Zero or a
		/// negative delay runs it now, inside Update_Exec's page loop.
		/// </summary>
		private void Exec(float delayTime, Timer.OnEndDelegate execFunc)
		{
			if(delayTime > 0f) {
				m_timerMgr.Add(new Timer(delayTime, execFunc));
			}
			else {
				execFunc();
			}
		}
		private void Exec_BGM_Volume(int start, int end)
		{
			float? volume = null;
			float delayTime = 0f;
			// Common pattern for the Exec_ handlers: keys are parsed as that command's enum, and
			// unknown keys are ignored. A repeated key overwrites the earlier value.
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.BGM_VOLUME_KEY key = (ScenarioFormat.BGM_VOLUME_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.BGM_VOLUME_KEY.音量:			volume = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_VOLUME_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			// Runs at execution time, so a delayed command uses the values captured here. volume
			// has no default, so the command must include a volume key.
			Timer.OnEndDelegate execFunc = () =>
			{
				SetBgmVolume(volume.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_BGM_Play(int start, int end)
		{
			string id = null;
			float startPos = 0f;
			float? fadeinTime = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.BGM_PLAY_KEY key = (ScenarioFormat.BGM_PLAY_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.BGM_PLAY_KEY.ID:				id = value; break;
				case ScenarioFormat.BGM_PLAY_KEY.開始位置:			startPos = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_PLAY_KEY.フェードイン時間:	fadeinTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_PLAY_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				// The default is chosen when the command fires, not when it is parsed. For
				// example, with no fade key and a start position of 12.5, the middle fade-in time
				// is used, and the position is sent as 12500 ms.
				if(fadeinTime == null) fadeinTime = (startPos == 0f) ? m_bgmPlayTop_FadeInTime : m_bgmPlayMiddle_FadeInTime;
				GameMgr.GetIns().GetSoundMgrIns().PlayBGM(m_bgmList[id], fadeinTime.Value, (long)(startPos * 1000f));
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_BGM_Stop(int start, int end)
		{
			// Starts from the common-settings default, and the command may override it.
			float fadeoutTime = m_bgmStop_FadeOutTime;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.BGM_STOP_KEY key = (ScenarioFormat.BGM_STOP_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.BGM_STOP_KEY.フェードアウト時間:	fadeoutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_STOP_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().StopBGM(null, fadeoutTime);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_BGM_CrossFade(int start, int end)
		{
			string id = null;
			float startPos = 0f;
			// Both fade times default to the common crossfade values. The BGM ID is resolved
			// through m_bgmList when the command fires.
			float fadeoutTime = m_bgmCrossFade_FadeOutTime;
			float fadeinTime = m_bgmCrossFade_FadeInTime;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.BGM_CROSSFADE_KEY key = (ScenarioFormat.BGM_CROSSFADE_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.BGM_CROSSFADE_KEY.ID:						id = value; break;
				case ScenarioFormat.BGM_CROSSFADE_KEY.開始位置:					startPos = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_CROSSFADE_KEY.フェードアウト時間:		fadeoutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_CROSSFADE_KEY.フェードイン時間:			fadeinTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.BGM_CROSSFADE_KEY.実行遅延時間:				delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:														break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlayCrossFadeBGM(m_bgmList[id], fadeoutTime, fadeinTime, (long)(startPos * 1000f));
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// Applies through SetEnvSoundVolume, which sets the "Sub_se" category. volume must be
		/// given.
		/// </summary>
		private void Exec_EnvSound_Volume(int start, int end)
		{
			float? volume = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.ENVSOUND_VOLUME_KEY key = (ScenarioFormat.ENVSOUND_VOLUME_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.ENVSOUND_VOLUME_KEY.音量:			volume = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.ENVSOUND_VOLUME_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:												break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				SetEnvSoundVolume(volume.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_EnvSound_Play(int start, int end)
		{
			string id = null;
			float startPos = 0f;
			// The fade-in defaults to the common value for playing environment sounds. The start
			// position is sent in milliseconds.
			float fadeinTime = m_envSoundPlay_FadeInTime;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.ENVSOUND_PLAY_KEY key = (ScenarioFormat.ENVSOUND_PLAY_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.ENVSOUND_PLAY_KEY.ID:				id = value; break;
				case ScenarioFormat.ENVSOUND_PLAY_KEY.開始位置:			startPos = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.ENVSOUND_PLAY_KEY.フェードイン時間:	fadeinTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.ENVSOUND_PLAY_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:												break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlayEnvSound(m_envSoundList[id], fadeinTime, (long)(startPos * 1000f));
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_EnvSound_Stop(int start, int end)
		{
			// The ID is resolved through m_envSoundList, and the file name is passed to
			// SoundMgr.StopSe with the fade-out time.
			string id = null;
			float fadeoutTime = m_envSoundStop_FadeOutTime;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.ENVSOUND_STOP_KEY key = (ScenarioFormat.ENVSOUND_STOP_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.ENVSOUND_STOP_KEY.ID:					id = value; break;
				case ScenarioFormat.ENVSOUND_STOP_KEY.フェードアウト時間:	fadeoutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.ENVSOUND_STOP_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:													break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().StopSe(m_envSoundList[id], fadeoutTime);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_Voice(int start, int end)
		{
			string id = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.VOICE_KEY key = (ScenarioFormat.VOICE_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.VOICE_KEY.ID:			id = value; break;
				case ScenarioFormat.VOICE_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:									break;
				}
			}
			// Set at once, even when playback is delayed. The page-end code in Update_Exec can
			// then arm the voice replay button for this ID.
			m_nowMsgVoice = id;

			Timer.OnEndDelegate execFunc = () =>
			{
				PlayVoice(id);
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// The ID goes straight to SoundMgr with no table lookup. The fade-in defaults to 0 rather
		/// than a common setting.
		/// </summary>
		private void Exec_SE_Play(int start, int end)
		{
			string id = null;
			float startPos = 0f;
			float fadeinTime = 0f;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.SE_PLAY_KEY key = (ScenarioFormat.SE_PLAY_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.SE_PLAY_KEY.ID:				id = value; break;
				case ScenarioFormat.SE_PLAY_KEY.開始位置:			startPos = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.SE_PLAY_KEY.フェードイン時間:	fadeinTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.SE_PLAY_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().PlaySeByStr(id, fadeinTime, (long)(startPos * 1000f));
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_SE_Stop(int start, int end)
		{
			string id = null;
			float fadeoutTime = m_seStop_FadeOutTime;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.SE_STOP_KEY key = (ScenarioFormat.SE_STOP_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.SE_STOP_KEY.ID:					id = value; break;
				case ScenarioFormat.SE_STOP_KEY.フェードアウト時間:	fadeoutTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.SE_STOP_KEY.実行遅延時間:		delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().StopSe(id, fadeoutTime);
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// All three sprite slots are replaced, with null for "-" columns. A colour channel changes
		/// only if that key was given; the others keep the current camera background colour.
		/// </summary>
		private void Exec_Bg(int start, int end)
		{
			string id = null;
			float? r = null;
			float? g = null;
			float? b = null;
			bool isSetColor = false;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.BG_KEY key = (ScenarioFormat.BG_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.BG_KEY.ID:			id = value; break;
				case ScenarioFormat.BG_KEY.R:			r = float.Parse(value, CultureInfo.InvariantCulture); isSetColor = true; break;
				case ScenarioFormat.BG_KEY.G:			g = float.Parse(value, CultureInfo.InvariantCulture); isSetColor = true; break;
				case ScenarioFormat.BG_KEY.B:			b = float.Parse(value, CultureInfo.InvariantCulture); isSetColor = true; break;
				case ScenarioFormat.BG_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:								break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				BgData data = m_bgList[id];
				s_scenarioUI.SetBackBgSprite(data.m_backSprite);
				s_scenarioUI.SetFrontBgSprite(data.m_frontSprite);
				s_scenarioUI.SetFilterSprite(data.m_filterSprite);

				if(isSetColor) {
					Color col = s_scenarioUI.GetCamraBgColor();
					if(r != null) col.r = r.Value;
					if(g != null) col.g = g.Value;
					if(b != null) col.b = b.Value;
					s_scenarioUI.SetCameraBgColor(col);
				}
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// Every field is nullable, so the command changes only what it names. A string left null
		/// here means "leave as is".
		/// </summary>
		private void Exec_Chara(int start, int end)
		{
			string id = null;
			ScenarioFormat.CHARA_SWITCH? sw = null;
			ScenarioFormat.CHARA_VALID_PERIOD? period = null;
			float? time = null;
			float? posX = null;
			float? posY = null;
			ScenarioFormat.CHARA_LAYER? layer = null;
			ScenarioFormat.CHARA_DIR? dir = null;
			float? scale = null;
			string face = null;
			string motion = null;
			string faceOnEndVoice = null;
			string motionOnEndVoice = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.CHARA_KEY key = (ScenarioFormat.CHARA_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.CHARA_KEY.ID:					id = value; break;
				case ScenarioFormat.CHARA_KEY.スイッチ:				sw = (ScenarioFormat.CHARA_SWITCH)int.Parse(value); break;
				case ScenarioFormat.CHARA_KEY.有効期間:				period = (ScenarioFormat.CHARA_VALID_PERIOD)int.Parse(value); break;
				case ScenarioFormat.CHARA_KEY.有効期間_時間:			time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.CHARA_KEY.位置X:					posX = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.CHARA_KEY.位置Y:					posY = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.CHARA_KEY.前後関係:				layer = (ScenarioFormat.CHARA_LAYER)int.Parse(value); break;
				case ScenarioFormat.CHARA_KEY.向き:					dir = (ScenarioFormat.CHARA_DIR)int.Parse(value); break;
				case ScenarioFormat.CHARA_KEY.スケール:				scale = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.CHARA_KEY.表情:					face = value; break;
				case ScenarioFormat.CHARA_KEY.動き:					motion = value; break;
				case ScenarioFormat.CHARA_KEY.ボイス終了後の表情:		faceOnEndVoice = value; break;
				case ScenarioFormat.CHARA_KEY.ボイス終了後の動き:		motionOnEndVoice = value; break;
				case ScenarioFormat.CHARA_KEY.実行遅延時間:			delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				CharaData chara = m_charaList[id];

				if(sw != null) chara.SetActive(sw == ScenarioFormat.CHARA_SWITCH.ON);
				
				// A valid-period key takes precedence: when it is present, any period-time value
				// is ignored. The character is deactivated at the chosen point.
				if(period != null) {
					switch(period)
					{
					case ScenarioFormat.CHARA_VALID_PERIOD.メッセージが終わるまで:
						// Added to a one-shot event that OnEndMessage fires and then clears. The
						// next-transition variant fires at the start of the next page.
						m_onEndMessageEvent += () => InactiveChara(chara);
						break;
					case ScenarioFormat.CHARA_VALID_PERIOD.次に遷移するまで:
						m_onTransNextEvent += () => InactiveChara(chara);
						break;
					}
				}
				else if(time != null) {
					m_timerMgr.Add(new Timer(time.Value, () => InactiveChara(chara)));
				}

				// Passing null for an axis keeps that axis, so a command may move the character
				// only horizontally.
				if(posX != null || posY != null) chara.SetPos(posX, posY);
				if(layer != null) chara.SetLayer(layer.Value);
				if(dir != null) chara.SetDir(dir.Value);
				if(scale != null) chara.SetScale(scale.Value);
				if(motion != null) chara.SetMotion(motion);
				if(face != null) {
					chara.SetFace(face);
					// The last character given a speaking face on this page becomes the lip-sync
					// target for CheckVoiceEnd.
					if(chara.IsSpeakFace()) m_speakChara = chara;
				}

				// Queued on m_onEndVoiceEvent. This runs when the voice stops, either because
				// playback ended or because StopVoice was called at the next page.
				if(motionOnEndVoice != null) {
					m_onEndVoiceEvent += () => chara.SetMotion(motionOnEndVoice);
				}
				if(faceOnEndVoice != null) {
					m_onEndVoiceEvent += () => chara.SetFace(faceOnEndVoice);
				}
			};
			Exec(delayTime, execFunc);
		}
		private void InactiveChara(CharaData chara)
		{
			chara.SetActive(false);
		}
		/// <summary>
		/// Same partial-update style as Exec_Chara, with visibility, follow target, follow offset
		/// and layer as extra settings.
		/// </summary>
		private void Exec_Prefab(int start, int end)
		{
			ScenarioFormat.PREFAB_TYPE? type = null;
			string id = null;
			ScenarioFormat.PREFAB_SWITCH? sw = null;
			ScenarioFormat.PREFAB_VISIBILITY? visibility = null;
			ScenarioFormat.PREFAB_VALID_PERIOD? period = null;
			float? time = null;
			float? posX = null;
			float? posY = null;
			ScenarioFormat.PREFAB_DIR? dir = null;
			float? scale = null;
			string followCharaId = null;
			float? followOffsetPosX = null;
			float? followOffsetPosY = null;
			ScenarioFormat.CHARA_LAYER? layer = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.PREFAB_KEY key = (ScenarioFormat.PREFAB_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.PREFAB_KEY.タイプ:				type = (ScenarioFormat.PREFAB_TYPE)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.ID:					id = value; break;
				case ScenarioFormat.PREFAB_KEY.スイッチ:				sw = (ScenarioFormat.PREFAB_SWITCH)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.可視:					visibility = (ScenarioFormat.PREFAB_VISIBILITY)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.有効期間:				period = (ScenarioFormat.PREFAB_VALID_PERIOD)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.有効期間_時間:			time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.位置X:					posX = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.位置Y:					posY = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.向き:					dir = (ScenarioFormat.PREFAB_DIR)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.スケール:				scale = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.キャラ追従:				followCharaId = value; break;
				case ScenarioFormat.PREFAB_KEY.キャラ追従位置オフセットX:	followOffsetPosX = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.キャラ追従位置オフセットY:	followOffsetPosY = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.PREFAB_KEY.前後関係:				layer = (ScenarioFormat.CHARA_LAYER)int.Parse(value); break;
				case ScenarioFormat.PREFAB_KEY.実行遅延時間:			delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				// When no type key is given, the comparison with a null nullable is false, so the
				// character-effect table is used.
				PrefabData prefab = (type == ScenarioFormat.PREFAB_TYPE.背景エフェクト) ? m_bgEffectList[id] : m_charaEffectList[id];

				if(sw != null) prefab.SetActive(sw == ScenarioFormat.PREFAB_SWITCH.ON);
				if(visibility != null) prefab.SetVisibility(visibility == ScenarioFormat.PREFAB_VISIBILITY.ON);

				if(period != null) {
					switch(period)
					{
					case ScenarioFormat.PREFAB_VALID_PERIOD.メッセージが終わるまで:
						m_onEndMessageEvent += () => InactivePrefab(prefab);
						break;
					case ScenarioFormat.PREFAB_VALID_PERIOD.次に遷移するまで:
						m_onTransNextEvent += () => InactivePrefab(prefab);
						break;
					}
				}
				else if(time != null) {
					m_timerMgr.Add(new Timer(time.Value, () => InactivePrefab(prefab)));
				}

				if(posX != null || posY != null) prefab.SetPos(posX, posY);
				if(dir != null) prefab.SetDir(dir.Value);
				if(scale != null) prefab.SetScale(scale.Value);
				// "-" stops the effect following a character; any other value must be a known
				// character ID.
				if(followCharaId != null) prefab.SetFollowChara((followCharaId == "-") ? null : m_charaList[followCharaId]);
				if(followOffsetPosX != null || followOffsetPosY != null) prefab.SetFollowOffsetPos(followOffsetPosX, followOffsetPosY);
				if(layer != null) prefab.SetLayer(layer.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void InactivePrefab(PrefabData prefab)
		{
			prefab.SetActive(false);
		}

		/// <summary>
		/// Runs at once, with no delay key. A command without a content key changes nothing and
		/// leaves the voice button unset.
		/// </summary>
		private void Exec_Message(int start, int end)
		{
			string id = null;
			string text = null;
			int speed = m_msgSpeed;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.MESSAGE_KEY key = (ScenarioFormat.MESSAGE_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.MESSAGE_KEY.ID:		id = value; break;
				case ScenarioFormat.MESSAGE_KEY.内容:		text = value; break;
				case ScenarioFormat.MESSAGE_KEY.スピード:	speed = int.Parse(value); break;
				default:								break;
				}
			}

			if(text != null) {
				MessageData data = m_messageList[id];
				// The returned button is kept for Update_Exec, which shows or hides it at the end
				// of the page.
				m_nowMsgVoicePlayBtn = s_scenarioUI.SetMessage(data.m_pos, data.m_name, text, speed);
				// Within the speaker's group, the speaker moves to 手前 and every other member to
				// 背景. Characters in other groups are left alone.
				if(data.m_charaId != "-") {
					string group = m_charaList[data.m_charaId].m_group;
					foreach(string charaId in m_charaList.Keys) {
						CharaData chara = m_charaList[charaId];
						if(chara.m_group != group) continue;

						chara.SetLayer((charaId == data.m_charaId) ? ScenarioFormat.CHARA_LAYER.手前 : ScenarioFormat.CHARA_LAYER.背景);
					}
				}
			}
		}
		private void Exec_TransCondition(int start, int end)
		{
			ScenarioFormat.TRANS_CONDITION? condition = null;
			float? time = null;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.TRANS_CONDITION_KEY key = (ScenarioFormat.TRANS_CONDITION_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.TRANS_CONDITION_KEY.条件:		condition = (ScenarioFormat.TRANS_CONDITION)int.Parse(value); break;
				case ScenarioFormat.TRANS_CONDITION_KEY.条件_時間:	time = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			// With a condition, exactly one path is chosen. For example, 動画再生が終了したら sets tap false
			// and movie true, so the page waits in TRANSWAIT_END_PLAYMOVIE.
			if(condition != null) {
				m_isTransCondition_Tap = (condition == ScenarioFormat.TRANS_CONDITION.メッセージ終了後にタップされたら);
				m_isTransCondition_EndPlayMovie = (condition == ScenarioFormat.TRANS_CONDITION.動画再生が終了したら);
			}
			else {
				m_isTransCondition_Tap = false;
				m_isTransCondition_EndPlayMovie = false;
				m_timerMgr.Add(new Timer(time.Value, () => SetState(IsExecutedAllData() ? STATE.ALL_END : STATE.EXEC)));
			}
		}
		/// <summary>
		/// The four fade handlers share one shape: the time key is required, and the optional delay
		/// is applied through Exec.
		/// </summary>
		private void Exec_FadeIn_Black(int start, int end)
		{
			float? time = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.FADEIN_BLACK_KEY key = (ScenarioFormat.FADEIN_BLACK_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.FADEIN_BLACK_KEY.時間:			time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.FADEIN_BLACK_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.FadeIn_Black(time.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_FadeOut_Black(int start, int end)
		{
			float? time = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.FADEOUT_BLACK_KEY key = (ScenarioFormat.FADEOUT_BLACK_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.FADEOUT_BLACK_KEY.時間:			time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.FADEOUT_BLACK_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.FadeOut_Black(time.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_FadeIn_White(int start, int end)
		{
			float? time = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.FADEIN_WHITE_KEY key = (ScenarioFormat.FADEIN_WHITE_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.FADEIN_WHITE_KEY.時間:		time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.FADEIN_WHITE_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.FadeIn_White(time.Value);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_FadeOut_White(int start, int end)
		{
			float? time = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.FADEOUT_WHITE_KEY key = (ScenarioFormat.FADEOUT_WHITE_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.FADEOUT_WHITE_KEY.時間:			time = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.FADEOUT_WHITE_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:											break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.FadeOut_White(time.Value);
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// The ID key copies all four values from the swing table, so the command must include it
		/// or the .Value reads below throw.
		/// </summary>
		private void Exec_Swing_Bg(int start, int end)
		{
			int? times = null;
			float? cycleTime = null;
			float? vectorX = null;
			float? vectorY = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.SWING_BG_KEY key = (ScenarioFormat.SWING_BG_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.SWING_BG_KEY.ID:
					SwingBgData swingBgData = m_swingBgDataList[value];
					times = swingBgData.m_times;
					cycleTime = swingBgData.m_cycleTime;
					vectorX = swingBgData.m_vectorX;
					vectorY = swingBgData.m_vectorY;
					break;
				case ScenarioFormat.SWING_BG_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.StartSwingBg(times.Value, cycleTime.Value, vectorX.Value, vectorY.Value);
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// The UI switch can be delayed like the other commands; the second argument is passed as
		/// false.
		/// </summary>
		private void Exec_Ending_ChangeUI(int start, int end)
		{
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.ENDING_CHANGEUI_KEY key = (ScenarioFormat.ENDING_CHANGEUI_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.ENDING_CHANGEUI_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.ChangeDispUiType(ScenarioUI.DISP_UI_TYPE.ENDING, false);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_Ending_Play(int start, int end)
		{
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.ENDING_PLAY_KEY key = (ScenarioFormat.ENDING_PLAY_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.ENDING_PLAY_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.PlayEnding();
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_Movie_ChangeUI(int start, int end)
		{
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.MOVIE_CHANGEUI_KEY key = (ScenarioFormat.MOVIE_CHANGEUI_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.MOVIE_CHANGEUI_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:									break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				s_scenarioUI.ChangeDispUiType(ScenarioUI.DISP_UI_TYPE.PLAY_MOVIE, false);
			};
			Exec(delayTime, execFunc);
		}
		private void Exec_Movie_Volume(int start, int end)
		{
			float? volume = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.MOVIE_VOLUME_KEY key = (ScenarioFormat.MOVIE_VOLUME_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.MOVIE_VOLUME_KEY.音量:			volume = float.Parse(value, CultureInfo.InvariantCulture); break;
				case ScenarioFormat.MOVIE_VOLUME_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				GameMgr.GetIns().GetSoundMgrIns().SetMovieVolume(volume.Value);
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// Plays the movie already preloaded into the full-screen player and routes its end to
		/// OnEndPlayMovie.
		/// </summary>
		private void Exec_Movie_Play(int start, int end)
		{
			string id = null;
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.MOVIE_PLAY_KEY key = (ScenarioFormat.MOVIE_PLAY_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.MOVIE_PLAY_KEY.ID:			id = value; break;
				case ScenarioFormat.MOVIE_PLAY_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				MovieTextureManager.FullScreen movieFullScreen = Toolbox.MovieTextureManager.fullScreen;
				movieFullScreen.SetCallbackEnd(new MovieTextureManager.FullScreen.MovieEnd(OnEndPlayMovie));
				movieFullScreen.Play();
			};
			Exec(delayTime, execFunc);
		}
		/// <summary>
		/// Advances the page only if it is waiting on the movie, but always restores the NORMAL UI.
		/// SkipMovie reaches this as well.
		/// </summary>
		private void OnEndPlayMovie()
		{
			if(IsState(STATE.TRANSWAIT_END_PLAYMOVIE)) {
				SetState(STATE.EXEC);
			}
			s_scenarioUI.ChangeDispUiType(ScenarioUI.DISP_UI_TYPE.NORMAL, false);
		}
		/// <summary>
		/// Stops the full-screen player, with the same optional delay as the other commands.
		/// </summary>
		private void Exec_Movie_DisplayEnd(int start, int end)
		{
			float delayTime = 0f;
			for(int i=start; i<end; i+=2) {
				ScenarioFormat.MOVIE_DISPLAYEND_KEY key = (ScenarioFormat.MOVIE_DISPLAYEND_KEY)int.Parse(m_dataList[i]);
				string value = m_dataList[i+1];

				switch(key)
				{
				case ScenarioFormat.MOVIE_DISPLAYEND_KEY.実行遅延時間:	delayTime = float.Parse(value, CultureInfo.InvariantCulture); break;
				default:										break;
				}
			}

			Timer.OnEndDelegate execFunc = () =>
			{
				MovieTextureManager.FullScreen movieFullScreen = Toolbox.MovieTextureManager.fullScreen;
				movieFullScreen.Stop();
			};
			Exec(delayTime, execFunc);
		}






		//----------
		// 更新テーブル
		//----------
		private void InitUpdateTbl()
		{
			m_updateTbl[(int)STATE.STARTWAIT] = Update_StartWait;
			m_updateTbl[(int)STATE.EXEC] = Update_Exec;
			m_updateTbl[(int)STATE.TRANSWAIT_END_MSG] = Update_TransWaitEndMsg;
			m_updateTbl[(int)STATE.TRANSWAIT_TAP] = Update_TransWaitTap;
			m_updateTbl[(int)STATE.TRANSWAIT_END_TIMER] = Update_TransWaitTimer;
			m_updateTbl[(int)STATE.TRANSWAIT_END_PLAYMOVIE] = Update_TransWaitEndPlayMovie;
			m_updateTbl[(int)STATE.ALL_END] = Update_AllEnd;
			m_updateTbl[(int)STATE.ENDWAIT] = Update_EndWait;
		}
		public void Update()
		{
			// Timers tick first, so a timer that changes the state has its new state handled in
			// the same frame.
			m_timerMgr.Update();
			// Voice end and lip sync are checked every frame, whatever the state.
			CheckVoiceEnd();
			
			m_updateTbl[(int)m_state]();
		}
		private void Update_StartWait()
		{
		}
		/// <summary>
		/// Runs one page: clears the previous page's leftovers, executes commands until a page
		/// break, then picks the wait state and starts the typewriter.
		/// </summary>
		private void Update_Exec()
		{
			// While paused the state stays EXEC, so the page runs on the first unpaused frame.
			if(m_isPausing) return;

			m_isTransCondition_Tap = true;	// メッセージのcase文で、m_isTransCondition_Tapをtrueにしない限りはタップしたら遷移

			s_scenarioUI.ClearMessage();

			// The previous page's voice is cut, which also fires its queued voice-end face and
			// motion changes through OnStopVoice.
			StopVoice();
			s_scenarioUI.StopSwingBg();
			m_nowMsgVoicePlayBtn = null;
			m_nowMsgVoice = null;

			m_speakChara = null;

			// Deactivates everything that was registered to last until the next transition.
			if(m_onTransNextEvent != null) {
				m_onTransNextEvent();
				m_onTransNextEvent = null;
			}

			while(true) {
				m_dataIdx++;
				// A null where a tag number is expected marks a page break. The earlier command's
				// terminator has already been consumed by the scan below.
				if(m_dataList[m_dataIdx] == null) {
					if(m_isTransCondition_Tap) {
						SetState(STATE.TRANSWAIT_END_MSG);
					}
					else if(m_isTransCondition_EndPlayMovie) {
						SetState(STATE.TRANSWAIT_END_PLAYMOVIE);
					}
					else {
						SetState(STATE.TRANSWAIT_END_TIMER);
					}

					// Started after every command has run, so it shows the text set by
					// Exec_Message on this page.
					s_scenarioUI.StartTypewriter(m_isTransCondition_Tap);

					if(m_nowMsgVoicePlayBtn != null) {
						bool isActive = (m_nowMsgVoice != null);
						m_nowMsgVoicePlayBtn.SetActive(isActive);
						if(isActive) {
							// Copied so a click replays this page's voice even after m_nowMsgVoice
							// is cleared for the next page.
							string tmp = m_nowMsgVoice;
							UIEventListener.Get(m_nowMsgVoicePlayBtn).onClick = (g) =>
							{
								StopVoice();
								PlayLogVoice(tmp);
							};
						}
					}
					break;
				}

				int idx = m_dataIdx;
				int? next = null;
				// Finds the command's terminating null. For example, for [t, k, v, null] starting
				// at index 0, next is 3, so the handler gets start 1 and end 3 and reads one pair.
				for(int i=idx; true; ++i) {
					if(m_dataList[i] != null) continue;

					next = i;
					break;
				}
				// Moved past the command before the handler runs. The loop's next increment lands
				// on the following command or a page break.
				m_dataIdx = next.Value;

				ScenarioFormat.TAG_NO no = (ScenarioFormat.TAG_NO)int.Parse(m_dataList[idx++]);
				m_execTbl[(int)no](idx, m_dataIdx);
			}
		}
		private void Update_TransWaitEndMsg()
		{
		}
		private void Update_TransWaitTap()
		{
			// The countdown runs only in auto mode, with no voice playing, when not paused and
			// while the timer is above zero. A non-positive interval from the UI means the
			// countdown never starts.
			if(m_isAutoMessageMode && !m_isPlayingVoice && !m_isPausing && m_autoMessageIntervalTimer > 0f) {
				m_autoMessageIntervalTimer -= Time.deltaTime;
				if(m_autoMessageIntervalTimer <= 0f) {
					SetAutoMessageIntervalTimer();
					// Plays the same feed sound as a manual tap in OnClick before advancing.
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_FEED_TEXT);
					SetState(STATE.EXEC);
				}
			}
		}
		private void Update_TransWaitTimer()
		{
		}
		private void Update_TransWaitEndPlayMovie()
		{
		}
		private void Update_AllEnd()
		{
		}
		private void Update_EndWait()
		{
		}


		/// <summary>
		/// Moves a page waiting for its message to end to TRANSWAIT_TAP, or to ALL_END if the data
		/// is exhausted. Handlers queued until the message ends run whatever the state.
		/// </summary>
		public void OnEndMessage()
		{
			if(IsState(STATE.TRANSWAIT_END_MSG)) SetState(IsExecutedAllData() ? STATE.ALL_END : STATE.TRANSWAIT_TAP);
			
			if(m_onEndMessageEvent != null) {
				m_onEndMessageEvent();
				m_onEndMessageEvent = null;
			}
		}
		/// <summary>
		/// A tap after the message finishes advances the page. A tap while text is still typing
		/// only shows the rest; other states ignore it.
		/// </summary>
		public void OnClick()
		{
			if(IsState(STATE.TRANSWAIT_TAP)) {
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_FEED_TEXT);
				SetState(STATE.EXEC);
			}
			else if(IsState(STATE.TRANSWAIT_END_MSG)) {
				s_scenarioUI.ShowMessageToLast();
			}
		}

		/// <summary>
		/// Shared by natural voice end and StopVoice: it closes the speaker's mouth, then runs and
		/// clears the voice-end handlers.
		/// </summary>
		private void OnStopVoice()
		{
			m_isPlayingVoice = false;
			if(m_speakChara != null) m_speakChara.ChangeSpeakFace(false);

			if(m_onEndVoiceEvent != null) {
				m_onEndVoiceEvent();
				m_onEndVoiceEvent = null;
			}
		}
		/// <summary>
		/// Only effects whose position-follow target is this character move. Setting an explicit
		/// position on an effect clears its follow target.
		/// </summary>
		private void OnChangeCharaPos(CharaData chara)
		{
			foreach(string key in m_charaEffectList.Keys) {
				PrefabData prefab = m_charaEffectList[key];
				if(prefab.GetFollowChara_Pos() != chara) continue;

				prefab.UpdateFollowPos();
			}
		}
		private void OnChangeCharaLayer(CharaData chara)
		{
			foreach(string key in m_charaEffectList.Keys) {
				PrefabData prefab = m_charaEffectList[key];
				if(prefab.GetFollowChara_Layer() != chara) continue;

				prefab.UpdateFollowLayer();
			}
		}
		private void OnChangeCharaDir(CharaData chara)
		{
			foreach(string key in m_charaEffectList.Keys) {
				PrefabData prefab = m_charaEffectList[key];
				if(prefab.GetFollowChara_Dir() != chara) continue;

				prefab.UpdateFollowDir();
			}
		}




		//----------
		// 状態
		//----------
		private void SetState(STATE state)
		{
			// A repeat of the current state is ignored, so OnAllEnd fires once per entry into
			// ALL_END.
			if(IsState(state)) return;

			m_state = state;
			if(IsState(STATE.ALL_END)) s_scenarioUI.OnAllEnd();
		}

		private bool IsState(STATE state)
		{
			return (m_state == state);
		}

		// スクリプトを全て実行したか
		public bool IsExecutedAllData()
		{
			// At a page end m_dataIdx points at the page-break null. For example, with 10 entries
			// and m_dataIdx at 9, the data is done.
			return (m_dataIdx + 1) >= m_dataList.Count;
		}

		public void SetAutoMessageMode(bool isAuto)
		{
			// The countdown resets only when turning auto mode on; turning it off just stops the
			// countdown.
			if(m_isAutoMessageMode == isAuto) return;
			m_isAutoMessageMode = isAuto;
			if(!m_isAutoMessageMode) return;
			SetAutoMessageIntervalTimer();
		}
		private void SetAutoMessageIntervalTimer()
		{
			m_autoMessageIntervalTimer = s_scenarioUI.GetIntervalOnAutoMessageMode();
		}

		public void SetPause(bool isPause)
		{
			// The countdown restarts from the full interval both on pausing and on resuming.
			m_isPausing = isPause;
			SetAutoMessageIntervalTimer();
		}

		public void SkipMovie()
		{
			OnEndPlayMovie();
		}

		private void PlayVoice(string id)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlayVoiceScenario(id, m_voiceStop_FadeOutTime);
			// This flag blocks auto advance and enables lip sync and voice-end handling in
			// CheckVoiceEnd.
			m_isPlayingVoice = true;
		}
		private void StopVoice()
		{
			// Does nothing unless a scenario voice is marked as playing, so voice-end handlers do
			// not fire twice.
			if(!m_isPlayingVoice) return;
			GameMgr.GetIns().GetSoundMgrIns().StopVoiceAll(m_voiceStop_FadeOutTime);
			OnStopVoice();
		}

		private void CheckVoiceEnd()
		{
			if(!m_isPlayingVoice) return;
			
			if(!GameMgr.GetIns().GetSoundMgrIns().IsVoicePlaying()) {
				OnStopVoice();
			}
			else if(m_speakChara != null) {
				// Lip sync: the mouth opens when the voice bus peak reaches the threshold scaled
				// by the voice volume. For example, a threshold of 0.1 at volume 0.5 opens it from
				// peak 0.05.
				float peakLevel = CriAtom.GetBusAnalyzerInfo(VOICE_BUS_NO).peakLevels[0];
				SoundMgr smgr = GameMgr.GetIns().GetSoundMgrIns();
				float voc = smgr.IsVoiceMuted() ? 0f : smgr.GetVoiceVolume();
				// Volumes below the UI threshold, or a muted voice, give a scaled threshold of 0,
				// so any non-negative peak counts as speaking.
				if(voc < s_scenarioUI.m_thresholdVoiceVolOpenMouth) voc = 0f;
				bool isSpeakFace = (peakLevel >= s_scenarioUI.m_thresholdPeakLevelOpenMouth * voc);
				m_speakChara.ChangeSpeakFace(isSpeakFace);
			}
		}


		/// <summary>
		/// Uses a separate flag from PlayVoice, so replaying from the button neither blocks auto
		/// advance nor triggers lip sync or voice-end handlers.
		/// </summary>
		private void PlayLogVoice(string id)
		{
			GameMgr.GetIns().GetSoundMgrIns().PlayVoiceScenario(id, m_voiceStop_FadeOutTime);
			m_isPlayingVoice_Log = true;
		}
		public void StopLogVoice()
		{
			if(!m_isPlayingVoice_Log) return;
			GameMgr.GetIns().GetSoundMgrIns().StopVoiceAll(m_voiceStop_FadeOutTime);
			m_isPlayingVoice_Log = false;
		}

		/// <summary>
		/// The scenario BGM volume is the "Sub_bgm" category volume; environment sound uses
		/// "Sub_se" below.
		/// </summary>
		private void SetBgmVolume(float vol)
		{
			CriAtom.SetCategoryVolume("Sub_bgm", vol);
		}

		private void SetEnvSoundVolume(float vol)
		{
			CriAtom.SetCategoryVolume("Sub_se", vol);
		}









		//----------
		// データ型
		//----------
		private delegate void ExecDelegate(int start, int end);
		private delegate void OnEndMessageDelegate();
		private delegate void OnEndVoiceDelegate();
		private delegate void OnTransNextDelegate();
		private delegate void SetupDelegate(string[] items);
		private delegate void UpdateDelegate();

		/// <summary>
		/// A null sprite stands for a "-" column in the background definition.
		/// </summary>
		private class BgData
		{
			public Sprite m_backSprite {get; private set;}
			public Sprite m_frontSprite {get; private set;}
			public Sprite m_filterSprite {get; private set;}

			public BgData(Sprite backSprite, Sprite frontSprite, Sprite filterSprite)
			{
				m_backSprite = backSprite;
				m_frontSprite = frontSprite;
				m_filterSprite = filterSprite;
			}
		}
		/// <summary>
		/// Wraps one character instance and caches its position, layer, direction and scale, so a
		/// setter does nothing when the value is unchanged. Changes to position, layer and
		/// direction raise events for following effects.
		/// </summary>
		public class CharaData
		{
			/// <summary>
			/// Faces are chosen by name. ChangeSpeakFace swaps these substrings to switch between
			/// the closed-mouth and open-mouth versions of the same face.
			/// </summary>
			private const string NOT_SPEAK_FACE_KEYWORD = "_01";
			private const string SPEAK_FACE_KEYWORD = "_02";
			
			private readonly GameObject m_gameObj;
			private float m_posX;
			private float m_posY;
			private ScenarioFormat.CHARA_LAYER m_layer = ScenarioFormat.CHARA_LAYER.中間;
			private ScenarioFormat.CHARA_DIR m_dir;
			private float m_scale = 1f;
			private readonly FlMotion m_rootMotion;
			private readonly FlMotion m_faceMotion;
			private bool m_isSpeakFace;

			public string m_face {get; private set;}
			public string m_group {get; private set;}

			public delegate void OnChangePosDelegate(CharaData chara);
			public event OnChangePosDelegate m_onChangePosEvent;
			public delegate void OnChangeLayerDelegate(CharaData chara);
			public event OnChangeLayerDelegate m_onChangeLayerEvent;
			public delegate void OnChangeDirDelegate(CharaData chara);
			public event OnChangeDirDelegate m_onChangeDirEvent;

			/// <summary>
			/// Finds the "MOT_root" child and its two motions, then starts the character hidden at
			/// position (0, 0).
			/// </summary>
			public CharaData(string id, GameObject gameObj, string group)
			{
				m_gameObj = gameObj;
				m_group = group;

				FlRoot flRoot = m_gameObj.transform.FindChild("MOT_root").GetComponent<FlRoot>();
				GameObject rootObj = flRoot.gameObject;
				m_rootMotion = FlUtility.FindUI<FlMotion>(flRoot, rootObj, "MOT_root");
				m_faceMotion = FlUtility.FindUI<FlMotion>(flRoot, rootObj, "MOT_mc_face");
				
				m_gameObj.SetActive(false);
				// Forced, because the cached coordinates already equal 0 and would otherwise skip
				// placing the object.
				SetPos(0f, 0f, true);
			}

			public void SetActive(bool active)
			{
				m_gameObj.SetActive(active);
			}

			/// <summary>
			/// A null axis keeps its cached value. The object moves and the position event fires
			/// only when an axis actually changes.
			/// </summary>
			public void SetPos(float? x, float? y, bool isForce = false)
			{
				bool isChangedPos = false;
				if(isForce || (x != null && (m_posX != x.Value || x == null))) {
					m_posX = x.Value;
					isChangedPos = true;
				}
				if(isForce || (y != null && (m_posY != y.Value || y == null))) {
					m_posY = y.Value;
					isChangedPos = true;
				}
				if(isChangedPos) UpdatePos();
			}
			public void UpdatePos()
			{
				m_gameObj.transform.position = s_scenarioUI.ConvAbsolutePos(m_posX, m_posY);
				if(m_onChangePosEvent != null) m_onChangePosEvent(this);
			}

			public void SetLayer(ScenarioFormat.CHARA_LAYER layer)
			{
				if(m_layer == layer) return;
				m_layer = layer;
				m_rootMotion.SetSortLayer(ScenarioFormat.GetCharaSortingLayerName(m_layer));
				if(m_onChangeLayerEvent != null) m_onChangeLayerEvent(this);
			}

			public void SetDir(ScenarioFormat.CHARA_DIR dir)
			{
				// Any change of m_dir negates the x scale once, and the x scale sign is the only
				// mirroring applied.
				if(m_dir == dir) return;
				m_dir = dir;

				Transform trans = m_gameObj.transform;
				Vector3 tmp = trans.localScale;
				tmp.x *= -1f;
				trans.localScale = tmp;

				if(m_onChangeDirEvent != null) m_onChangeDirEvent(this);
			}

			/// <summary>
			/// Scales relative to the current value, so the mirror sign survives. For example,
			/// going from 1 to 1.5 multiplies by 1.5, and then to 0.75 multiplies by 0.5. Z is left
			/// untouched.
			/// </summary>
			public void SetScale(float scale)
			{
				if(m_scale == scale) return;
				
				Transform trans = m_gameObj.transform;
				Vector3 tmp = trans.localScale;
				float ratio = scale / m_scale;
				tmp.x *= ratio;
				tmp.y *= ratio;
				trans.localScale = tmp;

				m_scale = scale;
			}

			public Vector3 GetPos()
			{
				return m_gameObj.transform.position;
			}
			public ScenarioFormat.CHARA_LAYER GetLayer()
			{
				return m_layer;
			}
			public bool IsDirNormal()
			{
				return (m_dir == ScenarioFormat.CHARA_DIR.通常);
			}

			/// <summary>
			/// Pauses the face motion on the named label and records whether that label is a
			/// speaking face.
			/// </summary>
			public void SetFace(string face)
			{
				m_faceMotion.SetMotionPause(face);
				m_face = face;

				m_isSpeakFace = face.Contains(SPEAK_FACE_KEYWORD);
			}
			public bool IsSpeakFace()
			{
				return m_isSpeakFace;
			}
			/// <summary>
			/// For example, "smile_01" becomes "smile_02" when opening the mouth. A face without
			/// the keyword stays the same label.
			/// </summary>
			public void ChangeSpeakFace(bool isSpeakFace)
			{
				if(m_isSpeakFace == isSpeakFace) return;
				SetFace(isSpeakFace ? m_face.Replace(NOT_SPEAK_FACE_KEYWORD, SPEAK_FACE_KEYWORD) : m_face.Replace(SPEAK_FACE_KEYWORD, NOT_SPEAK_FACE_KEYWORD));
			}

			public void SetMotion(string motion)
			{
				m_rootMotion.SetMotionPlay(motion);
			}

			public void ClearEvent()
			{
				m_onChangePosEvent = null;
				m_onChangeLayerEvent = null;
				m_onChangeDirEvent = null;
			}
		}
		/// <summary>
		/// Wraps one effect instance. It can follow a character's position, layer and direction
		/// separately, and any explicit setter breaks that one link.
		/// </summary>
		public class PrefabData
		{
			private readonly GameObject m_gameObj;
			private readonly ParticleSystemRenderer[] m_rendererList;
			/// <summary>
			/// Stays MAX only until the constructor sets the real type.
			/// </summary>
			private ScenarioFormat.PREFAB_TYPE m_type = ScenarioFormat.PREFAB_TYPE.MAX;
			private float m_fadeoutTime;
			private float m_posX;
			private float m_posY;
			private ScenarioFormat.PREFAB_DIR m_dir;
			private float m_scale = 1f;

			private ScenarioFormat.CHARA_LAYER m_layer = ScenarioFormat.CHARA_LAYER.中間;
			private CharaData m_followChara_Pos;
			private CharaData m_followChara_Layer;
			private CharaData m_followChara_Dir;
			private float m_followOffsetPosX;
			private float m_followOffsetPosY;

			private bool m_isDidFadeout;


			public PrefabData(string id, GameObject gameObj, ScenarioFormat.PREFAB_TYPE type, float fadeoutTime)
			{
				m_gameObj = gameObj;
				m_type = type;
				m_fadeoutTime = fadeoutTime;

				// The base scale is set at creation; SetScale then multiplies relative to m_scale,
				// starting from 1.
				m_gameObj.transform.localScale = (Vector3.one * 320f);
				m_gameObj.SetActive(false);

				if(type == ScenarioFormat.PREFAB_TYPE.キャラエフェクト) {
					// Only character effects collect renderers, which SetLayerCommon later
					// relabels.
					m_rendererList = m_gameObj.GetComponentsInChildren<ParticleSystemRenderer>(true);
				}

				SetPos(0f, 0f, true);
			}

			public void SetActive(bool active)
			{
				// Reactivating after a fade-out snaps alpha back to 1 at once. Deactivation fades
				// out over m_fadeoutTime if it is positive, otherwise it hides the object at once.
				if(active) {
					m_gameObj.SetActive(true);
					if(m_isDidFadeout) {
						iTween.FadeTo(m_gameObj, 1f, 0f);
						m_isDidFadeout = false;
					}
				}
				else if(m_fadeoutTime > 0f) {
					if(m_gameObj.GetComponent<TweenColor>() == null) m_gameObj.AddComponent<TweenColor>();
					// On completion, iTween calls OnEndFadeoutPrefab on the UI root object and
					// passes this effect's GameObject as the parameter.
					iTween.FadeTo(
						m_gameObj,
						iTween.Hash(
							"alpha",	0f,
							"time",		m_fadeoutTime,
							"oncomplete", "OnEndFadeoutPrefab",
							"oncompleteparams", m_gameObj,
							"oncompletetarget", s_scenarioUI.GetRootObj()
						)
					);
					m_isDidFadeout = true;
				}
				else {
					m_gameObj.SetActive(false);
				}
			}

			/// <summary>
			/// Changes alpha instantly, with zero time, without changing the active state.
			/// </summary>
			public void SetVisibility(bool isOn)
			{
				if(m_gameObj.GetComponent<TweenColor>() == null) m_gameObj.AddComponent<TweenColor>();
				iTween.FadeTo(
					m_gameObj,
					isOn ? 1f : 0f,
				0f);
			}

			public void SetPos(float? x, float? y, bool isForce = false)
			{
				// An explicit position ends position following, but layer and direction following
				// are kept.
				m_followChara_Pos = null;

				bool isChangedPos = false;
				if(isForce || (x != null && (m_posX != x.Value || x == null))) {
					m_posX = x.Value;
					isChangedPos = true;
				}
				if(isForce || (y != null && (m_posY != y.Value || y == null))) {
					m_posY = y.Value;
					isChangedPos = true;
				}
				if(isChangedPos) UpdatePos();
			}
			public void UpdatePos()
			{
				Vector3 pos = Vector3.zero;
				// Character effects use the UI's converted coordinates, like characters;
				// background effects use the raw values as world coordinates.
				if(m_type == ScenarioFormat.PREFAB_TYPE.キャラエフェクト) {
					pos = s_scenarioUI.ConvAbsolutePos(m_posX, m_posY);
				}
				else {
					pos.x = m_posX;
					pos.y = m_posY;
				}
				m_gameObj.transform.position = pos;
			}

			public void SetDir(ScenarioFormat.PREFAB_DIR dir)
			{
				m_followChara_Dir = null;
				SetDirCommon(dir);
			}
			/// <summary>
			/// Mirrors by negating the x scale and the x and z Euler angles of the object and its
			/// direct children, so rotated particles mirror as well. For example, a z rotation of
			/// 30 becomes -30.
			/// </summary>
			private void SetDirCommon(ScenarioFormat.PREFAB_DIR dir)
			{
				if(m_dir == dir) return;
				m_dir = dir;

				Transform trans = m_gameObj.transform;

				Vector3 scale = trans.localScale;
				scale.x *= -1f;
				trans.localScale = scale;

				Vector3 rot = trans.localRotation.eulerAngles;
				rot.x *= -1f;
				rot.z *= -1f;
				trans.localRotation = Quaternion.Euler(rot);

				for(int i=0; i<trans.childCount; ++i) {
					Transform childTrans = trans.GetChild(i);
					Vector3 childRot = childTrans.localRotation.eulerAngles;
					childRot.x *= -1f;
					childRot.z *= -1f;
					childTrans.localRotation = Quaternion.Euler(childRot);
				}
			}
			
			public void SetScale(float scale)
			{
				if(m_scale == scale) return;
				
				Transform trans = m_gameObj.transform;
				Vector3 tmp = trans.localScale;
				float ratio = scale / m_scale;
				tmp.x *= ratio;
				tmp.y *= ratio;
				trans.localScale = tmp;

				m_scale = scale;
			}

			/// <summary>
			/// Sets all three follow links at once. null clears them, and a character syncs
			/// position, layer and direction immediately.
			/// </summary>
			public void SetFollowChara(CharaData chara)
			{
				m_followChara_Pos = m_followChara_Layer = m_followChara_Dir = chara;
				if(chara == null) return;

				UpdateFollowPos();
				UpdateFollowLayer();
				UpdateFollowDir();
			}
			/// <summary>
			/// The offset is multiplied by the UI's absolute size in UpdateFollowPos. For example,
			/// 0.1 with a width of 10 shifts by 1 unit. It is re-applied only while position
			/// following is active.
			/// </summary>
			public void SetFollowOffsetPos(float? x, float? y)
			{
				bool isChangedPos = false;
				if(x != null) {
					if(m_followOffsetPosX != x.Value || x == null) {
						m_followOffsetPosX = x.Value;
						isChangedPos = true;
					}
				}
				if(y != null) {
					if(m_followOffsetPosY != y.Value || y == null) {
						m_followOffsetPosY = y.Value;
						isChangedPos = true;
					}
				}
				if(isChangedPos && m_followChara_Pos != null) UpdateFollowPos();
			}
			/// <summary>
			/// An explicit layer ends layer following. Only the renderers collected in the
			/// constructor are changed.
			/// </summary>
			public void SetLayer(ScenarioFormat.CHARA_LAYER layer)
			{
				m_followChara_Layer = null;
				SetLayerCommon(layer);
			}
			private void SetLayerCommon(ScenarioFormat.CHARA_LAYER layer)
			{
				if(m_layer == layer) return;
				m_layer = layer;
				string sortingLayerName = ScenarioFormat.GetCharaSortingLayerName(m_layer);
				for(int i=0; i<m_rendererList.Length; ++i) {
					m_rendererList[i].sortingLayerName = sortingLayerName;
				}
			}

			public CharaData GetFollowChara_Pos()
			{
				return m_followChara_Pos;
			}
			public CharaData GetFollowChara_Layer()
			{
				return m_followChara_Layer;
			}
			public CharaData GetFollowChara_Dir()
			{
				return m_followChara_Dir;
			}
			/// <summary>
			/// The effect takes the followed character's world position plus the scaled offset.
			/// </summary>
			public void UpdateFollowPos()
			{
				Vector3 charaPos = m_followChara_Pos.GetPos();
				Vector2 absSize = s_scenarioUI.GetAbsoluteSize();
				charaPos.x += m_followOffsetPosX * absSize.x;
				charaPos.y += m_followOffsetPosY * absSize.y;
				m_gameObj.transform.position = charaPos;
			}
			public void UpdateFollowLayer()
			{
				SetLayerCommon(m_followChara_Layer.GetLayer());
			}
			/// <summary>
			/// Maps the character's direction onto the effect's: 通常 stays 通常, and anything else
			/// becomes 左右反転.
			/// </summary>
			public void UpdateFollowDir()
			{
				SetDirCommon(m_followChara_Dir.IsDirNormal() ? ScenarioFormat.PREFAB_DIR.通常 : ScenarioFormat.PREFAB_DIR.左右反転);
			}
		}
		/// <summary>
		/// Holds one row of the swing-background table; an int.MaxValue repeat count comes from
		/// "-".
		/// </summary>
		private class SwingBgData
		{
			public int m_times { get; private set; }
			public float m_cycleTime { get; private set; }
			public float m_vectorX { get; private set; }
			public float m_vectorY { get; private set; }

			public SwingBgData(int times, float cycleTime, float vectorX, float vectorY)
			{
				m_times = times;
				m_cycleTime = cycleTime;
				m_vectorX = vectorX;
				m_vectorY = vectorY;
			}
		}
		/// <summary>
		/// Holds one message definition; a character ID of "-" means no speaker for layer changes.
		/// </summary>
		private class MessageData
		{
			public ScenarioFormat.NAME_DISP_POS m_pos { get; private set; }
			public string m_name { get; private set; }
			public string m_charaId {get; private set; }

			public MessageData(ScenarioFormat.NAME_DISP_POS pos, string name, string charaId)
			{
				m_pos = pos;
				m_name = name;
				m_charaId = charaId;
			}
		}
	}
}
