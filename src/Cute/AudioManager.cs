/*
 * Loads audio cue sheets from files under the app's persistent data folder and plays them through
 * three pools of CriAtomSource children: background music, sound effects and voices. Start
 * replaces each pool array with the sources found under its parent object, attaches a fader to
 * every player and only then registers the instance with Toolbox. Music goes through AddCueSheet
 * and then a numbered music slot, and the cue name is recorded so the same cue is not restarted.
 * Effects take the first idle slot and return its index, and the stop, pause and resume calls take
 * that index back. Volume setters take either a 0–10 level or a 0–1 float, and mute forces 0.
 */
#define USE_DBGSYS

using UnityEngine;
using System;
using System.Collections;

namespace Cute {
	public class AudioManager : MonoBehaviour,IManager {
		/// <summary>
		/// Start gives every music player this fade-out, in milliseconds as the player's fader
		/// takes it, so StopBgm fades for half a second unless StopFadeBgm has set another time.
		/// </summary>
		private const int BGM_FADEOUT_TIME		= 500;	///< BGMフェードアウト時間(ミリ秒)
		private const int SONG_PREVIEW_FADE_TIME = 500; ///< 試聴のフェードアウト時間
		private const int SONG_PREVIEW_FADE_SPACE_TIME = 1500; ///< 試聴オブジェクト表示までの時間

		private const float SE_FADE_TIME		= 0.5f;	///< SEフェードアウト処理時間(秒)


		public const int DELAY_TIME_OFFSET		= -4;				///CRIのバグ対策
		private const float VOULMN_BOOST_FACTOR	= 1.5f;	///Sonic3に対して、ほとんどの音が靴くので、音量を上げておく.
		public const string ACB_EXTENSION_WITHPARAM = "{0}.acb";	///< ACB拡張子(パラメータ付き)
		public const string ACB_EXTENSION		= ".acb";			///< ACB拡張子
		public const string AWB_EXTENSION_WITHPARAM = "{0}.awb";	///< AWB拡張子(パラメータ付き)
		public const string AWB_EXTENSION		= ".awb";			///< AWB拡張子
		///フォルダ名
		public const string BGM_ROOT = "b/";
		public const string SE_ROOT = "s/";
		public const string VOICE_ROOT = "v/";
		private const string STR_SUBFOLDER_BGM = BGM_ROOT;
		public const string STR_SUBFOLDER_SE = SE_ROOT;
		private const string STR_SUBFOLDER_SONG = "l/";
		private const string STR_SUBFOLDER_VOICE = VOICE_ROOT;
		private const string STR_SUBFOLDER_STORY = "c/";
		private const string STR_SUBFOLDER_ROOM = "r/";
		/// <summary>
		/// Once _criInitializeCount reaches this count, GetDelayTimeFromCRI returns 0.
		/// </summary>
		private const int CRI_RETRY_COUNT = 3;

		public const float VOICE_MASTER_VOLUME = 0.8f;

		[SerializeField] private GameObject _bgmParent; ///< BGM用の子供
		[SerializeField] private CriAtomSource[] _bgm = null;
		private int _bgmSourceCount = 0;

		[SerializeField] private GameObject _seParent; ///< SE用の子供
		[SerializeField] private CriAtomSource[] _se = null;
		private int _seSourceCount = 0;
		/// <summary>
		/// Start sizes this to the effect pool, and IsPlaySe and IsPrepSe read entry i as
		/// describing effect slot i.
		/// </summary>
		private SoundData[] _playingSe = null;

		[SerializeField] private GameObject _voiceParent; ///< ボイス用の子供
		[SerializeField] private CriAtomSource[] _voice = null;
		private int _voiceSourceCount = 0;

		public bool isDownloadVoiceUse = true; //ボイスはDL?




		/// <summary>
		/// Holds the cue name of the last PlayBgmFromName call and is cleared by StopBgm; a repeat
		/// request for the same name returns -1 and does not restart playback.
		/// </summary>
		string _bgmName = string.Empty;
		/// <summary>
		/// PlayBgmFromId compares this and _bgmCue with its arguments and skips playback when both
		/// match.
		/// </summary>
		int _cueId = -1;
		string _bgmCue = string.Empty;

		/// <summary>
		/// Set only when the pause handler finds a music slot preparing or playing, so a resume
		/// unpauses the slots only if something was running.
		/// </summary>
		bool _bgmPlaySuspend = false; ///< アプリケーションがサスペンド状態

