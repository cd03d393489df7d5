/*
 * Builds a scrollable list of settings rows from prefab templates, picking the set of rows from
 * the Type passed to Create. Each row is cloned under the scroll view or under a grid, named after
 * its ID and stored in a dictionary keyed by that ID. Its starting value is read from saved prefs
 * or the sound manager, and a change callback writes the new value back and pushes it to the live
 * system. Some callbacks reach other rows through FindItem, so a master toggle can restyle the
 * rows that depend on it, and rows that were not built are skipped. Awake loads one sample voice
 * per process so the voice slider can play it after a drag.
 */
using UnityEngine;

namespace Wizard.Dialog.Setting
{
	public class SettingBase : MonoBehaviour
	{
		/// <summary>
		/// Clip name used twice: Awake loads it once, and the voice slider plays it when a drag
		/// finishes.
		/// </summary>
		private const string VOICE_NAME = "vo_test_01";
		/// <summary>
		/// Selects which group of rows Create builds. The last four values each route to their own
		/// builder method rather than to the shared toggle and sound groups.
		/// </summary>
		public enum Type
		{
			NORMAL = 0,
			SCENARIO,
			VIDEOHOSTING_SETTING_RECORD,
			VIDEOHOSTING_SETTING_PUBLISH,
			VIDEOHOSTING_MENU_RECORD,
			VIDEOHOSTING_MENU_PUBLISH
		}

		/// <summary>
		/// Keys for m_dicItems and, through ToString, the GameObject names of the rows.
		/// Dictionary.Add throws on a duplicate key, so each ID can be built at most once per
		/// instance, and a second Create on the same instance that repeats an ID throws
		/// ArgumentException.
		/// </summary>
		public enum ID
		{
			SOUND = 0,
			BGM,
			SE,
			VOICE,
			BATTLE_EFFECT_DISPLAY,
			PREDICTION_ICONS_DISPLAY,
			TURN_END_CONFIRM,
			EVOLVE_CONFIRM,
			OPPONENT_MESSAGE_DISPLAY,
			SCREEN_FIX,
			AUTO_MESSAGE,
			SIMPLE_STAGE,
			ENEMYNAME_DISPLAY,
			RECORD_MODE,
			RECORD_UPLOAD,
			RECORD_WATCH,
			RECORD_PAUSE,
			RECORD_RESUME,
			RECORD_STOP,
			RECORD_FACECAMERA,
			RECORD_MICROPHONE,
			RECORD_MICROPHONE_GAIN,
			RECORD_PAUSE_IN_MENU,
			RECORD_BUTTON_GRID,
			PUBLISH_MODE,		// ニコニコ生放送配信モード.
			NICONICO_RECORD_GRID	// ニコニコ生放送の配信中設定グリッド.
			, NICONICO_RECORDPUBLISHSETTING_GRID	// ニコニコ生放送の配信前設定グリッド.
		}

		/// <summary>
		/// Prefab templates assigned in the inspector. m_scrollView is the parent for toggles,
		/// sliders, labels and grids, while buttons take their parent as an argument.
		/// </summary>
		[SerializeField]
		private GameObject m_scrollView = null;
		[SerializeField]
		private GameObject m_itemToggle = null;
		[SerializeField]
		private GameObject m_itemSlider = null;
		[SerializeField]
		private GameObject m_itemGrid = null;
		[SerializeField]
		private GameObject m_itemLabel = null;
		[SerializeField]
		private GameObject m_itemButton = null;

		/// <summary>
		/// Registry of built rows. Only the CreateToggle, CreateSlider, CreateGrid, CreateButton
		/// and CreateLabel helpers add to it, and FindItem reads it.
		/// </summary>
		private System.Collections.Generic.Dictionary<ID, Item> m_dicItems = new System.Collections.Generic.Dictionary<ID, Item>();
        /// <summary>
        /// Local positions that CreateToggle_PublishMode applies to its state label and switch,
        /// replacing the prefab's layout for that one row.
        /// </summary>
        private readonly static Vector3 PUBLISHMODE_STATELABEL_POS = new Vector3(80.0f, 0.0f, 0.0f);
        private readonly static Vector3 PUBLISHMODE_TOGGLE_POS = new Vector3(275.0f, 0.0f, 0.0f);

        /// <summary>
        /// Static, so one flag is shared by every SettingBase in the process: the first instance to
        /// wake loads the voice, and later instances skip the load.
        /// </summary>
        private static bool	 isLoadedVoice;
		private bool m_isCreated = false;
		/// <summary>
		/// Type given to the most recent Create call. The builders themselves do not read it.
		/// </summary>
		private Type m_type;

