/*
 * Handles the confirmation step after a deck is picked, for each battle type. OnSelectDeck
 * validates a custom deck and routes either to an error dialog or to CompleteDeckDialog. That
 * dialog's OK button copies the deck into DataMgr through the per-mode handler, moves to the next
 * scene and then raises OnConfirmed. Every handler takes objs with the deck id at index 0 and a
 * default-deck flag at index 1. isBattleEnd marks a pick made from a finished battle, which
 * changes how the current scene is left.
 */
using Wizard;
using System;
using UnityEngine;
using Cute;
using Wizard.RoomMatch;


public class deckSelectEnd
{
	private const string DECK_DECISION_PATH = "UI/DeckList/DeckDecision";

	/// <summary>
	/// The arguments are the deck id, the default-deck flag and isBattleEnd. It is raised after the
	/// OK button's per-mode handling.
	/// </summary>
	public static Action<int, bool, bool>  OnConfirmed;



	public	static	void practiceDeckSelectEnd(object[]	 objs,bool isBattleEnd )
	{
		int		EnemyClassOld		= 0;
		int		EnemySkinOld		= 0;
		int		EnemyAILevelOld		= 0;

		GameMgr .GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE );
		
		
		DataMgr 	dataMgr			= GameMgr.GetIns().GetDataMgrIns ();
		int 		SelectDeckId 	= (int)	 objs[ 0 ];
		bool		isDef			= (bool) objs[ 1 ];
		int			classID			= 0;
		
		dataMgr.Load();
		