		/// <summary>
		/// OnDestroy disposes every ACB handle held here.
		/// </summary>
		private System.Collections.Generic.Dictionary<string,CriAtomExAcb> _acbDictionary = new System.Collections.Generic.Dictionary<string, CriAtomExAcb>(); 
		private string[] STR_PREINSTALL_FILENAME=new string[]{"preinstall"}; //プリインストールの音



		protected bool _isRedy = false;
		public bool isRedy { get { return _isRedy; } }

		private bool _noSeMode = false;

		/// <summary>
		/// Read by GetSampleTime.
		/// </summary>
		private CriAtomExPlayback _playback;
		/// <summary>
		/// Set by every music Play, and Volume_Bgm passes it to player.Update so a volume change
		/// reaches the sound that is already playing.
		/// </summary>
		private CriAtomExPlayback _bgmPlayback;
		private float _sampleTime = 0;

		private int _delayTime = 0;
		private int _criDelayTime = 0;
		private int _criInitializeCount =0;
		public int delayTime{get{return _delayTime;} set{_delayTime=value;}}
		public string bgmName{get{return _bgmName;} set{_bgmName=value;}}
		public int cueId{get{return _cueId;} set{_cueId=value;}}
		public string bgmCue{get{return _bgmCue;} set{_bgmCue=value;}}
		private System.Action _callbackVoiseEnd;

		// ================================================================================
		// MonoBehaviour disp.
		// --------------------------------------------------------------------------------
	    /*!
	     * @brief 初期化
	     * @description
	     */
		void Awake() {
			
		}
		
		IEnumerator Start() {
			CriAtomExPlayer player = null;

			// BGM
			_bgm = _bgmParent.GetComponentsInChildren<CriAtomSource>();
			_bgmSourceCount = _bgm.Length;
			for(int i=0;i <_bgmSourceCount; ++i) {
				player = _bgm[i].player;
				// The fader is attached once here, so later fade-in and fade-out settings on the
				// player have a fader to act on.
				player.AttachFader();
				player.ResetFaderParameters();
				player.SetFadeOutTime(BGM_FADEOUT_TIME);
			}

			/// SE
			_se = _seParent.GetComponentsInChildren<CriAtomSource>();
			_seSourceCount = _se.Length;
			// Sized like the pool, so a slot index found in _se is also a valid index here.
			_playingSe = new SoundData[_seSourceCount];
			for(int i=0; i<_seSourceCount; ++i) {
				player = _se[i].player;
				player.AttachFader();
				player.ResetFaderParameters();
			}

			/// VOICE
			_voice = _voiceParent.GetComponentsInChildren<CriAtomSource>();
			_voiceSourceCount = _voice.Length;
			for(int i=0; i<_voiceSourceCount; ++i) {
				player = _voice[i].player;
				player.AttachFader();
				player.ResetFaderParameters();
			}
			
			///シングルトン登録
			Toolbox.AudioManager = this;
			
			yield break;
		}
		
		public void ResetSoundMode() {
			_noSeMode = false;
		}
		
		void Update() {

		}

		/*
		 * @brief Pause callback.
		 * @param アプリケーションのサスペンド状態.
		 * @note  サスペンド状態検知イベント関数.
		 * @note  ガラケーのサウンド動作に合わせて、アプリケーションの状態に合わせて音楽を再生/停止する.
		 */
		void OnApplicationPause(bool pauseStatus)
		{
			// On pause, every music slot that is preparing or playing is paused and the flag
			// remembers it; on resume, all slots are unpaused only if that flag is set.
			if(pauseStatus)
			{
				_bgmPlaySuspend = false;
				for(int i=0;i<_bgmSourceCount;++i) {
					if (_bgm[i].status == CriAtomSource.Status.Prep || _bgm[i].status == CriAtomSource.Status.Playing) {
						_bgm[i].Pause(true);
						_bgmPlaySuspend = true;
					}
				}
			}
			else
			{
				if(_bgmPlaySuspend) {
					for(int i=0;i<_bgmSourceCount;++i) {
						_bgm[i].Pause(false);
					}
				}
			}
		}
		
		/// <summary>
		/// Reads the cue at index 0 of the loaded ACB and returns its length, or -1 when the sheet
		/// isn't loaded or has no cue 0.
		/// </summary>
		public long GetMusicLength( string acbName ) {
			CriAtomExAcb acb = CriAtom.GetAcb ( acbName );
			CriAtomEx.CueInfo info = new CriAtomEx.CueInfo();

			if ( acb != null && acb.GetCueInfo( 0, out info) == true ) {
			    return info.length;
			}
			return -1;
		}
		