		private void Awake()
		{
			
			// 初回のみボイスを読み込む
			if ( ! isLoadedVoice)
			{
				// The load is done here, ahead of any Create call, so that the preview in
				// AddSlider_Voice has a loaded clip to play.
				GameMgr.GetIns().GetSoundMgrIns().LoadVoice( VOICE_NAME );
				isLoadedVoice = true;
			}
		}

		//=========================================================================
		// タイプ指定でセッティング項目を作成する.
		//=========================================================================
		public void Create( Type type )
		{
			// Fields are set before any rows exist. Rows are added in the order of the calls in
			// the chosen branch. A Type outside the six listed values builds nothing.
			m_type = type;
			m_isCreated = true;
			if ( m_type == Type.NORMAL )
			{
				// NORMAL builds six game option toggles and then the sound group, each with a
				// separator line.
				CreateToggle_BattleEffectDisplay( true );
				CreateToggle_TurnEndConfirm( true );
				CreateToggle_EvolveConfirm( true );
				CreateToggle_OpponentMessageDisplay( true );
				CreateToggle_PredictionIconDisplay( true );
				CreateToggle_ScreenFix( true );
				CreateSoundItem();
			}
			else if ( m_type == Type.SCENARIO )
			{
				// SCENARIO builds only the auto message toggle and the sound group.
				CreateToggle_AutoMessage( true );
				CreateSoundItem();
			}
			// スクリーンショット設定.
			else if ( m_type == Type.VIDEOHOSTING_SETTING_RECORD )
			{
				// The four video hosting types each hand off to their own builder below.
				CreateVideoHostingSettingRecord();
			}
			// 配信設定.
			else if ( m_type == Type.VIDEOHOSTING_SETTING_PUBLISH )
			{
				CreateVideoHostingSettingPublish();
			}
			// 配信中設定.
			else if( m_type == Type.VIDEOHOSTING_MENU_RECORD )
			{
				CreateVideoHostingMenuRecord();
			}
			// 配信中設定.
			else if( m_type == Type.VIDEOHOSTING_MENU_PUBLISH )
			{
				CreateVideoHostingMenuPublish();
			}
		}

		//=========================================================================
		// サウンドアイテムを作る.
		//=========================================================================
		private void CreateSoundItem()
		{
			// The master toggle is built first and the three volume sliders after it, without
			// separator lines, so they read as one block under the toggle.
			ItemToggle soundToggle = CreateToggle_Sound( true );
			ItemSlider bgmSlider = AddSlider_BGM( false );
			ItemSlider seSlider = AddSlider_SE( false );
			ItemSlider voiceSlider = AddSlider_Voice( false );
			// This callback is added on top of the mute callback that CreateToggle_Sound already
			// registered. It passes the toggle's current value to SetLooks on each of the three
			// sliders, so switching sound off restyles the whole block.
			soundToggle.AddChangeCallback( () =>
			{
				bool changeLook = soundToggle.GetValue();
				bgmSlider.SetLooks( changeLook );
				seSlider.SetLooks( changeLook );
				voiceSlider.SetLooks( changeLook );
			} );
		}

		//=========================================================================
		// アイテム(Item下のクラス)を検索する
		//=========================================================================
		public Item FindItem( ID id )
		{
			// Returns null rather than throwing when the ID was never built. _SetItemToggleLooks
			// depends on this to skip rows that are absent from the current Type.
			return m_dicItems.ContainsKey( id ) ? m_dicItems[ id ] : null;
		}

		//=========================================================================
		// 個々のアイテムを作る処理.
		//=========================================================================
		private ItemToggle CreateToggle( ID id, bool isDispSeparatorLine )
		{
			// Clones the toggle prefab under the scroll view. The clone is named after the ID, for
			// example ID.SCREEN_FIX gives "SCREEN_FIX", and registered under that ID.
			ItemToggle itemTmp = NGUITools.AddChild( m_scrollView, m_itemToggle ).GetComponent<ItemToggle>();
			itemTmp.name = id.ToString();
			itemTmp.SetActive_SeparatorLine( isDispSeparatorLine );
			m_dicItems.Add( id, itemTmp );

			return itemTmp;
		}
		/// <summary>
		/// Same pattern as CreateToggle, using the slider prefab.
		/// </summary>
		private ItemSlider CreateSlider( ID id, bool isDispSeparatorLine )
		{
			ItemSlider itemTmp = NGUITools.AddChild( m_scrollView, m_itemSlider ).GetComponent<ItemSlider>();
			itemTmp.name = id.ToString();
			itemTmp.SetActive_SeparatorLine( isDispSeparatorLine );
			m_dicItems.Add( id, itemTmp );
			return itemTmp;
		}

