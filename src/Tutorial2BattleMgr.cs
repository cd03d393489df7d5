/*
 * Scripts the second tutorial battle with fixed decks for both sides, a queue of player steps for
 * each turn, and a short queue of enemy plays. CreatePlayerActions builds one
 * TutorialSingleTurnActions for each player turn. Each one wraps a CustomQueue of TutorialAction
 * steps whose callbacks toggle the skip button and show popups, arrows and finger hints. The enemy
 * queue must put cards on the board in the order the player steps expect: the turn 3 attack
 * targets 900031010 and the turn 4 selection targets 101021020, and the enemy plays both earlier.
 */
#define USE_DBGSYS

using System.Collections.Generic;
using System.Linq;
using Wizard.BattleMgr;
using Cute;
using Wizard.Battle.Mulligan;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.SEStamp;
using Wizard.Battle.Tutorial;

public class Tutorial2BattleMgr : TutorialBattleMgrBase
{
    public Tutorial2BattleMgr( IBattleMgrContentsCreator contentsCreator ) : base(contentsCreator) {}

    /// <summary>
    /// The base opening runs before the starting state is fixed with literal arguments, so every
    /// run gives the scripted steps the same board. The first argument sits where
    /// Tutorial3BattleMgr passes 선공.
    /// </summary>
    public override void StartOpening( int FirstAttack )
    {
        base.StartOpening( FirstAttack );
        SetupInitialGameState(
            true, false,
            10, 9, 
            10, 9,
            2,3,3,
            2,3,3,
            10, 10,
            3 );
    }

    #region Tutorial Setup

    public override int TutorialNumber { get { return 2; } }
    protected override int PlayerClassID { get { return 9; } }
    protected override int EnemyClassID { get { return 18; } }
    /// <summary>
    /// EnemySkinID reuses EnemyClassID, so changing the enemy class changes its skin too.
    /// </summary>
    protected override int EnemySkinID { get { return this.EnemyClassID; } }

    #endregion

    #region Create Tutorial Actions

    /// <summary>
    /// Ten cards: four singles, then six copies of 100011010. SetupTargetCards looks for PLAY
    /// targets in the hand, so 100011020, 100012010, 100111070 and 100114010 must be in hand by the
    /// turn that plays them.
    /// </summary>
    protected override List<int> CreatePlayerDeck()
    {
        var playerDeck = new List<int>();
        playerDeck.Add( 100011020 ); // Gillian Standard
        playerDeck.Add( 100012010 ); // Gillian Burn STARTER
        playerDeck.Add( 100111070 ); // Penny Stone EVOLVED HORRIBLE
        playerDeck.Add( 100114010 ); // Penny Big Brain STARTER

        playerDeck.AddRange( Enumerable.Repeat( 100011010, 6 ) ); // Gillian Bash STARTER

        return playerDeck;
    }

    /// <summary>
    /// Two singles, then eight copies of 100011010, ten cards in all. The two singles are the cards
    /// CreateEnemyActions plays.
    /// </summary>
    protected override List<int> CreateEnemyDeck()
    {
        var enemyDeck = new List<int>();

        enemyDeck.Add( 900031010 ); // NormalVermin RED
        enemyDeck.Add( 101021020 ); // Gillian Standard EVOLVED GRAND MARSHALL

        enemyDeck.AddRange( Enumerable.Repeat( 100011010, 8 ) ); // Gillian Bash STARTER

        return enemyDeck;
    }

    /// <summary>
    /// Each turn block fills a CustomQueue, whose Enqueue returns the added action so callbacks can
    /// be attached. The block then wraps that queue's Queue in a TutorialSingleTurnActions. Steps
    /// run in the order they are listed, and the order of the blocks is the order of the player
    /// turns.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        var turns = new Queue<TutorialSingleTurnActions>();

        #region Turn 1