		/// <summary>
		/// A sheet counts as available only if it is registered and its ACB data is loaded.
		/// </summary>
		public bool IsAvailableCueSheet( string cueName ) {
			CriAtomCueSheet sheet = CriAtom.GetCueSheet( cueName );
			return sheet != null && sheet.acb != null;
		}
		
		/*!
		 * @brief 楽曲をAddします
		 * @param 楽曲のファイル名
		 * @note 
		 */
		 	//楽曲
		public bool AddCueSheet( string _name, string acbFile, string subFolderPath, string awbname = "") {///acbはエクステンション取る
			// Removes ".acb" anywhere in the name, e.g. "bgm01.acb" becomes "bgm01", so the sheet
			// is registered under the name that lookups use.
			_name = _name.Replace ( ACB_EXTENSION, string.Empty );
			
			bool isPreInst = false;
			for ( int i = 0; i < STR_PREINSTALL_FILENAME.Length; i++ ) {
				if ( string.Compare( _name, STR_PREINSTALL_FILENAME[i] ) == 0 ) {
					isPreInst = true;
					break;
				}
			}
			
				// Joins the persistent data path, "/", the sub folder and the file, e.g. "b/" and
				// "bgm01.acb" give ".../b/bgm01.acb".
				acbFile = string.Format ( "{0}{1}{2}{3}",Application.persistentDataPath,"/",subFolderPath, acbFile );
				if ( !string.IsNullOrEmpty( awbname ) ) {
					awbname =  string.Format ( "{0}{1}{2}{3}",Application.persistentDataPath,"/",subFolderPath, awbname );
				}
			// A name that is already registered returns true without loading again, so the new
			// paths are ignored for that name.
			if ( CriAtom.GetCueSheet( _name ) != null ) {
				return true;
			}
			CriAtomCueSheet cueSheet = CriAtom.AddCueSheet( _name, acbFile, awbname,null );
			
			if ( cueSheet == null ) {
				return false;
			}
			else if ( cueSheet.acb == null ) {
				RemoveCueSheet ( _name );
				return false;
			}
			else {
				return true;
			}
		}
		//再生位置を取る為に再生前にメタ情報を取るように
		public bool AddCueSheetFromFileName( string _name, string acbFile, string awbname) {///acbはエクステンション取る
			_name = _name.Replace ( ACB_EXTENSION, string.Empty );
			
			bool isPreInst = false;
			for ( int i = 0; i < STR_PREINSTALL_FILENAME.Length; i++ ) {
				if ( string.Compare( _name, STR_PREINSTALL_FILENAME[i] ) == 0 ) {
					isPreInst = true;
					break;
				}
			}

			if ( CriAtom.GetCueSheet( _name ) != null ) {
				return true;
			}
			
			CriAtomCueSheet cueSheet = CriAtom.AddCueSheet( _name, acbFile, awbname,null );
			
			if ( cueSheet == null ) {
				return false;
			}
			else if ( cueSheet.acb == null ) {
				RemoveCueSheet ( _name );
				return false;
			}
			else {
				return true;
			}
		}
		
		/*!
		 * @brief シートをRemoveします
		 * @param シートのファイル名
		 * @note 
		 */
		public void RemoveCueSheet( string name ) {
			// Strips the extensions and the "s/" and "b/" folders anywhere in the name, e.g.
			// "b/bgm01.acb" becomes "bgm01"; other folder prefixes stay.
			name = name.Replace ( AWB_EXTENSION , string.Empty );
			name = name.Replace ( ACB_EXTENSION , string.Empty );
			
			name = name.Replace ( STR_SUBFOLDER_SE, string.Empty );
			name = name.Replace ( STR_SUBFOLDER_BGM, string.Empty );
			
			CriAtom.RemoveCueSheet( name );
		}
		
		public void RemoveCueSheet( System.Collections.Generic.List<string> nameList ) {
			for ( int i = 0; i < nameList.Count; i++ ) {
				RemoveCueSheet ( nameList[i] );
			}
		}