		/// <summary>
		/// Unlike the toggle and slider helpers, this takes the parent explicitly.
		/// CreateGrid_RecordButton passes the scroll view.
		/// </summary>
		private ItemGrid CreateGrid( ID id, bool isDispSeparatorLine, GameObject parent )
		{
			ItemGrid itemTmp = NGUITools.AddChild( parent, m_itemGrid ).GetComponent<ItemGrid>();
			itemTmp.name = id.ToString();
			itemTmp.SetActive_SeparatorLine( isDispSeparatorLine );
			m_dicItems.Add( id, itemTmp );
			return itemTmp;
		}

		/// <summary>
		/// Buttons take a parent so they can be placed inside a grid's UIGrid object instead of
		/// directly under the scroll view.
		/// </summary>
		private ItemButton CreateButton( ID id, bool isDispSeparatorLine, GameObject parent )
		{
			ItemButton itemTmp = NGUITools.AddChild( parent, m_itemButton ).GetComponent<ItemButton>();
			itemTmp.name = id.ToString();
			itemTmp.SetActive_SeparatorLine( isDispSeparatorLine );
			m_dicItems.Add( id, itemTmp );
			return itemTmp;
		}

        /// <summary>
        /// Same pattern as CreateToggle, using the label prefab.
        /// </summary>
        private ItemLabel CreateLabel( ID id, bool isDispSeparatorLine )
        {
            ItemLabel itemTmp = NGUITools.AddChild( m_scrollView, m_itemLabel ).GetComponent<ItemLabel>();
            itemTmp.name = id.ToString();
            itemTmp.SetActive_SeparatorLine( isDispSeparatorLine );
            m_dicItems.Add( id, itemTmp );
            return itemTmp;
        }

