/*
 * Central sound facade that passes SE, voice and BGM requests to its own Se, Voice and Bgm
 * objects, and keeps the movie volume and mute state itself. A few setup calls register the
 * preinstall cue sheet, bind SE enum values to cue names and build the BGM table. After that, most
 * play, stop, volume and mute calls pass straight through. Every load and unload of cue sheet
 * files runs through the private Load and Unload pair. That pair derives asset paths from the
 * sound kind and the cue sheet name, and it skips the preinstall sheet.
 */
using System.Collections.Generic;

public class SoundMgr
{
	//BGMフェードアウト時間(再生後の自動フェードはしない)
	private const float BGM_DEFAULT_FADEOUT_TIME = 2.0f;
	//フェードアウト待ちを行った際にかける待ちタイム
	private const float BGM_SAME_WAIT_TIME = 1.0f;

	// SE
	private Se m_Se;

	// Voice
	private Voice m_Voice;

	// BGM
	private Bgm m_Bgm;

	// Movie
	private float m_movieVolume;
	/// <summary>
	/// The movie volume is kept apart from the mute flag so that unmuting restores the last volume
	/// set; SetMovieVolume and MovieMute both rely on this pair.
	/// </summary>
	private bool m_isMovieMute;

	#region フィールド

	// 読み込み(アンロード)の種類
	private enum LoadType
	{
		/// <summary>
		/// GetLoadTargetFiles uses this value to pick the folder prefix and file set. Se and Voice
		/// yield only an .acb path, while Bgm and EnvSound yield both .acb and .awb paths.
		/// </summary>
		Se,
		Bgm,
		Voice,
		EnvSound,
	}

	#endregion フィールド

	/// <summary>
	/// SetCueInfo registers these two files under PREINSTALL_CUESHEET. Load and Unload return early
	/// for that name, so they never load or remove these files.
	/// </summary>
	private string PREINSTALL_ACB = "preinstall.acb";
	private string PREINSTALL_AWB = "preinstall.awb";

	public SoundMgr()
	{
		m_Se    = new Se();
		m_Bgm   = new Bgm();
		m_Voice = new Voice();

		// The volume must be stored before MovieMute runs so that a later unmute restores 1.0. At
		// this point m_isMovieMute is still false, so the 1.0 is pushed to the movie manager
		// before the saved mute preference is applied.
		SetMovieVolume( 1.0f );
		MovieMute( Wizard.PlayerPrefsWrapper.GetBool( Wizard.PlayerPrefsWrapper.SOUND_MUTE ) );
	}

	public static readonly string PREINSTALL_CUESHEET = "preinstall";

	public void SetCueInfo()
	{
		// The third argument is an empty string here, where PlayEnvSound passes "s/".
		Cute.Toolbox.AudioManager.AddCueSheet( PREINSTALL_CUESHEET, PREINSTALL_ACB,
		                                       string.Empty, PREINSTALL_AWB );
	}