		/// <summary>
		/// Played samples divided by the sample rate, e.g. 88200 at 44100 gives 2.0 seconds; when
		/// the query fails, the last value is returned.
		/// </summary>
		public float GetSampleTime() {
			long samples = 0;
			int rate = 0;
			_playback = _bgmPlayback;
			
			if ( _playback.GetNumPlayedSamples ( out samples, out rate ) ) {
				_sampleTime = (float)samples / (float)rate;
			}
			return this._sampleTime;
		}
		
		void OnDestroy() {
			foreach(System.Collections. Generic.KeyValuePair< string, CriAtomExAcb> ebcs in _acbDictionary)
			{
				ebcs.Value.Dispose();
			}
		}

		/*!
		 * @brief クリエイティブ(開発好き).のawbフレーム数がアレなので、アレする
		 */
		public int GetDelayTimeFromCRI() {
			// Returns 0 once the retry count is reached; otherwise it returns _criDelayTime
			// divided by 10 with integer division, e.g. 125 gives 12.
			int delayTime= 0;
			if(_criInitializeCount>=CRI_RETRY_COUNT)
			{
				return delayTime;
			}
			delayTime = _criDelayTime/10;
			return delayTime;
		}

		/// <summary>
		/// No range check: bgmId must be in 0 to GetBgmMaxCount() - 1.
		/// </summary>
		public CriAtomSource GetBgmSource(int bgmId) {
			return _bgm[bgmId];
		}
		public int GetBgmMaxCount(){
			return _bgmSourceCount;
		}

		/// <summary>
		/// Maps a 0–10 level to 0.1 steps, e.g. 7 gives 0.7; a negative bgmId applies the level to
		/// every music slot.
		/// </summary>
		public void VolumeUpdate_Bgm(int level,bool mute,int bgmId = -1) {
			if ( bgmId < 0 ) {
				for ( int i = 0, len = _bgm.Length; i < len; ++i ) {
					Volume_Bgm ( level*0.1f, mute, i );
				}
			}
			else {
				Volume_Bgm ( level*0.1f, mute, bgmId );
			}
		}

		/// <summary>
		/// The volume is set on the source and then pushed to the current playback with
		/// player.Update; a negative bgmId covers every slot.
		/// </summary>
		public void Volume_Bgm(float level,bool mute,int bgmId = -1) {

			if(mute){
				level	=	0;
			}
			if ( bgmId < 0 ) {
				for ( int i = 0, len = _bgm.Length; i < len; ++i ) {
					_bgm[i].volume = level;
					CriAtomExPlayer player = _bgm[i].player;
					player.Update ( this._bgmPlayback );
				}
			}
			else {
				_bgm[bgmId].volume = level;
				CriAtomExPlayer player = _bgm[bgmId].player;
				player.Update ( this._bgmPlayback );
			}
		}
		
		/*!
		 * @brief BGMの再生がどうか
		 * @param BGM番号
		 * @note 
		 */
		public bool IsPlayBgm( int bgmId = 0 ) {
			if ( _bgm[bgmId].status == CriAtomSource.Status.Prep || _bgm[bgmId].status == CriAtomSource.Status.Playing) {
				return true;
			}
			else {
				return false;
			}
		}
		
		/*!
		 * @brief BGM再生(Cue名指定)
		 * @param pNameBgm BGM名
		 * @param bgmId BGM番号
		 * @note 設定したBGM番号にてBGMを再生する
		 */
		public int PlayBgmFromName( string cueSheet, string cueName, string acbName, string awbName = "", int bgmId = 0, bool loop = true, float FadeInfime = 0f, float OffsetTime = 0f ,long startTime = 0) {
			// Returns -1 when the cue name matches the recorded one, whichever slot it was played
			// on, or when the sheet fails to load, and 0 when playback starts; an extension is
			// added only to a name that isn't empty.
			if ( _bgmName == cueName ) {
				return -1;
			}
			
			string acbFile = string.Empty;
			string awbFile = string.Empty;
			if ( acbName.CompareTo (string.Empty) != 0 ) {
				acbFile = acbName + ACB_EXTENSION;
			}
			if ( awbName.CompareTo (string.Empty) != 0 ) {
				awbFile = awbName + AWB_EXTENSION;
			}
			
			if ( AddCueSheet( cueSheet, acbFile, STR_SUBFOLDER_BGM, awbFile ) ) {
				// The slot is stopped first with its player's current fade-out, and StopBgm clears
				// _bgmName, which is set again only after Play.
				StopBgm( bgmId );
				_bgm[bgmId].cueSheet = cueSheet;
				_bgm[bgmId].cueName = cueName;
				_bgm[bgmId].player.ResetFaderParameters();
				_bgm[bgmId].player.SetFadeOutTime( BGM_FADEOUT_TIME );
				_bgm[bgmId].player.SetStartTime( startTime );
				// Seconds become milliseconds, e.g. a fade-in of 1.5 gives 1500.
				_bgm[bgmId].player.SetFadeInTime ( (int)(FadeInfime * 1000f) );
				_bgm[bgmId].player.SetFadeInStartOffset( (int)(OffsetTime * 1000f) );
				_bgm[ bgmId ].loop = loop;

				_bgmPlayback = _bgm[bgmId].Play();
				
				this._bgmName = cueName;
				
				return 0;
			}
			else {
				return -1;
			}
		}
		
