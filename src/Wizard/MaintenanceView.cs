/*
 * MaintenanceView marks parts of the menus that are under maintenance and can undo those marks.
 * The constructor stores the buttons it may touch and, when a UI base is given, loads the plate
 * prefab. SetMaintenanceDisplay is a coroutine that clears earlier marks and waits for MyPage
 * data. It then maps each maintenance code to one button, greys it, and may attach a labelled
 * plate. Each button and plate it marks is stored, so ClearMaintenanceView can destroy the plates
 * and restore the buttons. SetMaintenanceDisplayPractice reads the same code list and greys the
 * practice difficulty buttons for the selected class's clan.
 */
using System;

namespace Wizard{
	/// <summary>
	/// 表示クラス
    /// </summary>
    public class MaintenanceView{
		/// <summary>
		/// Prefab template cloned under each affected button; it is only set when the constructor
		/// receives a UI base.
		/// </summary>
		private UnityEngine.GameObject MaintenancePlate;
		private UIBase UIBaseIns;
		private UIButton	GiftButton;
		private UIButton	MissionButton;
		/// <summary>
		/// Class ID from the constructor, used only to look up the clan in
		/// SetMaintenanceDisplayPractice.
		/// </summary>
		private int SelectedPlayerID;
		/// <summary>
		/// Plates created by the last SetMaintenanceDisplay run, kept so ClearMaintenanceView can
		/// destroy them.
		/// </summary>
		private System.Collections.Generic.List<NguiObjs> m_MaintenanceObjList = new System.Collections.Generic.List<NguiObjs>();
		/// <summary>
		/// Buttons greyed by the last SetMaintenanceDisplay run, kept so ClearMaintenanceView can
		/// restore them.
		/// </summary>
		private System.Collections.Generic.List<UIButton> m_MypageBtnObjList = new System.Collections.Generic.List<UIButton>();
		private readonly int m_OwnerThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

		//メンテナンスパネルの初期化
		public MaintenanceView(UIBase uiBase = null,UIButton giftBtn = null ,UIButton missionBtn = null , int classID = 0){
			SelectedPlayerID = classID;
			//MaintenancePanelのプレハブを読み込み
			if( uiBase != null ){
				GameMgr.GetIns().GetPrefabMgrIns().Load( "Prefab/UI/Menu/MaintenancePanel" );
				MaintenancePlate = GameMgr.GetIns().GetPrefabMgrIns().Get( "Prefab/UI/Menu/MaintenancePanel" );
				//影響を受けるマイページのボタン
				UIBaseIns = uiBase;
			}
			//プレゼントボックスボタンを表示するかどうかのフラグの初期化
			if( giftBtn != null ){
				GiftButton = giftBtn;
			}
			if( missionBtn != null ){
				MissionButton = missionBtn;
			}
		}

		~MaintenanceView(){
			if( System.Threading.Thread.CurrentThread.ManagedThreadId == m_OwnerThreadId ){
				ClearMaintenanceView();
			}
		}

		/// <summary>
		/// Undoes everything SetMaintenanceDisplay recorded: plates are destroyed, buttons are
		/// un-greyed, and both lists are emptied. Null entries are skipped.
		/// </summary>
		private void ClearMaintenanceView(){
			for( int i = 0; i < m_MaintenanceObjList.Count; i++ ){
				if( m_MaintenanceObjList[i] != null ){
					UnityEngine.GameObject.Destroy( m_MaintenanceObjList[i].gameObject );
				}
			}
			for( int i = 0; i < m_MypageBtnObjList.Count; i++ ){
				if( m_MypageBtnObjList[i] != null ){
					UIManager.SetObjectToGrey( m_MypageBtnObjList[i].gameObject ,false );
				}
			}
			m_MaintenanceObjList.Clear();
			m_MypageBtnObjList.Clear();
		}