	public void AssignSe()
	{
		// Binds each SE enum value to a cue name, and some cues serve two values. For example,
		// SYS_COMMON_BUTTON and SYS_BTN_DECIDE both use se_sys_button, and SYS_COMMON_CANCEL and
		// SYS_BTN_CANCEL_TRANS both use se_sys_cancel.
		m_Se.Load( Se.TYPE.BREAKCARD, "se_breakcard" );
		m_Se.Load( Se.TYPE.SYS_CARD_SCROLL, "se_sys_card_scroll" );
		m_Se.Load( Se.TYPE.SYS_COMMON_BUTTON, "se_sys_button" );
		m_Se.Load( Se.TYPE.SYS_COMMON_CANCEL, "se_sys_cancel" );
		m_Se.Load( Se.TYPE.SYS_COMMON_DECIDE, "se_sys_title_start" );
		m_Se.Load( Se.TYPE.SYS_TITLE_START, "se_sys_title_start" );
		m_Se.Load( Se.TYPE.SYS_BTN_DECIDE, "se_sys_button" );
		m_Se.Load( Se.TYPE.SYS_BTN_DECIDE_TRANS, "se_sys_button_large" );
		m_Se.Load( Se.TYPE.SYS_BTN_CANCEL, "se_sys_cancel_window_1" );
		m_Se.Load( Se.TYPE.SYS_BTN_CANCEL_TRANS, "se_sys_cancel" );
		m_Se.Load( Se.TYPE.SYS_SWITCH_MENU, "se_sys_switch_menu" );
		m_Se.Load( Se.TYPE.SYS_MENU_CARD, "se_sys_button_menu_card" );
		m_Se.Load( Se.TYPE.SYS_SWITCH_MENU_CARD, "se_sys_switch_menu_card" );
		m_Se.Load( Se.TYPE.SYS_TOGGLE_ON, "se_sys_button_toggle_on" );
		m_Se.Load( Se.TYPE.SYS_TOGGLE_OFF, "se_sys_button_toggle_off" );
		m_Se.Load( Se.TYPE.SYS_SLIDE_BTN, "se_sys_slide" );
		m_Se.Load( Se.TYPE.SYS_CARD_INFO, "se_sys_cardinfo" );
		m_Se.Load( Se.TYPE.SYS_DRAG_CARD, "se_sys_drag_card" );
		m_Se.Load( Se.TYPE.SYS_BAR_SLIDE, "se_sys_bar_slide" );
		m_Se.Load( Se.TYPE.SYS_CARD_TOUCH, "se_sys_card_touch" );
		m_Se.Load( Se.TYPE.SYS_2PICK_SELECT, "se_sys_2pick_card_select" );
		m_Se.Load( Se.TYPE.COM_TAP_ON, "se_com_tap_on" );
		m_Se.Load( Se.TYPE.COM_TAP_OFF, "se_com_tap_off" );
		m_Se.Load( Se.TYPE.SYS_MENU_POP_UP, "se_sys_menu_pop_up" );
		m_Se.Load( Se.TYPE.SYS_MENU_POP_CLOSE, "se_sys_menu_pop_close" );
		m_Se.Load( Se.TYPE.SYS_WINDOW_MOVE, "se_sys_window_move" );
		m_Se.Load( Se.TYPE.SYS_REWARD_GET_1_3, "se_sys_reward_get_1_3" );
		m_Se.Load( Se.TYPE.SYS_REWARD_GET_15, "se_sys_reward_get_15" );
		m_Se.Load( Se.TYPE.LOGIN_BONUS_STAMP_NEXT, "se_login_bonus_stamp_next" );
		m_Se.Load( Se.TYPE.SYS_CARD_MOVE_SINGLE_1, "se_sys_card_move_single_1" );
		m_Se.Load( Se.TYPE.SYS_CARD_MOVE_SINGLE_2, "se_sys_card_move_single_2" );
		m_Se.Load( Se.TYPE.SYS_CARD_MOVE_SINGLE_3, "se_sys_card_move_single_3" );

		m_Se.Load( Se.TYPE.SYS_MYPAGE_EVOLVE, "se_sys_mypage_evolve" );
		m_Se.Load( Se.TYPE.BATTLE_START_VS, "se_sys_battle_start_vs" );
		m_Se.Load( Se.TYPE.DRAW, "se_sys_draw" );
		m_Se.Load( Se.TYPE.DRAW_CARD_OPEN_LG, "se_sys_draw_card_open_lg" );
		m_Se.Load( Se.TYPE.DRAW_CARD_OPEN, "se_sys_draw_card_open" );
		m_Se.Load( Se.TYPE.MULLIGAN_SELECT_REPLACE_CARD, "se_sys_mulligan_select_replace_card" );
		m_Se.Load( Se.TYPE.MULLIGAN_CANCEL_REPLACE_CARD, "se_sys_mulligan_cancel_replace_card" );
		m_Se.Load( Se.TYPE.MULLIGAN_DECIDE, "se_sys_mulligan_decide" );
		m_Se.Load( Se.TYPE.MULLIGAN_CARD_RETURN, "se_sys_mulligan_card_return" );
		m_Se.Load( Se.TYPE.SET_CARD_TO_HAND, "se_sys_set_card_to_hand" );
		m_Se.Load( Se.TYPE.SYS_BREAK_CHARACTER, "se_sys_break_character" );
		m_Se.Load( Se.TYPE.SYS_TURN_END, "se_sys_turn_end" );
		m_Se.Load( Se.TYPE.SYS_TURN_END_CONFIRM, "se_sys_turn_end_confirm" );
		m_Se.Load( Se.TYPE.SYS_CAMERA_ZOOM_OUT, "se_sys_camera_zoom_out" );
		m_Se.Load( Se.TYPE.SYS_ACTUVATE_TURNEND_BUTTON, "se_sys_activate_turnend_button" );
		m_Se.Load( Se.TYPE.SYS_OPEN_SEQUENCE_CARD, "se_sys_open_sequence_card" );
		m_Se.Load( Se.TYPE.SYS_CMN_CARD_DRAW_4, "se_cmn_card_draw_4" );
		m_Se.Load( Se.TYPE.SYS_CMN_CARD_SELECT_3, "se_cmn_card_select_3" );
		m_Se.Load( Se.TYPE.SYS_CMN_CARD_RETURN_1, "se_cmn_card_return_1" );

		m_Se.Load( Se.TYPE.SYS_ATTACK_ICON_1, "se_stt_state_attack_1" );
		m_Se.Load( Se.TYPE.SYS_ATTACK_ICON_2, "se_stt_state_attack_2" );
		m_Se.Load( Se.TYPE.SYS_ATTACK_ICON_3, "se_stt_state_attack_3" );
		m_Se.Load( Se.TYPE.SYS_DECK_CARD_MOVE_IN, "se_sys_card_move_in" );
		m_Se.Load( Se.TYPE.SYS_DECK_CARD_MOVE_OUT, "se_sys_card_move_out" );
		m_Se.Load( Se.TYPE.SYS_USE_RED_ETHER, "se_sys_use_redaether" );
		m_Se.Load( Se.TYPE.SYS_GET_RED_ETHER, "se_sys_get_redaether" );
		m_Se.Load( Se.TYPE.SYS_CARDLIST_REVERSE, "se_sys_card_move_open" );
		m_Se.Load( Se.TYPE.SYS_DECK_IN, "se_sys_deck_in" );
		m_Se.Load( Se.TYPE.SYS_DECK_OUT, "se_sys_deck_out" );
		m_Se.Load( Se.TYPE.SYS_GIFT_ALL, "se_sys_gift_slide" );
		m_Se.Load( Se.TYPE.SYS_DIALOG_OPEN, "se_sys_popup_window" );
		m_Se.Load( Se.TYPE.SYS_DL_CARD_APPEAR, "se_sys_card_appear" );
		m_Se.Load( Se.TYPE.SYS_CARD_INFO_SMALL, "se_sys_cardinfo_small" );
		m_Se.Load( Se.TYPE.SYS_CARD_INFO_CANCEL, "se_sys_cardinfo_small_cancel" );
		m_Se.Load( Se.TYPE.SYS_FEED_TEXT, "se_sys_feed_text" );
		m_Se.Load( Se.TYPE.SYS_SCROLL, "se_sys_scroll" );
		m_Se.Load( Se.TYPE.SYS_PROLOGUE_CHAR_APPEAR, "se_st_prologue_char_appear" );
		m_Se.Load( Se.TYPE.SYS_PROLOGUE_CHAR_APPEAR_EFFECT, "se_st_prologue_char_appear_light" );
		m_Se.Load( Se.TYPE.SYS_PROLOGUE_CHAR_LEAVE, "se_st_prologue_char_leave" );
		m_Se.Load( Se.TYPE.SYS_MAP_CLEAR, "se_st_map_clear" );
		m_Se.Load( Se.TYPE.SYS_MAP_CAMERA_MOVE, "se_st_map_camera_move" );
		m_Se.Load( Se.TYPE.SYS_MAP_NEW_AREA_RELEASE, "se_st_map_new_area_release" );
		m_Se.Load( Se.TYPE.SYS_MAP_CUTIN_TEXT, "se_st_map_cutin_text" );

		m_Se.Load( Se.TYPE.SYS_SUMMON_CARD_DROP, "se_sys_summon_card_drop" );
		m_Se.Load( Se.TYPE.SYS_YOURTURN, "se_sys_yourturn" );
		m_Se.Load( Se.TYPE.SYS_SUMMON_LANDING, "se_sys_summon_landing" );
		m_Se.Load( Se.TYPE.SYS_ENEMY_CARD_OPEN, "se_sys_enemy_card_open" );
		m_Se.Load( Se.TYPE.SYS_ENEMY_SET_CARD_TO_HAND, "se_sys_enemy_set_card_to_hand" );
		m_Se.Load( Se.TYPE.SYS_ARROW_DRAG, "se_sys_arrow_drag" );
		m_Se.Load( Se.TYPE.SYS_ARROW_SELECT, "se_sys_arrow_select" );
		m_Se.Load( Se.TYPE.SYS_DRAG_SLIDE, "se_sys_drag_slide" );
		m_Se.Load( Se.TYPE.SYS_BATTLE_EVOLVE, "se_sys_evolve" );
		m_Se.Load( Se.TYPE.SYS_BATTLE_EVOLVE_DRAG, "se_sys_evolve_drag" );
		m_Se.Load( Se.TYPE.SYS_BATTLE_EVOLVE_CUTIN, "se_sys_evolve_cutin" );
		m_Se.Load( Se.TYPE.SYS_SPELL_CAST, "se_sys_spell" );
		m_Se.Load( Se.TYPE.SYS_SUMMON_FALL, "se_sys_summon_fall" );
		m_Se.Load( Se.TYPE.SYS_HAND_MOVE_CENTER, "se_sys_hand_move_center" );
		m_Se.Load( Se.TYPE.SYS_HAND_MOVE_RIGHT, "se_sys_hand_move_right" );
		m_Se.Load( Se.TYPE.SYS_BREAK_LEADER, "se_sys_break_leader" );
		m_Se.Load( Se.TYPE.SYS_APPEAR_MANA, "se_sys_appear_mana_ui" );
		m_Se.Load( Se.TYPE.SYS_APPEAR_LEADER, "se_sys_appear_leader_icon" );
		m_Se.Load( Se.TYPE.SYS_CMN_CLASS_DECKOUT_1, "se_cmn_class_deckout_1" );

		// The win and lose jingles have bgm_ cue names but are registered on m_Se, so they are
		// driven through the SE object rather than m_Bgm.
		m_Se.Load( Se.TYPE.SYS_JINGLE_WIN, "bgm_btl_jingle_win" );
		m_Se.Load( Se.TYPE.SYS_JINGLE_LOSE, "bgm_btl_jingle_lose" );
		m_Se.Load( Se.TYPE.SYS_RESULT_GAUGEUP, "se_sys_result_gaugeup" );
		m_Se.Load( Se.TYPE.SYS_RESULT_LEVELUP, "se_sys_result_levelup" );
		m_Se.Load( Se.TYPE.SYS_RESULT_RANKUP, "se_sys_result_rankup" );
		m_Se.Load( Se.TYPE.SYS_RESULT_WINDOW_APPER, "se_sys_result_window_appear" );
		m_Se.Load( Se.TYPE.SYS_RESULT_YOUWIN, "se_sys_result_youwin" );
		m_Se.Load( Se.TYPE.SYS_RESULT_YOULOSE, "se_sys_result_youlose" );

		// 昇格マッチ
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_BEGIN, "se_rank_up_mach_begin" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_WINDOW_MOVE, "se_rank_up_mach_window_move" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_WIN, "se_rank_up_mach_win" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_SUCCESS, "se_rank_up_mach_success" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_LOSE, "se_rank_up_mach_lose" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_FAILED, "se_rank_up_mach_failed" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_RANK_DOWN, "se_rank_up_mach_rank_down" );
		m_Se.Load( Se.TYPE.SYS_RANK_UP_MACH_SUCCES_2, "se_rank_up_mach_succes_2" );