		/*!
		 * @brief BGM再生(Id指定)
		 * @param pCueSheet BGMシート名
		 * @param cueId BGMのCueID
		 * @param bgmId BGM番号
		 * @note 設定したBGM番号にてBGMを再生する
		 */
		public int PlayBgmFromId( string cueSheet, int cueId, int bgmId = 0, bool loop = true, float FadeInfime = 0f, float OffsetTime = 0f,long startTime = 0) {
			// 定型処理
			if ( _bgmCue == cueSheet && cueId == _cueId ) {
				return -1;
			}
			
			// Returns -1 when skipped and 0 when the sheet isn't registered, since this method
			// never loads a sheet; it returns 1 when playback starts.
			if ( CriAtom.GetCueSheet( cueSheet ) != null ) {
				StopBgm( bgmId );
				_bgm[bgmId].cueSheet = cueSheet;
				_bgm[bgmId].player.ResetFaderParameters();
				_bgm[bgmId].player.SetFadeOutTime( BGM_FADEOUT_TIME );
				_bgm[bgmId].player.SetStartTime( startTime );
				_bgm[bgmId].player.SetFadeInTime ( (int)(FadeInfime * 1000f) );
				_bgm[bgmId].player.SetFadeInStartOffset ( (int)(OffsetTime * 1000f) );
				_bgm[ bgmId ].loop = loop;
				
				_bgmPlayback = _bgm[bgmId].Play(cueId);
				_cueId = cueId;
				_bgmCue = cueSheet;
			}
			else {
				Debug.LogWarning( "Tired to Play non added CueSheet :" + cueSheet );
				return 0;
			}
			return 1;
		}
		
		/*!
		 * @brief BGM停止
		 * @param bgmId BGM番号
		 * @note 設定したBGM番号のBGMを停止する
		 */
		public void StopBgm( int bgmId = 0 ) {
			// _bgmName is cleared so the same cue can be played again by name.
			this._bgmName = string.Empty;
			this._bgmCue = string.Empty;
			_bgm[bgmId].Stop();
		}
		
		/*!
		 * @brief BGMポーズ
		 * @param pFlag	BGMポーズフラグ
		 * @param bgmId BGM番号
		 * @note 設定したBGM番号のBGMを一時停止/再開する
		 */
		public void PauseBgm( bool isPause, int bgmId = 0 ) {
			_bgm[bgmId].Pause( isPause );
		}
		
		/*!
		 * @brief BGMフェードアウト停止
		 * @param bgmId BGM番号
		 * @param time フェードアウト時間
		 * @note 設定したBGM番号のBGMをフェードアウト後停止する
		 */
		public void StopFadeBgm( int bgmId = 0,float time = 0.5f) {
			CriAtomExPlayer player = _bgm[bgmId].player;
			// Seconds become milliseconds, e.g. 0.5 gives 500, and the value is set before StopBgm
			// so that stop uses it.
			player.SetFadeOutTime	(	(int)( time*1000f) );
			StopBgm( bgmId );
		}
		
		/*!
		 * @brief BGM音量
		 * @param volume 音量
		 * @note 音量は0.0f(無音)から1.0f(最大)の間で指定する
		 */
		public void SetBgmVolume( float volume ) {
			GameMgr.GetIns().GetSoundMgrIns().SetBgmVolume( volume );
		}
		
		public void StartCoroutine_DelayMethod(float waitTime, System.Action process) {
			// The wait runs as a coroutine on this component, so it ends if the object is disabled
			// or destroyed.
			StartCoroutine(Timer.DelayMethod(waitTime, process));
		}
		