        {
            // Turn Start
            var turn_1_1 = new CustomQueue<TutorialAction>();
            var popup1_1 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            // The skip button is hidden for the opening popup and shown again when it succeeds.
            // This popup does not return a vfx. CreateTutorialPopupVfx is hooked to
            // OnAfterPlayerTurnStart instead, so the popup appears after the turn has started.
            popup1_1.OnBecomeCurrentAction += () =>
            {
                TutoSkipBtn.gameObject.SetActive( false );
                BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
            };
            popup1_1.OnActionSuccess += () => { TutoSkipBtn.gameObject.SetActive( true ); };

            var gillianStandard_1_1 = turn_1_1.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 100011020 ) ); // Gillian Standard       
            // Across this method the flag is true for PLAY steps and false for ATTACK steps.
            // DRAG_1 or DRAG_2 picks the arrow effect.
            SetUpArrowAnimationEvents( gillianStandard_1_1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

            var waitAction = turn_1_1.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT) );
            SetUpWaitAction( waitAction );
            // After the wait, the finger hint points at the end-turn button and is hidden on
            // OperateMgr.OnTurnEnd.
            waitAction.OnActionSuccess += () =>
            {
                ShowFingerAnimationOnTurnEndButton();
                OperateMgr.OnTurnEnd += HideFingerAnimation;
            };

            // Store
            turns.Enqueue( new TutorialSingleTurnActions( turn_1_1.Queue ) );
        }


        #endregion

        #region Turn 2

        {
            // Turn Start
            var turn_2_1 = new CustomQueue<TutorialAction>();
            var popup2_1 = turn_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup2_1.OnBecomeCurrentAction += () => { BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };

            // Target ID 0 is matched against the enemy's ClassAndInPlayCardList. The attacker must
            // also be Attackable, or its object is not found.
            var gillianStandard_2_1 = turn_2_1.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 0 ) );  // Gillian Standard
            SetUpArrowAnimationEvents( gillianStandard_2_1, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );


            // Swap Actions
            var popup2_2 = turn_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            // Popups in the middle of a turn hand back their vfx through OnBecomeCurrentActionFunc
            // instead of waiting for the turn-start event.
            popup2_2.OnBecomeCurrentActionFunc += () => { return CreateTutorialPopupVfx(); };

            var gillianBurn_2_1 = turn_2_1.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100012010) ); // Gillian Burn
            SetUpArrowAnimationEvents( gillianBurn_2_1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

            // End Turn
            var popup2_3 = turn_2_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup2_3.OnBecomeCurrentActionFunc += () => { return CreateTutorialPopupVfx(); };
            // When the last popup of the turn succeeds, the finger hint points at the end-turn
            // button.
            popup2_3.OnActionSuccess += () => { ShowFingerAnimationOnTurnEndButton(); };

            // Store
            turns.Enqueue( new TutorialSingleTurnActions( turn_2_1.Queue ) );
        }


        #endregion

        #region Turn 3

        {
            // Turn Start
            var turn_3_1 = new CustomQueue<TutorialAction>();
            var popup3_1 = turn_3_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup3_1.OnBecomeCurrentAction += () => { BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };

            // Draw Penny Evolved Horrible
            var pennyHorribleDrag_3_1 = turn_3_1.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100111070) ); // Penny Evolved Horrible
            SetUpArrowAnimationEvents( pennyHorribleDrag_3_1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

            // Attack Green
            var popup3_2 = turn_3_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup3_2.OnBecomeCurrentActionFunc += () => { return CreateTutorialPopupVfx(); };

            // Target 900031010 is the card the enemy plays on its second turn in
            // CreateEnemyActions. If it is not on the board, targetCardObject2 is not set.
            var gillianStandard_3_1 = turn_3_1.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 900031010 ) );  // Gillian Standard         
            SetUpArrowAnimationEvents( gillianStandard_3_1, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

            var waitAction = turn_3_1.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT) );
            SetUpWaitAction( waitAction );

            // End Turn
            waitAction.OnActionSuccess += () => { ShowFingerAnimationOnTurnEndButton(); };


            // Store
            turns.Enqueue( new TutorialSingleTurnActions( turn_3_1.Queue ) );
        }


        #endregion

        #region Turn 4

        {
            // Turn Start
            var turn_4_1 = new CustomQueue<TutorialAction>();
            var popup4_1 = turn_4_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup4_1.OnBecomeCurrentAction += () => { BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx; };

            // Draw Penny Big Brain and Play
            var pennyBigBrain_4_1 = turn_4_1.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100114010) );  // Penny Big Brain
            SetUpArrowAnimationEvents( pennyBigBrain_4_1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

            // Play Horrible on Grand Marshal
            var horribleTarget_4_1 = turn_4_1.Enqueue( new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101021020) );  // Gillian Grand Marshal
            // The card played in the step before this leads into a choice of target. This step
            // expects 101021020, which the enemy plays on its third turn, and
            // SetupSpellSelectEvents wires its callbacks.
            SetupSpellSelectEvents( horribleTarget_4_1 );

            var popup4_2 = turn_4_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup4_2.OnBecomeCurrentActionFunc += () => { return CreateTutorialPopupVfx(); };

            var popup4_3 = turn_4_1.Enqueue( new TutorialAction( TutorialAction.ActionType.POPUP ) );
            popup4_3.OnBecomeCurrentAction += () =>
            {
                DisplayTutorialPopup( 0f );
            };

            // EVOLVE_DRAG looks up 100111070 among in-play cards without the Attackable check that
            // ATTACK applies.
            var evolveDragAction = turn_4_1.Enqueue( new TutorialAction(TutorialAction.ActionType.EVOLVE_DRAG, 100111070) ); // Penny Evolved Horrible
            SetupEvolveDragArrowEvents( evolveDragAction );

            var waitAction = turn_4_1.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
            SetUpWaitAction(waitAction);

            // Penny Horrible Attack
            var pennyHorribleAttack_4_2 = turn_4_1.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100111070, 0 ) ); // Penny Evolved Horrible
            SetUpArrowAnimationEvents( pennyHorribleAttack_4_2, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );
            // When the final attack of the last scripted turn succeeds, the skip button is turned
            // off and the open dialog is closed.
            pennyHorribleAttack_4_2.OnActionSuccess += DisableSkipAndCloseCurrentDialog;
           
            // Store
            turns.Enqueue( new TutorialSingleTurnActions( turn_4_1.Queue ) );
        }


        #endregion

        return turns;
    }
    /// <summary>
    /// One action per enemy turn, used in queue order: no action, then 900031010, then 101021020.
    /// The player's steps in turns 3 and 4 target these cards, so reordering this queue leaves
    /// those steps without a target object.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
    {
        var enemyTurns = new Queue<TutorialSingleTurnActions>();

        var turnRed = new Queue<TutorialAction>();
        turnRed.Enqueue( new TutorialAction( TutorialAction.ActionType.NO_ACTION ) );
        var turnGreen = new Queue<TutorialAction>();
        turnGreen.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 900031010 ) );
        var turnStella = new Queue<TutorialAction>();
        turnStella.Enqueue( new TutorialAction( TutorialAction.ActionType.PLAY, 101021020 ) );

        enemyTurns.Enqueue( new TutorialSingleTurnActions( turnRed ) );
        enemyTurns.Enqueue( new TutorialSingleTurnActions( turnGreen ) );
        enemyTurns.Enqueue( new TutorialSingleTurnActions( turnStella ) );

        return enemyTurns;
    }

    #endregion
}