		// ガチャ
		m_Se.Load( Se.TYPE.SYS_GACHA_LEGEND, "se_sys_gacha_legend" );
		m_Se.Load( Se.TYPE.SYS_GACHA_EPIC, "se_sys_gacha_epic" );
		m_Se.Load( Se.TYPE.SYS_GACHA_RARE, "se_sys_gacha_rare" );
		m_Se.Load( Se.TYPE.SYS_GACHA_COMMON, "se_sys_gacha_common" );
		m_Se.Load( Se.TYPE.SYS_GACHA_OPEN, "se_sys_gacha_open" );
		m_Se.Load( Se.TYPE.SYS_GACHA_APPEAR, "se_sys_gacha_appear" );
		m_Se.Load( Se.TYPE.SYS_GACHA_MOVE, "se_sys_gacha_move" );
		m_Se.Load( Se.TYPE.SYS_GACHA_CHOICE, "se_sys_gacha_choice" );
		m_Se.Load( Se.TYPE.SYS_GACHA_BACK, "se_sys_gacha_back" );
		m_Se.Load( Se.TYPE.SYS_GACHA_RARE_LOOP, "se_sys_gacha_rare_loop" );
		m_Se.Load( Se.TYPE.SYS_GACHA_EPIC_LOOP, "se_sys_gacha_epic_loop" );
		m_Se.Load( Se.TYPE.SYS_GACHA_LEGEND_LOOP, "se_sys_gacha_legend_loop" );
		m_Se.Load( Se.TYPE.SYS_GACHA_CARD_OUT, "se_sys_gacha_card_out" );
		m_Se.Load( Se.TYPE.SYS_GACHA_CARD_IN, "se_sys_gacha_card_in" );
	}

	/// <summary>
	/// Each entry pairs a BGM type with a cue name and a third name. That third name is null for
	/// most entries, the shared "bgm_btl_jingle" for the win and lose loops, and
	/// PREINSTALL_CUESHEET for TITLE. BATTLE is registered with an empty cue name, and the enum
	/// play methods drop requests for it.
	/// </summary>
	public void CreateBGMList()
	{
		// start
		m_Bgm.AddList( Bgm.BGM_TYPE.BATTLE_STANDBY, "bgm_btl_stand_by", null );

		// ダミー
		m_Bgm.AddList( Bgm.BGM_TYPE.BATTLE, "", null );

		// 最後
		m_Bgm.AddList( Bgm.BGM_TYPE.SYS_WIN_LOOP, "bgm_btl_win", "bgm_btl_jingle" );
		// The win and lose loops share the same jingle name as their third argument.
		m_Bgm.AddList( Bgm.BGM_TYPE.SYS_LOSE_LOOP, "bgm_btl_lose", "bgm_btl_jingle" );

		// ホーム
		m_Bgm.AddList( Bgm.BGM_TYPE.HOME, "bgm_mpg_main", null );

		// タイトル
		m_Bgm.AddList( Bgm.BGM_TYPE.TITLE, "bgm_ttl_main", PREINSTALL_CUESHEET );
	}

	#region ALL
	/// <summary>
	/// Applies one flag to all four channels; later single-channel mute calls can make them differ
	/// again.
	/// </summary>
	public void AllMute( bool isMute )
	{
		BgmMute( isMute );
		SeMute( isMute );
		VoiceMute( isMute );
		MovieMute( isMute );
	}
	#endregion ALL

	#region SE
	public void SetSeVolume( float prm ) { m_Se.SetVolume( prm ); }
	public float GetSeVolume() { return m_Se.GetVolume(); }
	public void SeMute( bool isMute ) { m_Se.Mute( isMute ); }
	public bool IsSeMuted() { return m_Se.IsMuted(); }

	public void SetAisac( string cuename, string param, float num )
	{
		m_Se.SetAisac( cuename, param, num );
	}

	public void SetAisac( Se.TYPE setype, string param, float num )
	{
		m_Se.SetAisac( setype, param, num );
	}

	///	SE再生.列挙型指定
	public void PlaySe( Se.TYPE setype )
	{
		m_Se.Play( setype );
	}

	public void PlaySeByStr( string sestring, string AcbName, float fadeInTime = 0f, long startTime = 0 )
	{
		m_Se.PlayByStr( sestring, AcbName, fadeInTime, startTime );
	}

	/// <summary>
	/// Uses the cue name as the ACB name as well; a cue held in a differently named ACB needs the
	/// four-argument overload.
	/// </summary>
	public void PlaySeByStr( string sestring, float fadeInTime = 0f, long startTime = 0 )
	{
		PlaySeByStr( sestring, sestring, fadeInTime, startTime );
	}

	///	SE再生.列挙型指定
	public void PlayLoopSe( Se.TYPE setype )
	{
		m_Se.PlayLoop( setype );
	}

	public void PlayLoopSeByStr( string sestring, float fadeInTime = 0f, long startTime = 0 )
	{
		m_Se.PlayLoopByStr( sestring, fadeInTime, startTime );
	}

	///	SEのエイザック値変更
	public void ChangeAisac( float aisacnum )
	{
		m_Se.AisacChange( aisacnum );
	}

	///	SE停止
	public void StopSe( string cuename, float fadeOutTime = 0.5f )
	{
		m_Se.Stop( cuename, fadeOutTime );
	}
	///	SE停止
	public void StopSe( Se.TYPE setype, float fadetime = 0f )
	{
		m_Se.Stop( setype, fadetime );
	}
	///	SE全停止
	public void StopSeAll( float fadeOutTime )
	{
		m_Se.StopAll( fadeOutTime );
	}

	/// <summary>
	/// SE読み込み
	/// </summary>
	public string LoadSe( string cueSheet, System.Action onLoaded = null )
	{
		// For SE, Load yields the single path "s/<cueSheet>.acb", so element 0 is that path. For
		// the preinstall sheet, Load returns null after onLoaded has already run. Otherwise the
		// path is returned while loading is still in progress.
		List<string> targetFiles = Load( LoadType.Se, cueSheet, onLoaded );
		return targetFiles != null ? targetFiles[ 0 ] : null;
	}

	/// <summary>
	/// SEアンロード
	/// </summary>
	public void UnloadSe( string cueSheet )
	{
		Unload( LoadType.Se, cueSheet );
	}
	public void UnloadSe( List<string> cueSheets )
	{
		// Unloads each name in list order; a null list throws when Count is read.
		for ( int i = 0; i < cueSheets.Count; i++ )
		{
			UnloadSe( cueSheets[i] );
		}
	}
	#endregion SE

	#region VOICE
	public void SetVoiceVolume( float prm ) { m_Voice.SetVolume( prm ); }
	public float GetVoiceVolume() { return m_Voice.GetVolume(); }
	public void VoiceMute( bool isMute ) { m_Voice.Mute( isMute ); }
	public bool IsVoiceMuted() { return m_Voice.IsMuted(); }
	/// <summary>
	/// ボイス再生.列挙型指定
	/// </summary>
	/// <param name="voicetype"></param>
	/// <param name="classid"></param>
	public void PlayVoice( Voice.TYPE voicetype, int classid )
	{
		m_Voice.Play( voicetype, classid );
	}

	///	ボイス再生.リーダーのエモート指定: loads the skin's voice cue sheet, plays it, and adds its files to loadedList for the caller to release.
	public void PlayVoice( Wizard.ClassCharaPrm.EmotionType emotionType, int skinId, List<string> loadedList )
	{
		// The voice id for this skin and emotion comes from master data. Playback is deferred
		// until its cue sheet finishes loading and then uses a 0.5 fadeout argument.
		string voiceId = Wizard.Data.Master._emotionDic[ skinId ][ emotionType ].voice_id;
		List<string> targetFiles = Load( LoadType.Voice, voiceId, () => m_Voice.PlayScenario( voiceId, 0.5f ) );
		// For the preinstall sheet, Load has already played the voice synchronously and returned
		// null, so nothing is recorded.
		if ( targetFiles == null || loadedList == null ) return;
		foreach ( string file in targetFiles )
		{
			// The Contains check keeps duplicates out when the same voice plays again, so the
			// caller releases each file once.
			if ( !loadedList.Contains( file ) ) loadedList.Add( file );
		}
	}

	///	ボイス再生.文字列指定
	public void PlayVoiceByKey( string quenameid, bool forcePlay = false )
	{
		m_Voice.PlayByKey( quenameid, forcePlay );
	}

	/// <summary>
	/// ボイス再生.ストーリー/ギルド用
	/// </summary>
	/// <param name="cuename"></param>
	/// <param name="fadeout"></param>
	public void PlayVoiceScenario( string cuename, float fadeout = 0.5f )
	{
		m_Voice.PlayScenario( cuename, fadeout );
	}

	///	ボイス停止
	public void StopVoice( float fadeout = 0.5f )
	{
		m_Voice.StopVoice( fadeout );
	}

	///	ボイス全停止
	public void StopVoiceAll( float fadeout = 0.5f )
	{
		m_Voice.StopAll( fadeout );
	}

	///	ボイス再生可否
	public bool IsVoicePlaying()
	{
		return m_Voice.IsPlaying();
	}

	/// <summary>
	/// ボイス読み込み
	/// </summary>
	/// <param name="cueSheet"></param>
	public string LoadVoice( string cueSheet, System.Action onLoaded = null )
	{
		// Yields "v/<cueSheet>.acb", or null for the preinstall sheet.
		List<string> targetFiles = Load( LoadType.Voice, cueSheet, onLoaded );
		return targetFiles != null ? targetFiles[ 0 ] : null;
	}

	public void UnloadVoice( string cueSheet )
	{
		Unload( LoadType.Voice, cueSheet );
	}
	public void UnloadVoice( List<string> cueSheets )
	{
		for ( int i = 0; i < cueSheets.Count; i++ )
		{
			UnloadVoice( cueSheets[i] );
		}
	}
	#endregion VOICE

	#region BGM
	/// <summary>
	/// BGMの音量.
	/// </summary>
	public void SetBgmVolume( float prm ) { m_Bgm.SetVolume( prm ); }
	/// <summary>
	/// BGMのミュート.
	/// </summary>
	public void BgmMute( bool isMute ) { m_Bgm.Mute( isMute ); }

	/// <summary>
	/// BGMのミュート設定取得
	/// </summary>
	public bool IsBgmMuted() { return m_Bgm.IsMuted(); }
	/// <summary>
	/// BGMの音量取得
	/// </summary>
	public float GetBgmVolume() { return m_Bgm.GetVolume(); }

	/// <summary>
	/// BGM再生(enum版)
	/// </summary>
	public void PlayBGM( Bgm.BGM_TYPE bgmtype, float fadetime = 0.0f )
	{
		// BATTLE carries an empty cue name in CreateBGMList, so enum requests for it stop here;
		// the string overloads below do no such check.
		if ( bgmtype == Bgm.BGM_TYPE.BATTLE ) return;

		// The start time is fixed at 0 in this enum overload.
		m_Bgm.Play( bgmtype, fadetime, 0 );
	}
	public void PlayCrossFadeBGM( Bgm.BGM_TYPE bgmtype, float fadeOutTime = 0.5f, float fadeInTime = 0f, long startTime = 0 )
	{
		if ( bgmtype == Bgm.BGM_TYPE.BATTLE ) return;

		m_Bgm.PlayCrossFade( bgmtype, fadeOutTime, fadeInTime, startTime );
	}

	/// <summary>
	/// BGM再生(文字列版)
	/// </summary>
	public void PlayBGM( string cuename, float fadeInTime = 0.0f, long startTime = 0 )
	{
		m_Bgm.Play( cuename, fadeInTime, startTime );
	}
	public void PlayCrossFadeBGM( string cuename, float fadeOutTime = 0.5f, float fadeInTime = 0f, long startTime = 0 )
	{
		m_Bgm.PlayCrossFade( cuename, fadeOutTime, fadeInTime, startTime );
	}

	/// <summary>
	/// BGMフェードアウト処理.
	/// </summary>
	public void PlayFadeOutBGM( Bgm.BGM_TYPE bgmtype, float fadeouttime = 0.0f, float fadeintime = 0.0f )
	{
		m_Bgm.PlayFadeOut( bgmtype, fadeouttime, fadeintime );
	}

	/// <summary>
	/// BGM一時停止.
	/// </summary>
	public virtual void PauseBGM()
	{
		m_Bgm.Pause();
	}

	/// <summary>
	/// BGM停止.
	/// </summary>
	public virtual void StopBGM( System.Action OnStopped = null, float fadetime = BGM_DEFAULT_FADEOUT_TIME )
	{
		m_Bgm.Stop( fadetime, OnStopped  );
	}
	public virtual void StopAllBGM( float fadetime = BGM_DEFAULT_FADEOUT_TIME )
	{
		m_Bgm.StopAll( fadetime );
	}

	/// <summary>
	/// BGMの音量をフェードさせる.
	/// </summary>
	public void FadeBgmVolume( float to, float time = BGM_DEFAULT_FADEOUT_TIME )
	{
		// iTween tweens from the current BGM volume to `to` over `time` seconds. On each update it
		// invokes a method named SetBgmVolume on the audio manager's GameObject.
		iTween.ValueTo( Cute.Toolbox.AudioManager.gameObject,
		                iTween.Hash( "from",   GetBgmVolume(),
		               	             "to",     to,
		               	             "time",   time,
		               	             "onupdate", "SetBgmVolume" ) );
	}

	/// <summary>
	/// 再生確認.BGM.
	/// </summary>
	public bool IsPlayBGM( Bgm.BGM_TYPE bgmType = Bgm.BGM_TYPE.NONE )
	{
		return m_Bgm.IsPlayBGM( bgmType );
	}

	/// <summary>
	/// BGM読み込み(BGMのタイプ指定)
	/// </summary>
	/// <param name="bgmType"></param>
	public List<string> LoadBGM( Bgm.BGM_TYPE bgmType, System.Action onLoaded = null )
	{
		// Resolves the cue sheet name registered for the type and then takes the string path, so
		// the preinstall check covers both overloads.
		return LoadBGM( m_Bgm.GetCueSheet( bgmType ), onLoaded );
	}

	/// <summary>
	/// BGM読み込み(cueSheet名指定)
	/// </summary>
	/// <param name="cueSheet"></param>
	public List<string> LoadBGM( string cueSheet, System.Action onLoaded = null )
	{
		Bgm.BGM_TYPE bgmType;
		if ( m_Bgm.IsPreInstall( cueSheet, out bgmType ) )
		{
			// Preinstalled BGM needs no loading, so onLoaded runs at once. An empty list is
			// returned, not null, so callers of LoadBGM never receive null from this branch.
			if( onLoaded != null ) onLoaded();
			return new List<string>();
		}
		
		// For example, "bgm_mpg_main" becomes "b/bgm_mpg_main.acb" and "b/bgm_mpg_main.awb".
		return Load( LoadType.Bgm, cueSheet, onLoaded );
	}

	public void UnloadBGM( Bgm.BGM_TYPE bgmType )
	{
		UnloadBGM( m_Bgm.GetCueSheet( bgmType ) );
	}

	public void UnloadBGM( string cueSheet )
	{
		Bgm.BGM_TYPE bgmType;
		// Mirrors the check in LoadBGM, so sheets that LoadBGM skipped are never removed here.
		if ( m_Bgm.IsPreInstall( cueSheet, out bgmType ) ) return;
		
		Unload( LoadType.Bgm, cueSheet );
	}

	public void UnloadBGM( List<string> cueSheets )
	{
		for ( int i = 0; i < cueSheets.Count; i++ )
		{
			UnloadBGM( cueSheets[i] );
		}
	}

	/// <summary>
	/// When the requested track is already playing, it is neither stopped nor restarted. Any onPlay
	/// callback still runs, but only after BGM_SAME_WAIT_TIME (1 second), delayed by an audio
	/// manager coroutine.
	/// </summary>
	public void Stop_Play_BGM( Bgm.BGM_TYPE bgmType, System.Action onPlay = null, float fadeoutTime = 2.0f)
	{
		// 再生しないでコールバックの場合
		if ( IsPlayBGM( bgmType ) )
		{
			// 呼ぶ前に1秒待つ
			if ( onPlay != null ) Cute.Toolbox.AudioManager.StartCoroutine_DelayMethod( BGM_SAME_WAIT_TIME, onPlay );
			// Returning here skips the stop-and-play path below.
			return;
		}
		
		// Otherwise the current BGM fades out over fadeoutTime, 2 seconds by default. Only once it
		// has stopped does the new track start with no fade-in, and then onPlay runs.
		StopBGM
			( () =>
			  {
				  PlayBGM( bgmType, 0.0f );

				  if ( onPlay != null ) onPlay();
			  },
			  fadeoutTime
			);
	}
	#endregion BGM

	#region ENVSOUND
	/// <summary>
	/// バックグラウンド音再生(文字列版)
	/// </summary>
	public void PlayEnvSound( string sestring, float fadeInTime = 0f, long startTime = 0 )
	{
		// Registers the cue sheet on every call, with .acb and .awb files named after sestring and
		// an "s/" argument. These match the EnvSound paths from GetLoadTargetFiles. It then plays
		// the cue of the same name from that sheet.
		Cute.Toolbox.AudioManager.AddCueSheet( sestring, sestring + ".acb", "s/", sestring + ".awb" );
		PlaySeByStr( sestring, sestring, fadeInTime, startTime );
	}

	/// <summary>
	/// バックグラウンド音読み込み
	/// </summary>
	/// <param name="cueSheet"></param>
	public List<string> LoadEnvSound( string cueSheet, System.Action onLoaded = null )
	{
		// Returns both "s/<cueSheet>.acb" and "s/<cueSheet>.awb"; loading finishes later, when
		// onLoaded fires.
		return Load( LoadType.EnvSound, cueSheet, onLoaded );
	}
	#endregion ENVSOUND

	#region MOVIE
	public void SetMovieVolume( float volume )
	{
		// While muted, only the stored value changes, so movies stay silent and a later
		// MovieMute(false) applies the new volume.
		if( !IsMovieMuted() )
		{
			Cute.Toolbox.MovieManager.SetAllVolume( volume );
		}
		m_movieVolume = volume;
	}

	public float GetMovieVolume() { return m_movieVolume; }
	
	public void MovieMute( bool isMute )
	{
		// Muting pushes 0 without touching m_movieVolume, so the stored volume survives a mute and
		// unmute cycle.
		Cute.Toolbox.MovieManager.SetAllVolume( isMute ? 0.0f : m_movieVolume );
		m_isMovieMute = isMute;
	}

	public bool IsMovieMuted() { return m_isMovieMute; }
	#endregion MOVIE

	#region 読み込み(アンロード)のメイン
	/// <summary>
	/// 読み込み.
	/// </summary>
	private List<string> Load( LoadType loadType, string cueSheet, System.Action onLoaded )
	{
		// The preinstall sheet is matched by string comparison. No files are loaded, onLoaded runs
		// synchronously and null is returned, which LoadSe and LoadVoice pass on as null.
		if ( cueSheet == PREINSTALL_CUESHEET )
		{
			if ( onLoaded != null ) onLoaded();
			return null;
		}
		
		List<string> targetFiles = GetLoadTargetFiles( loadType, cueSheet );

		// Loading runs in a coroutine, so this method returns the path list before onLoaded fires.
		// The wrapping lambda lets callers pass a null onLoaded.
		Cute.Toolbox.ResourcesManager.StartCoroutine_LoadAssetGroupAsync( targetFiles,
		                                                                  () =>  { if ( onLoaded != null ) onLoaded(); },
		                                                                  true
		);
		
		return targetFiles;
	}

	/// <summary>
	/// アンロード.
	/// </summary>
	private void Unload( LoadType loadType, string cueSheet )
	{
		if ( cueSheet == PREINSTALL_CUESHEET ) return;
		
		// The file list is rebuilt from the type and the name. An unload therefore matches only
		// files loaded with the same LoadType and cue sheet name.
		Cute.Toolbox.ResourcesManager.RemoveAssetGroup( GetLoadTargetFiles( loadType, cueSheet ) );
	}

	/// <summary>
	/// 読み込み(アンロード)対象のファイル格納.
	/// </summary>
	private List<string> GetLoadTargetFiles( SoundMgr.LoadType loadType, string cueSheet )
	{
		// For example, Se with "se_x" gives ["s/se_x.acb"], and EnvSound with "env_a" gives
		// ["s/env_a.acb", "s/env_a.awb"]; an unlisted type gives an empty list.
		List<string> targetFiles = new List<string>();

		switch ( loadType )
		{
		case LoadType.Se:
			targetFiles.Add( "s/" + cueSheet + ".acb" );
			break;

		case LoadType.Bgm:
			targetFiles.Add( "b/" + cueSheet + ".acb" );
			targetFiles.Add( "b/" + cueSheet + ".awb" );
			break;

		case LoadType.Voice:
			targetFiles.Add( "v/" + cueSheet + ".acb" );
			break;

		case LoadType.EnvSound:
			targetFiles.Add( "s/" + cueSheet + ".acb" );
			targetFiles.Add( "s/" + cueSheet + ".awb" );
			break;

		default:
			break;
		}

		return targetFiles;
	}
	
	#endregion 読み込み(アンロード)のメイン


	#region ダウンロードボイス
	public void SetUseDownloadVoice( bool isUse )
	{
		// Sets a flag on the audio manager; the SoundMgr does not read this flag anywhere.
		Cute.Toolbox.AudioManager.isDownloadVoiceUse = isUse;
	}
	#endregion ダウンロードボイス
}