		/*!
		 * @brief SE音量
		 * @param level 音量
		 * @note 音量は0.0f(無音)から1.0f(最大)の間で指定する
		 */
		public void VolumeUpdate_Se(int level, bool mute) {
			Volume_Se ( level*0.1f, mute );
		}
		
		/*!
		 * @brief SE音量
		 * @param volume 音量
		 * @note 音量は0.0f(無音)から1.0f(最大)の間で指定する
		 */
		public void Volume_Se(float level,bool mute) {
			if(mute){
				level	=	0;
			}
			for ( int i = 0; i < _seSourceCount; ++i ) {
				_se[i].volume = level;
			}
		}
		
		/*!
		 * @brief SE再生
		 * @param pCueSheetName ACBファイル名
		 * @param pCuename 再生するCue名
		 * @note 設定したシート名/Cue名のSEを再生する
		 */
		public int PlaySeFromId( ref SoundData seData, bool loop = false ) {
			// Returns the slot index that FindSe found, or -1, and the slot's fade-out is set to 0
			// before Play.
			int index = -1;
			CriAtomSource se = FindSe ( ref seData, out index );
			if ( se != null ) {
				se.cueSheet = seData._acbName;
				se.loop = loop;
				CriAtomExPlayer player = se.player;
				player.ResetFaderParameters();
				player.SetFadeOutTime ( 0 );
				se.Play ( seData._cueName );
				_playingSe[index] = seData;
				return index;
			}
			else {
				return index;
			}
		}
		