		// BattleEffectDisplay (戦闘エフェクト表示)
		private ItemToggle CreateToggle_BattleEffectDisplay( bool isDispSeparatorLine )
		{
			// Title and state labels come from SystemText by key, so the displayed wording is set
			// by the text table and not by this code.
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.BATTLE_EFFECT_DISPLAY, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0010" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0020" ), text.Get( "OtherConfig_0021" ) );
			// The starting state comes from the saved bool, so the toggle shows whatever was
			// stored last.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.SHOW_BATTLE_EFFECT ), true );
			// The lambda captures itemTmp and reads GetValue each time it fires, so it always
			// saves the value the toggle holds at that moment.
			itemTmp.AddChangeCallback( () =>
			{
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.SHOW_BATTLE_EFFECT, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		// PredictionIconsDisplay (進化・ドローのアイコン表示)
		private ItemToggle CreateToggle_PredictionIconDisplay( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.PREDICTION_ICONS_DISPLAY, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0028" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0029" ), text.Get( "OtherConfig_0030" ) );
			// Same load-and-save pattern as the battle effect toggle, using the
			// SHOW_PREDICTION_ICONS key.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.SHOW_PREDICTION_ICONS ), true );
			itemTmp.AddChangeCallback( () =>
			{
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.SHOW_PREDICTION_ICONS, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		// TurnEndConfirm (ターンエンド確認)
		private ItemToggle CreateToggle_TurnEndConfirm( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.TURN_END_CONFIRM, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0004" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0006" ), text.Get( "OtherConfig_0007" ) );
			// Same pattern, using the CONFIRM_TURN_END key.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.CONFIRM_TURN_END ), true );
			itemTmp.AddChangeCallback( () =>
			{
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.CONFIRM_TURN_END, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		// EvolveConfirm (進化確認)
		private ItemToggle CreateToggle_EvolveConfirm( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.EVOLVE_CONFIRM, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0025" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0026" ), text.Get( "OtherConfig_0027" ) );
			// Same pattern, using the CONFIRM_EVOLVE key.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.CONFIRM_EVOLVE ), true );
			itemTmp.AddChangeCallback( () =>
			{
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.CONFIRM_EVOLVE, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		// OpponentMessageDisplay  (相手のメッセージ表示/非表示)
		private ItemToggle CreateToggle_OpponentMessageDisplay( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.OPPONENT_MESSAGE_DISPLAY, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0005" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0008" ), text.Get( "OtherConfig_0009" ) );
			// The opponent message row is stored under the SHOW_OPPONENT_EMOTE key.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.SHOW_OPPONENT_EMOTE ), true );
			itemTmp.AddChangeCallback( () =>
			{ 
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.SHOW_OPPONENT_EMOTE, itemTmp.GetValue() );
			} );

			return itemTmp;
		}


		// ScreenFix(画面固定)
		private ItemToggle CreateToggle_ScreenFix( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.SCREEN_FIX, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0011" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0012" ), text.Get( "OtherConfig_0013" ) );
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.DEVICE_ORIENTATION ), true );
			itemTmp.AddChangeCallback( () =>
			{
				// The pref is written first and SetDeviceOrientation is called after it, so the
				// orientation change is applied at once rather than only on the next launch.
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.DEVICE_ORIENTATION, itemTmp.GetValue() );
				UIManager.GetInstance().SetDeviceOrientation();
			} );

			return itemTmp;
		}

		// Sound
		private ItemToggle CreateToggle_Sound( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.SOUND, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0017" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0018" ), text.Get( "OtherConfig_0019" ) );
			// The stored flag means mute, while the toggle means sound on, so the value is
			// inverted in both directions. For example, a saved SOUND_MUTE of true shows the
			// toggle as off.
			itemTmp.SetValue( ! PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.SOUND_MUTE ), true );
			itemTmp.AddChangeCallback( () =>
			{
				// Inverts back from "sound on" to "mute" before saving, and passes the same bool
				// to AllMute so the live mixer matches the saved pref.
				bool isMute = ! itemTmp.GetValue();
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.SOUND_MUTE, isMute );
				GameMgr.GetIns().GetSoundMgrIns().AllMute( isMute );

			} );

			return itemTmp;
		}

		// BGM
		private ItemSlider AddSlider_BGM( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;
			// The sound manager is fetched once and captured by the callback, so later changes go
			// to this same instance.
			SoundMgr soundMgr =GameMgr.GetIns().GetSoundMgrIns();

			ItemSlider itemTmp = CreateSlider( ID.BGM, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0001" ) );
			// The starting value comes from the sound manager's current volume, while the callback
			// writes both the pref and the manager.
			itemTmp.SetValue( soundMgr.GetBgmVolume() );
			itemTmp.AddChangeCallback( () =>
			{
				float volume = itemTmp.GetValue();
				PlayerPrefsWrapper.SetValue( PlayerPrefsWrapper.BGM_VOLUME, volume );
				soundMgr.SetBgmVolume( volume );
			});

			return itemTmp;
		}

		// SE
		private ItemSlider AddSlider_SE( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;
			SoundMgr soundMgr =GameMgr.GetIns().GetSoundMgrIns();

			ItemSlider itemTmp = CreateSlider( ID.SE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0002" ) );
			// Same pattern as the BGM slider, using the SE volume and key.
			itemTmp.SetValue( soundMgr.GetSeVolume() );
			itemTmp.AddChangeCallback( () =>
			{
				float volume = itemTmp.GetValue();
				PlayerPrefsWrapper.SetValue( PlayerPrefsWrapper.SE_VOLUME, volume );
				soundMgr.SetSeVolume( volume );
			} );

			return itemTmp;
		}

		// Voice
		private ItemSlider AddSlider_Voice( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;
			SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();

			ItemSlider itemTmp = CreateSlider( ID.VOICE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0003" ) );
			// Same pattern as the BGM slider, using the voice volume and key.
			itemTmp.SetValue( soundMgr.GetVoiceVolume() );
			itemTmp.AddChangeCallback( () =>
			{
				float volume = itemTmp.GetValue();
				PlayerPrefsWrapper.SetValue( PlayerPrefsWrapper.VOICE_VOLUME, volume );
				soundMgr.SetVoiceVolume( volume );
			} );

			// The preview plays only when a drag finishes, not on every value change, calling
			// PlayVoiceScenario with the clip loaded in Awake and the argument 0.5f.
			itemTmp.AddDragFinishedCallback( () =>
			{
				soundMgr.PlayVoiceScenario( VOICE_NAME, 0.5f );
			});

			return itemTmp;
		}

		// 自動送り
		private ItemToggle CreateToggle_AutoMessage( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.AUTO_MESSAGE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "OtherConfig_0014" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0015" ), text.Get( "OtherConfig_0016" ) );
			// Same load-and-save pattern, using the AUTO_MESSAGE key. It is used only by the
			// SCENARIO row set.
			itemTmp.SetValue( PlayerPrefsWrapper.GetBool( PlayerPrefsWrapper.AUTO_MESSAGE ), true );
			itemTmp.AddChangeCallback( () =>
			{
				PlayerPrefsWrapper.SetBool( PlayerPrefsWrapper.AUTO_MESSAGE, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		//=========================================================================
		// ビデオホスティングのスクリーンショットメニューを構築する.
		//=========================================================================
		private void CreateVideoHostingSettingRecord()
		{
			// EveryPlay Only.

			CreateSetting_Record_EveryPlay_Android();
		}

		//=========================================================================
		// ビデオホスティングの配信設定メニューを構築する.
		//=========================================================================
		private void CreateVideoHostingSettingPublish()
		{
		}

		//=========================================================================
		// ビデオホスティングのスクリーンショット中メニューを構築する.
		//=========================================================================
		private void CreateVideoHostingMenuRecord()
		{
			// EveryPlay Only.
			CreateMenu_Record_EveryPlay_Android();
		}

		//=========================================================================
		// ビデオホスティングの配信中メニューを構築する.
		//=========================================================================
		private void CreateVideoHostingMenuPublish()
		{
		}

		//=========================================================================
		// 配信時の設定を追加する.
		//=========================================================================
		private void CreateSetting_Publish_NicoNico()
		{
			// 生放送配信モードにするかどうか.
			CreateToggle_PublishMode( true );

			// Adds a second row after the mode toggle. The publish mode callback restyles this row
			// through _SetItemToggleLooks.
			CreateToggle_EnemyNameDisplay( true );
		}

		//=========================================================================
		// ニコニコ生放送のスクリーンショット時の設定を追加する.
		//=========================================================================
		private void CreateSetting_Record_NicoNico()
		{
			// The record mode toggle comes first. Its callback restyles the face camera,
			// microphone, pause-in-menu and enemy name rows built after it.
			CreateToggle_RecordMode( true );

			CreateToggle_RecordFaceCamera( true );
			CreateToggle_RecordMicrophone( true );

			CreateToggle_RecordPauseInMenu( true );
			
			CreateToggle_EnemyNameDisplay( true );
		}

		//=========================================================================
		// *現在使われていません* ニコニコ生放送のスクリーンショット中の設定を追加する(iOS).
		//=========================================================================
		private void CreateMenu_Record_NicoNico_iOS()
		{
			// The play/pause and stop buttons go inside the grid row, and the toggles and the gain
			// slider follow as separate rows.
			ItemGrid gridTmp = CreateGrid_RecordButton( true );

            // Buttons are parented to the grid's UIGrid GameObject, not the ItemGrid root, so the
            // horizontal grid lays them out.
            CreateButton_RecordPlayPause(false, gridTmp.GetUIGrid().gameObject);
            CreateButton_RecordStop(false, gridTmp.GetUIGrid().gameObject);

			CreateToggle_EnemyNameDisplay( true );

			CreateToggle_RecordFaceCamera( true );
			CreateToggle_RecordMicrophone( true );
			
			CreateToggle_RecordPauseInMenu( true );

			CreateSlider_RecordMicrophoneGain( false );

		}

		//=========================================================================
		// *現在使われていません* Everyplayのスクリーンショット時設定を追加する(iOS).
		//=========================================================================
		private void CreateSetting_Record_EveryPlay_iOS()
		{
			// Upload and watch buttons share one grid row, followed by the record mode, face
			// camera, microphone and enemy name toggles.
			ItemGrid gridTmp = CreateGrid_RecordButton( true );
			CreateButton_RecordUpload( false, gridTmp.GetUIGrid().gameObject );
			CreateButton_RecordWatch( false, gridTmp.GetUIGrid().gameObject );

			CreateToggle_RecordMode( true );

			CreateToggle_RecordFaceCamera( true );
			CreateToggle_RecordMicrophone( true );
			
			CreateToggle_EnemyNameDisplay( true );
		}

		//=========================================================================
		// Everyplayのスクリーンショット時設定を追加する(Android).
		//=========================================================================
		private void CreateSetting_Record_EveryPlay_Android()
		{
			// Builds the grid with upload and watch buttons, the record mode toggle and the enemy
			// name toggle. When record mode changes, only the enemy name row exists to restyle
			// here, and the other IDs are skipped by the null check in _SetItemToggleLooks.
			ItemGrid gridTmp = CreateGrid_RecordButton( true );
			CreateButton_RecordUpload( false, gridTmp.GetUIGrid().gameObject );
			CreateButton_RecordWatch( false, gridTmp.GetUIGrid().gameObject );

			CreateToggle_RecordMode( true );

			CreateToggle_EnemyNameDisplay( true );
		}

		//=========================================================================
		// *現在使われていません* Everyplayのスクリーンショット中の設定を追加する(iOS).
		//=========================================================================
		private void CreateMenu_Record_EveryPlay_iOS()
		{
			ItemGrid gridTmp = CreateGrid_RecordButton( true );
            
            CreateButton_RecordPlayPause( false, gridTmp.GetUIGrid().gameObject );
            CreateButton_RecordStop( false, gridTmp.GetUIGrid().gameObject );

            CreateToggle_RecordFaceCamera(true);
            CreateToggle_RecordMicrophone(true);
			
			CreateToggle_EnemyNameDisplay( true );
		}

		//=========================================================================
		// Everyplayのスクリーンショット中の設定を追加する(Android).
		//=========================================================================
		private void CreateMenu_Record_EveryPlay_Android()
		{
			// Only the play/pause and stop buttons and the enemy name toggle are built for this
			// menu.
			ItemGrid gridTmp = CreateGrid_RecordButton( true );

            CreateButton_RecordPlayPause(false, gridTmp.GetUIGrid().gameObject);
            CreateButton_RecordStop(false, gridTmp.GetUIGrid().gameObject);

            CreateToggle_EnemyNameDisplay(true);
		}

		//=========================================================================
		// EnemyNameDisplay (相手の名前表示)
		//=========================================================================
		private ItemToggle CreateToggle_EnemyNameDisplay( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			// This row's state labels reuse the OtherConfig_0008 and OtherConfig_0009 texts of the
			// opponent message toggle.
			ItemToggle itemTmp = CreateToggle( ID.ENEMYNAME_DISPLAY, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0013" ) );
			itemTmp.SetStateText( text.Get( "OtherConfig_0008" ), text.Get( "OtherConfig_0009" ) );
			itemTmp.SetButtonEnable( false );
			// Stored through VideoHostingUtil's option flags instead of a direct
			// PlayerPrefsWrapper key. The same calls are used for the face camera, microphone and
			// pause-in-menu rows.
			itemTmp.SetValue( VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.EnemyNameDisplay ), true );
			itemTmp.AddChangeCallback( () =>
			{
				VideoHostingUtil.SetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.EnemyNameDisplay, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		//=========================================================================
		// ビデオホスティングのスクリーンショットモードの設定を追加.
		//=========================================================================
		private ItemToggle CreateToggle_RecordMode( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.RECORD_MODE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0006" ) );
			itemTmp.SetStateText( text.Get( "VideoHosting_0007" ), text.Get( "VideoHosting_0008" ) );
			// The starting value comes from VideoHostingUtil.GetRecordModeEnable.
			itemTmp.SetValue( VideoHostingUtil.GetRecordModeEnable(), true );
			itemTmp.AddChangeCallback( () =>
			{
				// The new state is saved first. Dependent rows, the HUD check and the
				// camera/microphone status are all updated afterwards, using that saved state.
				bool isEnable = itemTmp.GetValue();
				VideoHostingUtil.SetRecordModeEnable( isEnable );

				// Restyles the four dependent rows to match the mode. Any that are not built for
				// the current Type are skipped.
				_SetItemToggleLooks( ID.ENEMYNAME_DISPLAY, isEnable );
				_SetItemToggleLooks( ID.RECORD_FACECAMERA, isEnable );
				_SetItemToggleLooks( ID.RECORD_MICROPHONE, isEnable );
				_SetItemToggleLooks( ID.RECORD_PAUSE_IN_MENU, isEnable );
				// Re-evaluates the Home HUD immediately after the mode changes.
				VideoHostingUtil.CheckAndCreateHUD( VideoHostingUtil.HUDScene.Home );

				// Called last because that method reads GetRecordModeEnable, which must already
				// hold the new value.
				UpdateRecordingFaceCameraStatus();
			} );

			return itemTmp;
		}

		private ItemButton CreateButton_RecordUpload( bool isDispSeparatorLine, GameObject parent )
		{
			SystemText text = Data.SystemText;

			ItemButton itemTmp = CreateButton( ID.RECORD_UPLOAD, isDispSeparatorLine, parent );
			itemTmp.SetValue( text.Get( "VideoHosting_0004" ) );
			// The three-argument SetSpriteName sets the button's idle sprite, and
			// SetSpriteNameOnPress sets the pressed sprite.
			itemTmp.SetSpriteName( "btn_common_02_m_off", true, true );
			itemTmp.SetSpriteNameOnPress( "btn_common_02_m_on" );
			itemTmp.AddChangeCallback( () =>
			{
				// Pressing the button asks the VideoHostingManager singleton to upload.
				SingletonMonoBehaviour<VideoHostingManager>.instance.UploadRecording();
			} );

			return itemTmp;
		}

		private ItemButton CreateButton_RecordWatch(  bool isDispSeparatorLine, GameObject parent )
		{
			SystemText text = Data.SystemText;

			ItemButton itemTmp = CreateButton( ID.RECORD_WATCH, isDispSeparatorLine, parent );
			// The label text comes from SystemText, and pressing the button asks the manager to
			// play back the recording.
			itemTmp.SetValue( text.Get( "VideoHosting_0023" ) );
			itemTmp.SetSpriteName( "btn_common_02_m_off", true, true );
			itemTmp.SetSpriteNameOnPress( "btn_common_02_m_on" );
			itemTmp.AddChangeCallback( () =>
			{
				SingletonMonoBehaviour<VideoHostingManager>.instance.WatchRecording();

			} );

			return itemTmp;
		}

		private ItemButton CreateButton_RecordPlayPause(  bool isDispSeparatorLine, GameObject parent )
		{
			SystemText text = Data.SystemText;

			ItemButton itemTmp = CreateButton( ID.RECORD_PAUSE, isDispSeparatorLine, parent );
			// The button shows only an icon. ChangeSpriteNameRecordPlayPause chooses that icon
			// from the manager's current state.
			itemTmp.SetValue( string.Empty );
			ChangeSpriteNameRecordPlayPause( itemTmp );
			
			itemTmp.AddChangeCallback( () =>
			{
				// "Recording" here means recording and not paused. For example, a paused recording
				// gives false, so the press resumes it, and an active recording gives true, so the
				// press pauses it.
				bool isRecording = SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording() &&
									! SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecordingPause();
				if( isRecording ) 	//PAUSE
				{
					SingletonMonoBehaviour<VideoHostingManager>.instance.PauseRecording();
				}
				else 	//PLAY
				{
					SingletonMonoBehaviour<VideoHostingManager>.instance.ResumeRecording();
				}

				// The icon is read again from the manager after the action, so it reflects the
				// manager's new state.
				ChangeSpriteNameRecordPlayPause( itemTmp );
			} );

			return itemTmp;
		}

		/// <summary>
		/// Shows the pause icon while actively recording and the play icon otherwise, including
		/// when no recording exists.
		/// </summary>
		private void ChangeSpriteNameRecordPlayPause( ItemButton item )
		{
			bool isRecording = SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording() &&
								! SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecordingPause();
			if( isRecording )
			{
				item.SetSpriteName( "btn_vh_pause", true, true );
			}
			else
			{
				item.SetSpriteName( "btn_vh_play", true, true );
			}
		}

		private ItemButton CreateButton_RecordStop( bool isDispSeparatorLine, GameObject parent )
		{
			SystemText text = Data.SystemText;

			ItemButton itemTmp = CreateButton( ID.RECORD_STOP, isDispSeparatorLine, parent );
			itemTmp.SetValue( string.Empty );
			itemTmp.SetSpriteName( "btn_vh_stop", true, true );
			itemTmp.AddChangeCallback( () =>
			{
				// When nothing is recording, the press does nothing.
				bool isRecording = SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording();
				if( isRecording )
				{
					SingletonMonoBehaviour<VideoHostingManager>.instance.StopRecording();

					// After stopping, a dialog offers an upload. Its return message targets the
					// manager's GameObject with the method name "UploadRecording".
					DialogBase dialog = UIManager.GetInstance().CreateDialogClose( false );
					dialog.SetButtonLayout( DialogBase.ButtonLayout.BlueBtn_CancelBtn );
					dialog.SetText( text.Get( "VideoHosting_0038" ), false );
					dialog.SetTitleLabel( text.Get( "Common_0021" ) );
					dialog.SetButtonText( text.Get( "Common_0003" ), text.Get( "VideoHosting_0004" ) );
					dialog.SetReturnMsg( SingletonMonoBehaviour<VideoHostingManager>.instance.gameObject,
						string.Empty, "UploadRecording" );

					// Closes the HUD's settings menu so the dialog is not covered by the menu.
					UIManager.GetInstance().GetVideoHostingHUD().CloseSettingMenuDialog();
				}
			} );

			return itemTmp;
		}

		// 顔カメラ
		private ItemToggle CreateToggle_RecordFaceCamera( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.RECORD_FACECAMERA, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0015" ) );
			itemTmp.SetStateText( text.Get( "VideoHosting_0026" ), text.Get( "VideoHosting_0027" ) );
			itemTmp.SetButtonEnable( false );
			
			// The value is saved through an option flag, and then the combined camera and
			// microphone status is recomputed.
			itemTmp.SetValue( VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingFaceCamera ), true );
			itemTmp.AddChangeCallback( () =>
			{
				VideoHostingUtil.SetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingFaceCamera, itemTmp.GetValue() );
				UpdateRecordingFaceCameraStatus();
			} );

			return itemTmp;
		}

		private ItemToggle CreateToggle_RecordMicrophone( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.RECORD_MICROPHONE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0016" ) );
			itemTmp.SetStateText( text.Get( "VideoHosting_0026" ), text.Get( "VideoHosting_0027" ) );
			itemTmp.SetButtonEnable( false );
			// Same pattern as the face camera toggle. Both toggles call
			// UpdateRecordingFaceCameraStatus, because the manager takes both flags together.
			itemTmp.SetValue( VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingMicrophone ), true );
			itemTmp.AddChangeCallback( () =>
			{
				VideoHostingUtil.SetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingMicrophone, itemTmp.GetValue() );
				UpdateRecordingFaceCameraStatus();
			} );

			return itemTmp;
		}

		/// <summary>
		/// Each device is enabled only when record mode is on and its own option flag is set. For
		/// example, record mode off gives false for both, whatever the flags say.
		/// </summary>
		private void UpdateRecordingFaceCameraStatus()
		{
			bool isEnableFaceCam = VideoHostingUtil.GetRecordModeEnable() &&
								VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingFaceCamera );

			bool isEnableMicrophone = VideoHostingUtil.GetRecordModeEnable() &&
										VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.UseRecordingMicrophone );

			SingletonMonoBehaviour<VideoHostingManager>.instance.SetRecordingFaceCameraMicrophoneStatus( isEnableFaceCam, isEnableMicrophone );
		}

		private ItemSlider CreateSlider_RecordMicrophoneGain( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemSlider itemTmp = CreateSlider( ID.RECORD_MICROPHONE_GAIN, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0033" ) );
			// The starting gain is read straight from PlayerPrefsWrapper, while the callback also
			// pushes each change to the manager.
			itemTmp.SetValue( PlayerPrefsWrapper.GetValue( PlayerPrefsWrapper.VIDEOHOSTING_MICROPHONE_GAIN ) );
			itemTmp.AddChangeCallback( () =>
			{
				float microphoneGain = itemTmp.GetValue();
				PlayerPrefsWrapper.SetValue( PlayerPrefsWrapper.VIDEOHOSTING_MICROPHONE_GAIN, microphoneGain );
				SingletonMonoBehaviour<VideoHostingManager>.instance.SetRecordingMicrophoneGain( microphoneGain );
			} );

			return itemTmp;
		}

		private ItemToggle CreateToggle_RecordPauseInMenu( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.RECORD_PAUSE_IN_MENU, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0017" ) );
			itemTmp.SetStateText( text.Get( "VideoHosting_0018" ), text.Get( "VideoHosting_0019" ) );
			itemTmp.SetButtonEnable( false );
			// Only the option flag is saved. No live component is notified from here.
			itemTmp.SetValue( VideoHostingUtil.GetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.RecordPauseInMenu ), true );
			itemTmp.AddChangeCallback( () =>
			{
				VideoHostingUtil.SetOptionFlagFromPlayerPrefs( VideoHostingUtil.Option.RecordPauseInMenu, itemTmp.GetValue() );
			} );

			return itemTmp;
		}

		private ItemGrid CreateGrid_RecordButton( bool isDispSeparatorLine )
		{
			// The grid is always parented to the scroll view and registered under
			// RECORD_BUTTON_GRID, so only one button grid can exist per instance.
			ItemGrid gridTmp = CreateGrid( ID.RECORD_BUTTON_GRID, isDispSeparatorLine, m_scrollView );
			// Horizontal arrangement with 300-unit cells places the two buttons side by side.
			gridTmp.SetArangement( UIGrid.Arrangement.Horizontal );
			gridTmp.SetCellWidth( 300.0f );
			return gridTmp;
		}

		//=========================================================================
		// PublishMode
		//=========================================================================
		private ItemToggle CreateToggle_PublishMode( bool isDispSeparatorLine )
		{
			SystemText text = Data.SystemText;

			ItemToggle itemTmp = CreateToggle( ID.PUBLISH_MODE, isDispSeparatorLine );
			itemTmp.SetTitleLabel( text.Get( "VideoHosting_0009" ) );
			itemTmp.SetStateText( text.Get( "VideoHosting_0010" ), text.Get( "VideoHosting_0011" ) );
			itemTmp.SetButtonEnable( false );

			// The position overrides and the swapped ON/OFF sprites set this row apart from the
			// standard toggle layout.
			itemTmp.SetToggleLocalPos( PUBLISHMODE_TOGGLE_POS );
			itemTmp.SetStateTextLocalPos( PUBLISHMODE_STATELABEL_POS );

			itemTmp.SetSpriteONName( "btn_check_03_on", true, true );
			itemTmp.SetSpriteOFFName( "btn_check_03_off", true, true );
			itemTmp.SetValue( VideoHostingUtil.GetPublishModeEnable(), true );
			itemTmp.AddChangeCallback( () =>
			{
				bool isEnable = itemTmp.GetValue();
				VideoHostingUtil.SetPublishModeEnable( isEnable );

				// Publish mode restyles only the enemy name row and then re-evaluates the Home
				// HUD.
				_SetItemToggleLooks( ID.ENEMYNAME_DISPLAY, isEnable );

				VideoHostingUtil.CheckAndCreateHUD( VideoHostingUtil.HUDScene.Home );
			} );

			return itemTmp;
		}

		//=========================================================================
		// タイトルとラベルの見た目も書き換えるため、専用処理作った
		//=========================================================================
		private void _SetItemToggleLooks( ID id, bool isNormal )
		{
			// The `as` cast returns null both when the ID was not built and when the row is not a
			// toggle, so both cases return without doing anything.
			ItemToggle itemTmp = FindItem( id ) as ItemToggle;
			if ( itemTmp == null )
			{
				return;
			}
			// Changes both the switch and its labels, unlike SetLooks on sliders, so a disabled
			// row is restyled in full.
			itemTmp.SetToggleLooks( isNormal );
			itemTmp.SetLabelLooks( isNormal );
		}
	}
}