		// Default decks come from m_DefaultDeckDataDict and take their card list from
		// GetDefaultDeckList, while custom decks carry their own card list.
		if( isDef ) {
			DeckData  deckData	= dataMgr.m_DefaultDeckDataDict[SelectDeckId];
			classID				= deckData.GetDeckClassID();
			dataMgr.SetSelectDeckId(SelectDeckId);
			dataMgr.SetClassId( classID );
			dataMgr.SetCurrentDeckData( dataMgr.GetDefaultDeckList()[SelectDeckId] );
			dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
			dataMgr.SetSelectDefDeck( isDef );
		} else {
			DeckData  deckData	= dataMgr.GetCustomDeck_UsingDeckId(SelectDeckId)	;
			classID				= deckData.GetDeckClassID();
			dataMgr.SetSelectDeckId(SelectDeckId);
			dataMgr.SetClassId( classID );
			dataMgr.SetCurrentDeckData( deckData.GetCardIdList() );
			dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
			dataMgr.SetSelectDefDeck( isDef );
		}
		// The skin follows the chosen class, so it is set only after either branch has fixed
		// classID.
		dataMgr.SetSkinId( dataMgr.GetClassCharaPrm()[ classID ].GetSkinId()	 );

		
		// 終了処理開始
		if (isBattleEnd) {
			GameMgr 	gameMgr 	= GameMgr.GetIns ();
			
			dataMgr.Load();
			
			// Enemy class, skin and AI level are read now, before the fade callback runs
			// ResetEnemyData and tears down the battle objects. They are written back afterwards,
			// so the next battle uses the same opponent settings.
			EnemyClassOld	= dataMgr.GetEnemyClassId();
			EnemySkinOld	= dataMgr.GetAllClassPrm(EnemyClassOld).GetSkinId();
			EnemyAILevelOld	= dataMgr.m_EnemyAILevel;

			GameMgr .GetIns().GetSoundMgrIns().StopAllBGM( 0.5f );
			
			UIManager .GetInstance().CreatFadeClose( delegate() {
				GameObject.Destroy(gameMgr.GetEffectMgrIns().GetBattleEffectContainer());
				gameMgr.GetDataMgrIns().ResetEnemyData();
				BattleMgrBase.GetIns().DisposeBattleGameObj();
				gameMgr.DestroyBattleManagements();
				Resources.UnloadUnusedAssets();
				UIManager .GetInstance().CreatFadeOpen();
				
				dataMgr.SetEnemyClassId(EnemyClassOld);
				dataMgr.SetEnemySkinId(EnemySkinOld);
				dataMgr.SetCurrentEnemyDeckDataFromAIDeck(EnemyClassOld,EnemyAILevelOld);
				dataMgr.LoadEnemyClassData();
				UIManager .ChangeViewSceneParam	param   = new UIManager .ChangeViewSceneParam ();
				param .IsShow_CardIntroduction  		= true;
				
				UIManager .GetInstance().ChangeViewScene( UIManager.ViewScene.Battle , param	);
				
				
			});
			
		} else {
			UIManager .GetInstance().ChangeViewScene( UIManager.ViewScene.ClassSelectionPage , null	);
		}
		
		
	}

	public	static	void storyDeckSelectEnd(object[]	 objs,bool isBattleEnd )
	{
		DataMgr 	dataMgr			= GameMgr.GetIns().GetDataMgrIns ();
		int 		SelectDeckId 	= (int)	 objs[ 0 ];
		bool		isDef			= (bool) objs[ 1 ];
		
		GameMgr .GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE );
		
		GameMgr .GetIns().GetDataMgrIns().SetSelectDefDeck( isDef );
		
		if( isDef ) {
			DeckData  deckData	= dataMgr.m_DefaultDeckDataDict[SelectDeckId];
			dataMgr.SetClassId(	deckData.GetDeckClassID()	 );
			dataMgr.SetSkinId(	dataMgr.GetClassCharaPrm()[ deckData.GetDeckClassID() ].GetSkinId() );
			dataMgr.SetCurrentDeckData( dataMgr.GetDefaultDeckList()[SelectDeckId] );
			dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
		} else {
			DeckData  deckData	= dataMgr.GetCustomDeck_UsingDeckId(SelectDeckId)	;
			dataMgr.SetClassId( deckData.GetDeckClassID() );
			dataMgr.SetSkinId(	dataMgr.GetClassCharaPrm()[ deckData.GetDeckClassID() ].GetSkinId() );
			dataMgr.SetCurrentDeckData( deckData.GetCardIdList() );
			dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
		}

		AreaSelectUI.CheckAndOverrideSkinID(false);
		AreaSelectUI.SELECT_QUEST_DECK_ID 	= SelectDeckId;
		AreaSelectUI.SELECT_QUEST_CLASS_ID 	= GameMgr.GetIns().GetDataMgrIns().SelectedClassCharID;
		GameMgr .GetIns().GetDataMgrIns().Load();
		Wizard.QuestStartTask questStartTask = new Wizard.QuestStartTask();
		// The third argument is the class id plus 90 for a default deck and the deck id for a
		// custom deck. For example, a default deck of class 3 sends 93, and custom deck 12 sends
		// 12.
		questStartTask.SetParameter(
			AreaSelectUI.SELECT_QUEST_ID,
			AreaSelectUI.SELECT_CHAPTER,
			(isDef) ? (AreaSelectUI.SELECT_QUEST_CLASS_ID + 90) : (AreaSelectUI.SELECT_QUEST_DECK_ID)
		);
		// isBattleEnd is passed on unchanged to the task manager.
		TaskManager.GetInstance().StartQuestBattle(questStartTask, isBattleEnd);
	}

	public	static	void freeMachDeckSelectEnd(object[]	 objs,bool isBattleEnd )
	{
		DataMgr 	dataMgr			= GameMgr.GetIns().GetDataMgrIns ();
		int 		SelectDeckId 	= (int)	 objs[ 0 ];
		bool		isDef			= (bool) objs[ 1 ];
		int			classID			= 0;

		if( isDef ) {
		DeckData  deckData	= dataMgr.m_DefaultDeckDataDict[SelectDeckId];
		classID				= deckData.GetDeckClassID();
			dataMgr.SetSelectDeckId(SelectDeckId);
		dataMgr.SetClassId( classID );
			dataMgr.SetCurrentDeckData( dataMgr.GetDefaultDeckList()[SelectDeckId] );
		dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
		dataMgr.SetSelectDefDeck( isDef );
	} else {
			DeckData  deckData	= dataMgr.GetCustomDeck_UsingDeckId(SelectDeckId)	;
			
			// Custom decks are checked again here, so an unavailable or incomplete deck gets the
			// same dialogs as in OnSelectDeck and stops before any DataMgr write.
			if( !deckData.GetDeckIsAvailable()) {
				MaintenanceDeckDialog();
				return;
			} else if( !deckData.GetDeckIsComplete() || !deckData.GetDeckIsAvailable()) {
				IncompleteDeckDialog(deckData.GetCardIdList().Count > 40);
		return;
	}
			
			classID				= deckData.GetDeckClassID();
			dataMgr.SetSelectDeckId(SelectDeckId);
		dataMgr.SetClassId( classID );
			dataMgr.SetCurrentDeckData( deckData.GetCardIdList() );
		dataMgr.SetSleeveId( deckData.GetDeckSleeveID() );
		dataMgr.SetSelectDefDeck( isDef );
	}

		ToolboxGame.UIManager.createInSceneLoadingMatching(false, false);
		GameMgr .GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE_TRANS );
		dataMgr.SetSkinId( dataMgr.GetClassCharaPrm()[ classID ].GetSkinId()	 );
	
		// Both free and rank battles land on RankMatch; after a battle the move goes through
		// BattleEnd instead of a direct scene change.
		if( isBattleEnd ){
			GameMgr .GetIns().GetBattleCtrlIns().BattleEnd(UIManager.ViewScene.RankMatch);
		} else {
			UIManager .GetInstance().ChangeViewScene( UIManager.ViewScene.RankMatch , null	);
		}
	}

	public	static	void OnSelectDeck(object[]	 objs,bool isBattleEnd )
	{
		// Nothing happens while no battle type is set, since the OK handling in CompleteDeckDialog
		// branches on it.
		if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.NONE) return;
		int SelectDeckId 	= (int)	 objs[ 0 ];
		bool		def			= (bool) objs[ 1 ];
		DataMgr 	dataMgr 	= GameMgr.GetIns().GetDataMgrIns ();

		if( def ){
			CompleteDeckDialog( objs , isBattleEnd );
		} else {
			DeckData deckData = dataMgr.GetCustomDeck_UsingDeckId(SelectDeckId);

			if( !deckData.GetDeckIsAvailable()) {
				MaintenanceDeckDialog();
			} else if( deckData.GetDeckIsComplete() && deckData.GetDeckIsAvailable()) {
				CompleteDeckDialog( objs , isBattleEnd );
			} else {
				// A deck of more than 40 cards gets the excess message. For example, 41 cards
				// shows the excess dialog and 35 cards shows the incomplete dialog.
				IncompleteDeckDialog(deckData.GetCardIdList().Count > 40);
			}
	}
	}

	private static void CompleteDeckDialog( object[]	 objs ,bool isBattleEnd )
	{
		int				SelectDeckID			= (int)	 objs[ 0 ];
		bool			def						= (bool) objs[ 1 ];

		DataMgr			dataMgr					= GameMgr .GetIns().GetDataMgrIns	();
		SystemText		_text					= Data.SystemText;
		
		// The dialog opens with the DeckDecision prefab inside; DataMgr is not changed until OK is
		// pressed.
		DialogBase	dialog = UIManager .GetInstance().CreateDialogClose(false);
		dialog.SetTitleLabel(_text.Get("Dia_DeckSelect_001_Title"));
		dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
		// Muted because each OK branch below, or the handler it calls, plays its own sound.
		dialog.ClickSe_Btn1	= Se.TYPE.NONE;
		dialog.SetPanelDepth( 15 );

        DeckData deckData = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(SelectDeckID);

        string deckName = deckData.GetDeckName();
		
		// For default decks the name shown is a shared label text rather than a stored deck name.
		if ( def ){
			deckData = dataMgr.m_DefaultDeckDataDict[SelectDeckID];
			deckName = _text.Get("Card_0002");
		}

		DeckDecisionUI deckUI = UnityEngine.Object.Instantiate<DeckDecisionUI>(Toolbox.ResourcesManager.LoadObject<DeckDecisionUI>(DECK_DECISION_PATH, false, false));

		dialog.SetObj(deckUI.gameObject);
		deckUI.DeckName = deckName;

		// Quest battles, and any type not listed here, leave the simple stage option off.
		switch (GameMgr.GetIns().GetDataMgrIns().m_BattleType) {
			case DataMgr.BattleType.FREEBATTLE:
			case DataMgr.BattleType.RANKBATTLE:
			case DataMgr.BattleType.ROOMBATTLE:
			case DataMgr.BattleType.PRACTICE:
				deckUI.IsShowSimpleStageOption = true;
				break;
		}

		if (GameMgr.GetIns().GetDataMgrIns().m_BattleType == DataMgr.BattleType.ROOMBATTLE)
		{
			// Stored on RoomUI for room battles, whose OK branch below only plays a sound.
			RoomUI._deckDialog = dialog;
		}

		dialog.onPushButton1 = delegate(){
			UIManager .GetInstance().closeDeckWindow();

			switch (GameMgr.GetIns().GetDataMgrIns().m_BattleType) {
				case DataMgr.BattleType.FREEBATTLE:
				case DataMgr.BattleType.RANKBATTLE:
					freeMachDeckSelectEnd(objs, isBattleEnd);
					break;
				case DataMgr.BattleType.PRACTICE:
					practiceDeckSelectEnd(objs, isBattleEnd);
					break;
				case DataMgr.BattleType.ROOMBATTLE:
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);	// 効果音は再生
					break;
				// Outside a finished battle a quest pick only plays a sound; the quest start runs
				// through storyDeckSelectEnd only when isBattleEnd is true.
				case DataMgr.BattleType.QUEST:
					if (isBattleEnd)
					{
						storyDeckSelectEnd(objs, isBattleEnd);
					}
					else
					{
						GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);	// 効果音は再生
					}
					break;
			}
			
			// fire events
			deckSelectEnd.OnConfirmed.Call(SelectDeckID, def, isBattleEnd);
		};
	}

	private static void UnusableDeckDialog(string title_id, string body_id)
	{
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose(false);
        	dialog.SetTitleLabel(Data.SystemText.Get(title_id));
			dialog.SetText(Data.SystemText.Get(body_id),false);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		dialog.SetButtonText(Data.SystemText.Get("Dia_DeckSelect_002_Button"),null,null);
        	// Goes to the deck editor and asks for the footer menu texture to be updated.
        	dialog.onPushButton1 = delegate() {
			UIManager.GetInstance().closeDeckWindow();

			UIManager .ChangeViewSceneParam	param   = new UIManager .ChangeViewSceneParam ();
			param .IsUpdateFooterMenuTexture  		= true;
			UIManager.GetInstance().ChangeViewScene(UIManager.ViewScene.DeckCardEdit, param);
		};
		dialog.ClickSe_Btn1	= Se.TYPE.SYS_BTN_DECIDE_TRANS;
		dialog.SetPanelDepth(100);
	}

	private static void IncompleteDeckDialog(bool isExcess)
	{
		if (isExcess)
		{
			UnusableDeckDialog("Dia_DeckSelect_003_Title", "Card_0140");      // デッキが40枚を超えている 
		}
		else
		{
			UnusableDeckDialog("Dia_DeckSelect_002_Title", "Card_0069");
		}
	}

	private static void MaintenanceDeckDialog()
	{
		UnusableDeckDialog("todo text id", "todo text id");
	}
}