		/*!
		 * @brief SE再生
		 * @param pCueSheetName ACBファイル名
		 * @param pCuename 再生するCue名
		 * @note 設定したシート名/Cue名のSEを再生する
		 */
		public int PlaySeFromId( string cueName, int cueId, bool loop = false ) {
			if ( !IsAvailableCueSheet ( cueName )  ) {
				return -1;
			}

			for ( int i = 0; i < _seSourceCount; ++i ) {
				// A slot that has ended is stopped first so it reports Stop, and it is then reused
				// in the same pass.
				if( _se[i].status==CriAtomSource.Status.PlayEnd){
					_se[i].Stop();//BUG解消 AIRPLAYSTOPもuseの解放もしてないがとりあえず状態だけはIDLEにしておく
				}
				if ( _se[i].status == CriAtomSource.Status.Stop ) {
					_se[i].cueSheet = cueName;
					_se[i].loop = loop;
					_se[i].Play ( cueId );
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Returns null with index -1 in no-effect mode, when the sheet isn't loaded (logged as an
		/// error) or when no slot is idle; otherwise it returns the first idle slot and its index.
		/// </summary>
		private CriAtomSource FindSe ( ref SoundData seData, out int index ) {
			index = -1;

			if ( this._noSeMode ) {
				return null;
			}
			
			if ( !IsAvailableCueSheet ( seData._acbName ) ) {
				Debug.LogError(string.Format("No Include Acb!!!:{0},{1}",seData._acbName,seData._cueName));
				return null;
			}
		    
			int numMaxSeSources = _seSourceCount;
			for ( int i = 0; i < numMaxSeSources; ++i ) {
				if( _se[i].status==CriAtomSource.Status.PlayEnd){
					_se[i].Stop();//BUG解消 AIRPLAYSTOPもuseの解放もしてないがとりあえず状態だけはIDLEにしておく
				}
				if ( _se[i].status == CriAtomSource.Status.Stop ){
					index = i;
					return _se[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// Works like PlaySeFromId(string, int): it checks the sheet, then plays the cue ID on the
		/// first idle slot and returns its index or -1.
		/// </summary>
		public int PlaySe ( string cueName, int cueId, bool loop = false ) {
			if ( !IsAvailableCueSheet ( cueName )  ) {
				return -1;
			}

			for ( int i = 0; i < _seSourceCount; ++i ) {
				if( _se[i].status==CriAtomSource.Status.PlayEnd){
					_se[i].Stop();//BUG解消 AIRPLAYSTOPもuseの解放もしてないがとりあえず状態だけはIDLEにしておく
				}
				if ( _se[i].status == CriAtomSource.Status.Stop ) {
					_se[i].cueSheet = cueName;
					_se[i].loop = loop;
					_se[i].Play ( cueId );
					return i;
				}
			}
			return -1;
		}
		

		
		/*!
		 * @brief SEの再生停止
		 * @param index 再生中のSEのインデックス
		 * @note 
		 */
		public void StopSe ( int index ,float fadeout = SE_FADE_TIME) {
			// An out-of-range index, such as -1 from a failed play call, is ignored.
			if ( index < 0 || index >= _seSourceCount ) {
				return;
			}
			// ResumeSe unpauses only when the status is Playing; after that the fade-out time is
			// set and the slot is stopped.
			ResumeSe ( index );
			_se[index].player.SetFadeOutTime ( (int)(fadeout * 1000f ));
			_se[index].Stop();
		}
		
		
		/// <summary>
		/// Stops every slot whose cue name matches, so all running copies of one effect stop
		/// together.
		/// </summary>
		public void StopSe ( string cuename ,float fadeout = SE_FADE_TIME) {
			for(int i=0;i<_se.Length;i++){
				if(_se[i].cueName.CompareTo(cuename)==0){
					ResumeSe(i);

					_se[i].player.SetFadeOutTime ( (int)(fadeout * 1000f ));
					_se[i].Stop();
				}
			}
		}

		public void StopSeAll(float fadeout = SE_FADE_TIME) {
			for ( int i = 0; i < _seSourceCount; ++i ) {
				StopSe(i,fadeout);
			}
		}

		/*!
		 * @brief SEの再生ポーズ
		 * @param index 再生中のSEのインデックス
		 * @note 
		 */
		public void PauseSe ( int index ) {
			if ( index < 0 || index >= _seSourceCount ) {
				return;
			}
			
			// Pausing acts only on a slot that is playing or preparing.
			if ( (_se[index].status != CriAtomSource.Status.Playing) && (_se[index].status != CriAtomSource.Status.Prep) ) {
				return;
			}
			
			_se[index].Pause( true );
		}
		
		public void ResumeSe ( int index ) {
			if ( index < 0 || index >= _seSourceCount ) {
				return;
			}
			
			if ( _se[index].status != CriAtomSource.Status.Playing ) {
				return;
			}
			
			_se[index].Pause ( false );
		}
		
		/*!
		 * @brief SE再生中かどうかの確認
		 * @param index 再生中のSEのインデックス
		 * @note 
		 */
		public bool IsPlaySe( string cueName, int cueId )  {
			for (int i = 0; i < _seSourceCount; ++i) {
				// Matches the entry recorded for each slot by cue name and cue ID, and returns
				// true when that slot is preparing or playing.
				if (_playingSe[i]._cueName == cueName && _playingSe[i]._cueId == cueId) {
					if (_se[i].status == CriAtomSource.Status.Prep ||
						_se[i].status == CriAtomSource.Status.Playing) {
						return true;
					}
				}
			}
			return false;
		}
		
		public bool IsPlaySe( string cueSheetName, string cueName, out int number )  {
			number = 0;
			for (int i = 0; i < _seSourceCount; ++i) {
				// Counts only slots in the Playing state with a matching sheet and cue; number
				// holds the count and the result is true when it is at least 1.
				if (_playingSe[i]._acbName==cueSheetName && _playingSe[i]._cueName == cueName && _se[i].status == CriAtomSource.Status.Playing) {
					number++;
				}
			}
			
			if ( number > 0 ) {
				return true;
			}
			else {
				return false;
			}
		}
		
		public bool IsPrepSe( string cueSheetName, string cueName, out int number )  {
			number = 0;
			for (int i = 0; i < _seSourceCount; ++i) {
				// Works like the IsPlaySe overload above but counts slots still in the Prep state.
				if (_playingSe[i]._acbName==cueSheetName && _playingSe[i]._cueName == cueName && _se[i].status == CriAtomSource.Status.Prep) {
					number++;
				}
			}
			
			if ( number > 0 ) {
				return true;
			}
			else {
				return false;
			}
		}
		/*!
		 * @brief SE(全て)再生ストップ
		 * @note 
		 */
		public void ResetSe()  {
			for ( int i = 0; i < _seSourceCount; ++i ) {
				// Every slot is stopped and then unpaused, so no slot is left paused when it is
				// next used.
				_se[i].Stop();
				_se[i].Pause( false );
			}
		}
		
		/*!
		 * @brief SE再生中かどうかの確認
		 * @param index 再生中のSEのインデックス
		 * @note 
		 */
		public bool IsPlaySe( int index )  {
			if ( _se[index].status == CriAtomSource.Status.Prep ||
				 _se[index].status == CriAtomSource.Status.Playing) {
				return true;
			}
			else {
				return false;
			}
		}
		
		public void SetAisac( string cuename, string param, float num )  {
			for(int i=0;i<_se.Length;i++){
				if(_se[i].cueName.CompareTo(cuename)==0){
					// Applies the AISAC value to every slot whose cue name matches.
					_se[i].SetAisac ( param, num );
				}
			}
		}
		
		/// <summary>
		/// Plays by cue name on the first idle slot and returns its index, or -1 when the sheet
		/// isn't loaded or every slot is busy.
		/// </summary>
		public int PlaySeFromName( string acbName, string seName, bool loop = false, float fadeInfime = 0f, long startTime = 0) {
			Toolbox.DebugManager.SoundLog(string.Format("{0}//【SE】:{1}", DateTime.Now.ToString("hh:mm:ss.fff"), seName));


			if ( !IsAvailableCueSheet ( acbName ) ) {
				return -1;
			}
			for ( int i = 0; i < _seSourceCount; ++i ) {
				if( _se[i].status==CriAtomSource.Status.PlayEnd){
					_se[i].Stop();//BUG解消 AIRPLAYSTOPもuseの解放もしてないがとりあえず状態だけはIDLEにしておく
				}
				if ( _se[i].status == CriAtomSource.Status.Stop ) {
					_se[i].cueSheet = acbName;
					// cueName is set on the source, so StopSe(string) and SetAisac can find this
					// slot by name later.
					_se[i].cueName = seName;
					_se[i].loop = loop;
					_se[i].player.ResetFaderParameters();
					_se[i].player.SetStartTime( startTime );
					_se[i].player.SetFadeInTime ( (int)(fadeInfime * 1000f) );
					_se[i].Play ( seName );
					return i;
				}
			}
			
			return -1;
		}
		
		/*!
		 * @brief VOICE音量
		 * @param level 音量
		 * @note 音量は0.0f(無音)から1.0f(最大)の間で指定する
		 */
		public void VolumeUpdate_Voice(int level, bool mute, int voiceId = -1 ) {
			// Maps a 0–10 level to 0.1 steps; a negative voiceId applies the level to every voice
			// slot.
			Volume_Voice ( level*0.1f, mute, voiceId );
		}
		
		/*!
		 * @brief VOICE音量
		 * @param volume 音量
		 * @note 音量は0.0f(無音)から1.0f(最大)の間で指定する
		 */
		public void Volume_Voice(float level, bool mute ,int voiceId = -1) {
			if(mute){
				level	=	0;
			}
			if ( voiceId < 0 ) {
				for ( int i = 0, len = _voice.Length; i < len; ++i ) {
					_voice[i].volume = level;
				}
			}
			else {
				_voice[voiceId].volume = level;
			}
		}



		
		/*!
		 * @brief ボイス再生中かどうかの確認
		 * @param index 再生中のボイスのインデックス
		 * @note 
		 */
		public bool IsPlayVoice ( int index )  {
			if ( _voice[index].status == CriAtomSource.Status.Prep ||
				 _voice[index].status == CriAtomSource.Status.Playing) {
				return true;
			}
			else {
				return false;
			}
		}
		
		public void PlayVoice ( int voiceId, string acbFile, string cueSheet, string cueName ) {
			Toolbox.DebugManager.SoundLog(string.Format("{0}//【VOICE】:{1}", DateTime.Now.ToString("hh:mm:ss.fff"), cueName));

			// Loads the sheet from the "v/" folder; the result isn't checked, and the cue is
			// played on that slot either way.
			AddCueSheet( cueSheet, acbFile, AudioManager.STR_SUBFOLDER_VOICE);
			_voice[voiceId].Play( cueName );
		}
		public void PlayVoice ( int voiceId, string cueName ) {
			if ( Toolbox.DebugManager != null && Toolbox.DebugManager.DebugPage!=null) {
				// Logs only when the debug manager and its page exist.
				Toolbox.DebugManager.SoundLog(string.Format("{0}//【VOICE】:{1}", DateTime.Now.ToString("hh:mm:ss.fff"), cueName));
			}
			_voice[voiceId].Play( cueName );
		}
		
		public void StopVoice( int voiceId ,float fadetout = 0.5f) {
			// The fade-out time is set before Stop so that stop uses it.
			_voice[voiceId].player.SetFadeOutTime ( (int)(fadetout * 1000f ));
			_voice[voiceId].Stop();
		}
	}
}
