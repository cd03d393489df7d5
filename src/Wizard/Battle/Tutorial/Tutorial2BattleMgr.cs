/*
 * Scripts the second guided battle with its own decks, a longer starting-state setup, and four
 * scripted player turns against three enemy turns. Player steps are built the same way as in the
 * first tutorial, with CustomQueue steps carrying popup, arrow, wait and finger handlers. This
 * lesson adds a targeted spell, a SELECT_ENEMY step right after the spell is played, and an evolve
 * by drag. The enemy passes its first turn and then plays the two units that the player's later
 * attack and spell target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
//using Wizard.Effect;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Tutorial
{
	/// <summary>
	/// The player and enemy character values match the first tutorial, and only TutorialNumber is
	/// 2.
	/// </summary>
	public class Tutorial2BattleMgr : TutorialBattleMgrBase
	{
		#region プロパティ

		public override int TutorialNumber { get { return 2; } }

		protected override int PlayerCharaID { get { return 9; } }

		protected override int EnemyCharaID { get { return 29; } }

		#endregion

		#region Constructor

		public Tutorial2BattleMgr( Wizard.BattleMgr.IBattleMgrContentsCreator contentsCreator )
			:base( contentsCreator )
		{
		}

		#endregion

		#region TutorialBattleMgrBase Override

		public override void StartOpening( int FirstAttack )
		{
			base.StartOpening( FirstAttack );

			// This call passes sixteen values instead of the first tutorial's four, in the same
			// base-then-state order.
			SetupInitialGameState( true, false, 10,
														   9,
														  10,
														   9,
														   2, 3, 3,
														   2, 3, 3,
														   0, 0, 0,
														   true );
		}

		protected override List<int> CreatePlayerDeck()
		{
			List<int> deck = new List<int>();

			// 4 named entries + 26 filler = 30, and the named ones are played in this order across
			// turns 1 to 4.
			deck.Add( 100011020 );
			deck.Add( 100012010 );
			deck.Add( 100111070 );
			deck.Add( 100114010 );
			deck.AddRange( Enumerable.Repeat(100011010, 26) );		// デッキを30枚にするために
			return deck;
		}

		protected override List<int> CreateEnemyDeck()
		{
			List<int> deck = new List<int>();

			// Two named entries, in the order the enemy plays them, plus 28 filler makes 30.
			deck.Add( 900031010 );
			deck.Add( 101021020 );
			deck.AddRange( Enumerable.Repeat(100011010, 28) );		// デッキを30枚にするために
			return deck;
		}

		protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
		{
			Queue<TutorialSingleTurnActions> actions = new Queue<TutorialSingleTurnActions>();

			/////////////////////////
			// プレイヤーターン 1回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions = new CustomQueue<TutorialAction>();
			TutorialAction popup1 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup1.OnBecomeCurrentAction += ()=>
				{
					// The skip button stays hidden while the first popup is current and is shown
					// again when it succeeds.
					TutoSkipBtn.gameObject.SetActive( false );

					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
				popup1.OnActionSuccess += ()=>
				{
					TutoSkipBtn.gameObject.SetActive( true );
				};
			}

			TutorialAction play1 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100011020, -1) );
			SetUpArrowAnimationEvents( play1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction wait1 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait1 );

			wait1.OnActionSuccess += ()=>
			{
				ShowFingerAnimationOnTurnEndButton();
				// As in the first tutorial, HideFingerAnimation is tied to turn end only once, in
				// turn 1.
				OperateMgr.OnTurnEnd += HideFingerAnimation;
			};

			/////////////////////////
			// プレイヤーターン 2回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions2 = new CustomQueue<TutorialAction>();
			TutorialAction popup2 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup2.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			// The enemy's first scripted turn is NO_ACTION, so no scripted enemy play has happened
			// yet, and this attack goes to target 0.
			TutorialAction attack1 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 0) );
			{
				SetUpArrowAnimationEvents( attack1, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );	// 顔を出している奴をねらうので、矢印の色を変える
			}

			TutorialAction popup3 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup3.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			TutorialAction play2 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100012010, -1) );
			SetUpArrowAnimationEvents( play2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction popup4 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup4.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
				popup4.OnActionSuccess += ()=>
				{
					// The finger points at turn end once this popup succeeds, because no WAIT step
					// follows it in this turn.
					ShowFingerAnimationOnTurnEndButton();
				};
			}

			/////////////////////////
			// プレイヤーターン 3回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions3 = new CustomQueue<TutorialAction>();
			TutorialAction popup5 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup5.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			TutorialAction play3 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100111070, -1) );
			SetUpArrowAnimationEvents( play3, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction popup6 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup6.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			// This attack targets the 900031010 from the enemy's second turn.
			TutorialAction attack2 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 900031010) );
			{
				SetUpArrowAnimationEvents( attack2, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			}

			TutorialAction wait2 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait2 );

			wait2.OnActionSuccess += ()=>
			{
				ShowFingerAnimationOnTurnEndButton();
			};

			/////////////////////////
			// プレイヤーターン 4回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions4 = new CustomQueue<TutorialAction>();
			TutorialAction popup7 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup7.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			TutorialAction playspell1 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100114010, -1) );
			SetUpArrowAnimationEvents( playspell1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			// SELECT_ENEMY follows the spell play and names 101021020, which the enemy played in
			// its third turn, and it is wired by SetupSpellSelectEvents rather than the arrow
			// helper.
			TutorialAction spell1 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101021020, -1) );
			SetupSpellSelectEvents( spell1 );

			TutorialAction popup8 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup8.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			TutorialAction popup9 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup9.OnBecomeCurrentAction += ()=>
				{
					// Unlike the other popups, this one calls DisplayTutorialPopup directly with
					// 0.0f and null instead of going through CreateTutorialPopupVfx.
					DisplayTutorialPopup( 0.0f, null );
				};
			}

			// This step evolves the 100111070 played in turn 3, and SetupEvolveDragArrowEvents
			// wires the drag in place of the arrow helper.
			TutorialAction evolve1 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.EVOLVE_DRAG, 100111070, -1) );
			SetupEvolveDragArrowEvents( evolve1 );

			TutorialAction wait3 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait3 );

			// The evolved 100111070 then attacks target 0.
			TutorialAction attack3 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100111070, 0) );
			{
				SetUpArrowAnimationEvents( attack3, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 ); // 顔を出している奴をねらうので、矢印の色を変える
			}

			attack3.OnActionSuccess += ()=>
			{
				// This is the last scripted player step, matching attack9 in the first tutorial.
				DisableSkipAndCloseCurrentDialog();
			};

			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions2.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions3.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions4.Queue) );

			return actions;
		}

		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			Queue<TutorialSingleTurnActions> actions = new Queue<TutorialSingleTurnActions>();

			Queue<TutorialAction> oneTurnActions = new Queue<TutorialAction>();
			// NO_ACTION fills the first enemy turn so the two later plays stay lined up with
			// player turns 3 and 4.
			oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.NO_ACTION, -1, -1) );

			Queue<TutorialAction> oneTurnActions2 = new Queue<TutorialAction>();
			oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 900031010, -1) );

			Queue<TutorialAction> oneTurnActions3 = new Queue<TutorialAction>();
			oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 101021020, -1) );

			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions2) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions3) );

			return actions;
		}

		#endregion
	}

}
