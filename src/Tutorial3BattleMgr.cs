/*
 * Runs the third tutorial as a fuller battle: a 30-card player deck, an enemy deck loaded from AI
 * deck data, and an EnemyAI set up from the buffered battle state. Only the first turn is
 * scripted, and it covers the mulligan: popups, two mulligan drags and the submit. UI input and
 * the submit button are switched off and back on around those steps. IsActionTypeExecutable lets
 * every type pass, while SetupTutorialActionEvents forwards only mulligan events to the current
 * action. After the single scripted turn, SetupNextTurnActions sets currentTurnActions to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Wizard;
//using Wizard.Battle.Deck;
using Wizard.BattleMgr;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Mulligan;
using Wizard.Battle.Ingame.BattleMgrObserver;
using Wizard.Battle.Tutorial;


public class Tutorial3BattleMgr : TutorialBattleMgrBase 
{
    public Tutorial3BattleMgr( IBattleMgrContentsCreator contentsCreator ) : base(contentsCreator) {}

    protected override OldTouchControl CreateTouchControl()
    {
        // The touch control checks PLAY through IsActionTypeExecutable, which here always returns
        // true, so playing is never blocked.
        return new TutorialWithMulliganTouchControl( this, m_BattleCamera, m_BackGround, () => IsActionTypeExecutable( TutorialAction.ActionType.PLAY ) );
    }

    public override void StartOpening(int FirstAttack)
    {
        base.StartOpening( FirstAttack);
        // The base opening runs first. FirstAttack then goes through GetFirstAttack, and 선공 is
        // true when the result is 0.
        FirstAttack = GetFirstAttack(FirstAttack);
        var 선공 = (FirstAttack == 0);
        SetupInitialGameState(
            선공, false,
            20, 10 );
    }

    /// <summary>
    /// The body is empty and base is not called, so no card events are set up here.
    /// </summary>
    public override void SetupCardEvent( BattleCardBase card )
    {
        
    }

    public override void SetupEnemyAI()
    {
        var enemyAi = new EnemyAI();
        // The AI loads the buffered battle state before it is stored in m_EnemyAI and enabled on
        // BattleEnemy.
        enemyAi.LoadBufferedBattleState();

        m_EnemyAI =  enemyAi;
        BattleEnemy.EnableEnemyAI = true;
    }

    public override bool IsActionTypeExecutable( TutorialAction.ActionType actionTypeToCompare )
    {
        return true;
    }

    protected override void SetupTutorialActionEvents()
    {
        // Drag start and drag cancel reach the current action's callbacks only while that action
        // is a MULLIGAN_DRAG. Drag success and submit go through ExecuteTutorialAction with the
        // matching type. Base is not called, so only these mulligan hooks are set here.
        OnMulliganDragStart += () =>
        {
            if ( currentAction != null && currentAction.actionType == TutorialAction.ActionType.MULLIGAN_DRAG )
                currentAction.OnActionStart.Call();
        };
        OnMulliganDragCancel += () =>
        {
            if ( currentAction != null && currentAction.actionType == TutorialAction.ActionType.MULLIGAN_DRAG )
                currentAction.OnActionCancel.Call();
        };
        OnMulliganDragSuccess += () => ExecuteTutorialAction( TutorialAction.ActionType.MULLIGAN_DRAG );
        OnSubmitMulligan += () => ExecuteTutorialAction( TutorialAction.ActionType.MULLIGAN_SUBMIT );
    }
    /// <summary>
    /// A vfx that ends only when StopBlocking sets IsEnd. The end-of-mulligan sequence uses it to
    /// hold until the popup's callback runs.
    /// </summary>
    public class BlockingVfx : VfxBase
    {
        public BlockingVfx()
        {
        }
        public void StopBlocking()
        {
            IsEnd = true;
        }
    }
    #region Tutorial Setup

    public override int TutorialNumber { get { return 3; } }
    protected override int PlayerClassID { get { return 9; } }
    protected override int EnemyClassID { get { return 18; } }
    protected override int EnemySkinID { get { return this.EnemyClassID; } }

    #endregion


    #region Create Tutorial
    protected override List<int> CreatePlayerDeck()
    {
        var playerDeck = new List<int>();
        // Thirty cards: one each of five IDs, then the rest in groups. The mulligan drag steps
        // look for 100011050 and 100111070 in GetFirstDrawList, and a step whose card was not
        // drawn gets no target object.
        playerDeck.AddRange( Enumerable.Repeat( 100011020, 1 ) ); // Gillian
        playerDeck.AddRange( Enumerable.Repeat( 100011050, 1 ) ); // Eggshell
        playerDeck.AddRange( Enumerable.Repeat( 100111070, 1 ) ); // Penny HORRIBLE
        playerDeck.AddRange( Enumerable.Repeat( 100111020, 1 ) ); // Stone SWEEP

        playerDeck.AddRange( Enumerable.Repeat( 100011040, 1 ) ); // Determination

        playerDeck.AddRange( Enumerable.Repeat( 100011020, 2 ) ); // Gillian
        playerDeck.AddRange( Enumerable.Repeat( 100011030, 3 ) ); // Gorgon
        playerDeck.AddRange( Enumerable.Repeat( 100011040, 2 ) ); // Determination
        playerDeck.AddRange( Enumerable.Repeat( 100011050, 2 ) ); // Eggshell

        playerDeck.AddRange( Enumerable.Repeat( 100111010, 3 ) ); // Stone FOR THE EARTH!
        playerDeck.AddRange( Enumerable.Repeat( 100111020, 2 ) ); // Stone SWEEP
        playerDeck.AddRange( Enumerable.Repeat( 100111060, 3 ) ); // Stone MAX GROWTH
        playerDeck.AddRange( Enumerable.Repeat( 100111030, 3 ) ); // Stone STONE ARMOR
        playerDeck.AddRange( Enumerable.Repeat( 100111070, 2 ) ); // Stone HORRIBLE
        playerDeck.AddRange( Enumerable.Repeat( 100114010, 3 ) ); // Penny BIG BRAIN

        return playerDeck;
    }

    protected override List<int> CreateEnemyDeck()
    {
        // Returns an empty list. InitializeDeck here does not call it and fills the enemy deck
        // from AI deck data instead.
        var enemyDeck = new List<int>();

        return enemyDeck;
    }

    protected override void InitializeDeck()
    {
        // For each side, class, skin and deck are set before Load or LoadEnemy is called. The
        // player's skin ID reuses PlayerClassID. The enemy deck comes from
        // SetCurrentEnemyDeckDataFromAIDeck with 8.
        var dataMrgIns = GameMgr.GetIns().GetDataMgrIns();

        // Player
        var playerDeck = CreatePlayerDeck();
        dataMrgIns.SetCurrentDeckData( playerDeck );
        dataMrgIns.SetClassId( PlayerClassID );
        dataMrgIns.SetSkinId( PlayerClassID );
        dataMrgIns.Load();

        // Enemy
        dataMrgIns.SetEnemyClassId( EnemyClassID );
        dataMrgIns.SetEnemySkinId( EnemySkinID );

        dataMrgIns.SetCurrentEnemyDeckDataFromAIDeck( 8 );
        dataMrgIns.LoadEnemy();
    }

    public override void SetupNextTurnActions()
    {
        // There is one scripted turn, so the first call dequeues it and brings up its first
        // action. Any later call sets currentTurnActions to null.
        if ( playerActions.Count > 0 )
        {
            currentTurnActions = playerActions.Dequeue();
            GetNextTutorialAction();
        }
        else
        {
            currentTurnActions = null;
        }
    }

    protected override VfxBase GetNextTutorialAction()
    {
        // OnBecomeCurrentAction runs first, and its first subscriber is SetupTargetCards from the
        // TutorialAction constructor. Then every OnBecomeCurrentActionFunc result is gathered into
        // the returned vfx. With no next action, NullVfx is returned. currentTurnActions is
        // dereferenced here, so it must not be null.
        currentAction = currentTurnActions.GetNextAction();

        if ( currentAction != null )
        {
            currentAction.OnBecomeCurrentAction.Call();
            return VfxResultEventExtension.GetAllFuncVfxResults( currentAction.OnBecomeCurrentActionFunc );
        }

        return NullVfx.GetInstance();
    }

    protected override void SetupTutorialInstantEndTurnConditions(Action baseFunctionCall)
    {
        // Tutorial 3 should not use instant end turn because it's multi-layered
        baseFunctionCall.Call();
    }

    static System.Action cum;
    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        var turns = new Queue<TutorialSingleTurnActions>();

        #region Turn 1
        {
            // Turn Start
            var turn_1_1 = new CustomQueue<TutorialAction>();

            var popUp_1_1 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            // The opening popup hides the skip button and disables the mulligan submit button.
            // When the mulligan starts, the UI camera is disabled, which stops UI input until
            // popup_1_2 succeeds. The popup is then shown with 1f and isRandomDraw is set.
            popUp_1_1.OnBecomeCurrentAction += () =>
            {
                TutoSkipBtn.gameObject.SetActive( false );
                var mulliganInfo = m_MulliganMgr.GetMulliganInfo();
                mulliganInfo.SubmitBtn.isEnabled = false;
                mulliganInfo.SubmitBtn.UpdateColor( true );
                mulliganInfo.OnStartMulligan += () =>
                {
                    UIManager.GetInstance().getCamera().GetComponent<UICamera>().enabled = false;
                    DisplayTutorialPopup( 1f );
                    BattleMgrBase.isRandomDraw = true;
                };
            };

            var popup_1_2 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup_1_2.OnBecomeCurrentAction += () =>
            {
                DisplayTutorialPopup( 0f );
            };
            // Turns the UI camera back on after it was disabled when the mulligan started.
            popup_1_2.OnActionSuccess += () =>
            {
                UIManager.GetInstance().getCamera().GetComponent<UICamera>().enabled = true;
            };
            
            
            var mulliganDrag1_1_1 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.MULLIGAN_DRAG, 100011050 ) );   // Eggshell
            SetupMulliganDragArrowEvents( mulliganDrag1_1_1 );

            var mulliganDrag1_1_2 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.MULLIGAN_DRAG, 100111070 ) );   // Penny Horrible
            SetupMulliganDragArrowEvents( mulliganDrag1_1_2 );

            var popUp_1_3 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popUp_1_3.OnBecomeCurrentActionFunc += () => { return CreateTutorialPopupVfx(); };
            // The submit button is enabled only after both mulligan drags and this popup are done,
            // so the player cannot submit earlier.
            popUp_1_3.OnActionSuccess += () =>
            {
                var mulliganInfo = m_MulliganMgr.GetMulliganInfo();
                mulliganInfo.SubmitBtn.isEnabled = true;
                mulliganInfo.SubmitBtn.UpdateColor( true );
            };

            var mulliganSubmitDrag_1_1_2 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.MULLIGAN_SUBMIT ) );    // Mulligan Submit
            SetupMulliganSubmitEvents( mulliganSubmitDrag_1_1_2 );

            var popUp_1_4 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popUp_1_4.OnBecomeCurrentAction += () =>
            {
                // OnEndMulligan returns a sequence: the popup vfx with 0.2f, then a BlockingVfx
                // that the popup's callback ends through StopBlocking, then a WaitVfx of 0.5f.
                m_MulliganMgr.GetMulliganInfo().OnEndMulligan += () =>
                {
                    var vfxPlayer = new SequentialVfxPlayer();

                    var blockingVfx = new BlockingVfx();


                    vfxPlayer.Register( CreateTutorialPopupVfx( 0.2f, ()=> blockingVfx.StopBlocking() ) );
                    

                    vfxPlayer.Register(blockingVfx);

                    vfxPlayer.Register( new WaitVfx( 0.5f ) );
                    return vfxPlayer;
                };
            };
            popUp_1_4.OnActionSuccess += () => { TutoSkipBtn.gameObject.SetActive( true ); };

            var tutorialWinConditionAction = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            // Ends the script when the enemy class is destroyed or the player wins. Either event
            // turns off skip and closes the current dialog, and a win also shows the rewards popup
            // with 4.5f.
            tutorialWinConditionAction.OnBecomeCurrentAction += () =>
            {
                BattleEnemy.Class.OnDamageDestroy += DisableSkipAndCloseCurrentDialog;
                OnWin += () =>
                {
                    DisableSkipAndCloseCurrentDialog();
                    DisplayTutorialRewardsPopup( 4.5f );
                };
            };

            // Store
            turns.Enqueue( new TutorialSingleTurnActions( turn_1_1.Queue ) );
        }
        #endregion

        return turns;
    }

    #endregion
}