		//メンテナンス表記の設定と影響を受けるボタンを暗転させるメソッド
		public System.Collections.IEnumerator SetMaintenanceDisplay(){
			// Clearing first means repeated runs replace the old marks instead of stacking a
			// second plate on the same button.
			ClearMaintenanceView();

			// Waits one frame at a time until MyPage data exists. There is no timeout, so the
			// coroutine stays here until the data arrives.
			while( Data.MyPage.data == null ){
				yield return null;
			}

			// An empty code list ends the run with nothing greyed, because the earlier marks were
			// already cleared.
			if( 	Data.MyPage.data.maintenance_code_list.Count == 0 ){
				yield break;
			}

			for( int i = 0; i < Data.MyPage.data.maintenance_code_list.Count ; i++ ){
				//メンテナンスのタイプ毎にチェック(MyPageData.csから受けとった結果より)
				NguiObjs MaintenancePlateObj = null;
				UIButton MypageBtnObj = null;
				// Plates are attached by default. The gift and mission codes turn this off, so
				// those buttons are only greyed.
				bool isCreatePaneal = true;

				// Codes that only break leave MypageBtnObj null and change nothing. The other
				// codes pick a button as group index, then button index; for example, CARDPACK
				// takes group 5, button 0. If GetButtonList returns null, the ?. chain yields null
				// and the code is skipped.
				switch( Data.MyPage.data.maintenance_code_list[ i ] ){
					case NetworkDefine.MAINTENANCE_TYPE.PROFILE_MAINTENANCE: break;
					case NetworkDefine.MAINTENANCE_TYPE.MYPAGE_MAINTENANCE: break;
					case NetworkDefine.MAINTENANCE_TYPE.GIFT_MAINTENANCE :
						isCreatePaneal = false;
						MypageBtnObj = ( GiftButton != null ) ? GiftButton : null ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.SIGNUP_MAINTENANCE: break;
					// Both payment codes map to group 5, button 2. If both are present, that
					// button gets two plates and is recorded twice.
					case NetworkDefine.MAINTENANCE_TYPE.PAYMENT_MAINTENANCE_iOS :
						MypageBtnObj = UIBaseIns.GetButtonList()?[5].buttons[2] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.PAYMENT_MAINTENANCE_ANDROID :
						MypageBtnObj = UIBaseIns.GetButtonList()?[5].buttons[2] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.CARDPACK_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[5].buttons[0] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.SLEEVE_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[5].buttons[1] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.ACHIEVEMENT_MAINTENANCE: break;
					case NetworkDefine.MAINTENANCE_TYPE.MISSION_MAINTENANCE:
						isCreatePaneal = false;
						MypageBtnObj = (MissionButton != null) ? MissionButton : null;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.BP_POINT_MAINTENANCE: break;
					case NetworkDefine.MAINTENANCE_TYPE.FREEBATTLE_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[2].buttons[0] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.RANKBATTLE_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[2].buttons[1] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.ROOMBATTLE_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[2].buttons[2] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.STORY_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[1].buttons[0] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.PRACTICE_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[1].buttons[1] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.ARENA_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[3].buttons[0] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.CARD_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[4].buttons[1] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.DECK_MAINTENANCE :
						MypageBtnObj = UIBaseIns.GetButtonList()?[4].buttons[0] ;
						break;
					case NetworkDefine.MAINTENANCE_TYPE.TUTORIAL_MAINTENANCE: break;
					case NetworkDefine.MAINTENANCE_TYPE.ACCOUNT_MAINTENANCE:break;
					case NetworkDefine.MAINTENANCE_TYPE.FRIEND_MAINTENANCE:break;
				}

				//メンテナンス表記のままなら
				if( MypageBtnObj != null )
				{
					// The button is greyed whether or not a plate follows.
					UIManager.SetObjectToGrey( MypageBtnObj.gameObject , true );
					if( isCreatePaneal )
					{
						// AddChild clones the prefab under the button, so the plate moves with it.
						// The clone's NguiObjs component has its first label set to the
						// "System_0022" system text.
						MaintenancePlateObj = NGUITools.AddChild( MypageBtnObj.gameObject , MaintenancePlate ).GetComponent<NguiObjs>();
						MaintenancePlateObj.labels[0].text = Data.SystemText.Get( "System_0022" );
						m_MaintenanceObjList.Add(MaintenancePlateObj);
					}
					// The button is recorded even when it got no plate, so clearing still un-greys
					// it.
					m_MypageBtnObjList.Add(MypageBtnObj);
				}
			}
		}

		/// <summary>
		/// This is not a coroutine and reads Data.MyPage.data directly, so it must run after that
		/// data exists. The buttons it greys are not added to the lists, so ClearMaintenanceView
		/// does not restore them.
		/// </summary>
		public void SetMaintenanceDisplayPractice( NguiObjs difficultyObjs ){
			//メンテナンス情報がない場合は処理しない
			if( Data.MyPage.data.maintenance_code_list.Count <= 0 )
				return;

			// The "Story_0031" text is appended to label 3 whenever any maintenance code exists,
			// even one unrelated to practice. Each call appends it again.
			difficultyObjs.labels[3].text = difficultyObjs.labels[3].text + "\n" + Data.SystemText.Get( "Story_0031" );

			var maintenanceCodeList =	Data.MyPage.data.maintenance_code_list;
			// The clan comes from the class parameters found with the ID given to the constructor.
			var charaType	= GameMgr.GetIns().GetDataMgrIns().GetAllClassPrm( SelectedPlayerID ).GetClassCharaClanType();

			// In every clan case, buttons 0, 1 and 2 are greyed for that clan's BEGGINER, MEDIUM
			// and HARD codes. A clan with no case greys nothing, but the label text was still
			// appended above.
			switch( charaType ){
				case CardBasePrm.ClanType.ELF:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ELF_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ELF_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ELF_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.ROYAL:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ROYAL_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ROYAL_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_ROYAL_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.WITCH:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_WITCH_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_WITCH_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_WITCH_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.DRAGON:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_DRAGON_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_DRAGON_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_DRAGON_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.NECRO:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_NECRO_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_NECRO_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_NECRO_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.VAMPIRE:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_VAMP_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_VAMP_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_VAMP_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
				case CardBasePrm.ClanType.BISHOP:
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_BISHOP_BEGGINER_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[0].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_BISHOP_MEDIUM_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[1].gameObject , true );
					if( maintenanceCodeList.Contains( NetworkDefine.MAINTENANCE_TYPE.PRACTICE_BISHOP_HARD_MAINTENANCE ) )
						UIManager.SetObjectToGrey( difficultyObjs.buttons[2].gameObject , true );
					break;
			}
		}
	}
	}
