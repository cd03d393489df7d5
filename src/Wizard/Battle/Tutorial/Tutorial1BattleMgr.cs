/*
 * Scripts the first guided battle. It sets fixed 30-entry decks for both sides, the exact moves
 * the player is walked through each turn, and the moves the enemy makes. CreatePlayerActions
 * builds five per-turn queues of TutorialAction steps. Each step gets its popups, drag arrows,
 * waits and turn-end finger hint through the step's events. CreateEnemyActions builds four turns,
 * each with a single play. Later player attacks target units the enemy script played earlier, so
 * both scripts and both deck orders have to stay in step.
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
	/// The three overridden properties are constants, and only TutorialNumber differs from the
	/// second tutorial's values.
	/// </summary>
	public class Tutorial1BattleMgr : TutorialBattleMgrBase
	{
		#region プロパティ


		public override int TutorialNumber { get { return 1; } }

		protected override int PlayerCharaID { get { return 9; } }

		protected override int EnemyCharaID { get { return 29; } }

		#endregion

		#region Constructor

		public Tutorial1BattleMgr( Wizard.BattleMgr.IBattleMgrContentsCreator contentsCreator )
			:base( contentsCreator )
		{
		}

		#endregion

		#region TutorialBattleMgrBase Override

		public override void StartOpening( int FirstAttack )
		{
			// The base opening runs first, and the fixed starting values passed next are applied
			// after it.
			base.StartOpening( FirstAttack );

			SetupInitialGameState( true, false, 20, 9);
		}

		protected override List<int> CreatePlayerDeck()
		{
			List<int> deck = new List<int>();

			// Named entries come first, and 5 named plus 25 filler gives 30, so adding or removing
			// a named entry means changing the repeat count to keep the total at 30.
			deck.Add( 100011010 );
			deck.Add( 100011020 );
			deck.Add( 100011030 );
			deck.Add( 100011050 );
			deck.Add( 100011040 );
			deck.AddRange( Enumerable.Repeat(100011010, 25) );		// デッキを30枚にするために
			return deck;
		}

		protected override List<int> CreateEnemyDeck()
		{
			List<int> deck = new List<int>();

			// These entries are in the same order the enemy script plays them: 900111010 twice,
			// then 101021020, then 900031010, with 4 + 26 filler = 30.
			deck.Add( 900111010 );
			deck.Add( 900111010 );
			deck.Add( 101021020 );
			deck.Add( 900031010 );
			deck.AddRange( Enumerable.Repeat(100011010, 26) );		// デッキを30枚にするために
			return deck;
		}

		protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
		{
			// Turns are queued in play order, and each turn's steps run in the order they are
			// enqueued below.
			Queue<TutorialSingleTurnActions> actions = new Queue<TutorialSingleTurnActions>();

			/////////////////////////
			// プレイヤーターン 1回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions = new CustomQueue<TutorialAction>();
			// CustomQueue.Enqueue hands back the action it added, which is what lets handlers be
			// attached to each step after queuing, and its inner Queue is what gets wrapped per
			// turn at the end.
			TutorialAction popup1 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup1.OnBecomeCurrentAction += ()=>
				{
					// The skip button is hidden only while this first popup is current and returns
					// once it succeeds.
					TutoSkipBtn.gameObject.SetActive( false );

					// A turn's opening popup is hooked to the player's turn-start event instead of
					// shown at once, while mid-turn popups such as popup2 return
					// CreateTutorialPopupVfx directly through OnBecomeCurrentActionFunc.
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
				popup1.OnActionSuccess += ()=>
				{
					TutoSkipBtn.gameObject.SetActive( true );
				};
			}

			TutorialAction play1 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100011010, -1) );
			// Every PLAY step passes true to this helper and every ATTACK step passes false.
			SetUpArrowAnimationEvents( play1, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction popup2 = oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup2.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};

				popup2.OnActionSuccess += ()=>
				{
					ShowFingerAnimationOnTurnEndButton();
					// HideFingerAnimation is subscribed to turn end only here, and the finger
					// shown at the end of later turns adds no subscription of its own.
					OperateMgr.OnTurnEnd += HideFingerAnimation;
				};
			}

			/////////////////////////
			// プレイヤーターン 2回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions2 = new CustomQueue<TutorialAction>();
			TutorialAction popup3 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup3.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			// This attack targets the 900111010 the enemy played in its first scripted turn, so
			// the enemy script must put it on the board before this step.
			TutorialAction attack1 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 900111010) );
			{
				SetUpArrowAnimationEvents( attack1, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			}

			TutorialAction popup4 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup4.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			TutorialAction play2 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100011020, -1) );
			SetUpArrowAnimationEvents( play2, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction wait1 = oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait1 );

			wait1.OnActionSuccess += ()=>
			{
				ShowFingerAnimationOnTurnEndButton();
			};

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

			// Target 0 is always paired with CMN_TUTORIAL_DRAG_2, while targets that match enemy
			// deck entries use DRAG_1.
			TutorialAction attack2 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0) );
			{
				SetUpArrowAnimationEvents( attack2, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );	// 顔を出している奴をねらうので、矢印の色を変える
			}

			TutorialAction wait2 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait2 );

			// This attack targets the second 900111010, which the enemy played in its second turn.
			TutorialAction attack3 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 900111010) );
			{
				SetUpArrowAnimationEvents( attack3, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			}

			TutorialAction wait3 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait3 );

			TutorialAction play3 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100011030, -1) );
			SetUpArrowAnimationEvents( play3, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction wait4 = oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait4 );

			wait4.OnActionSuccess += ()=>
			{
				ShowFingerAnimationOnTurnEndButton();
			};

			/////////////////////////
			// プレイヤーターン 4回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions4 = new CustomQueue<TutorialAction>();
			TutorialAction popup6 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup6.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			// 101021020 arrives in the enemy's third scripted turn.
			TutorialAction attack4 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 101021020) );
			{
				SetUpArrowAnimationEvents( attack4, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			}

			TutorialAction wait5 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait5 );

			TutorialAction attack5 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0) );
			{
				SetUpArrowAnimationEvents( attack5, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 ); // 顔を出している奴をねらうので、矢印の色を変える
			}

			TutorialAction wait6 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait6 );

			TutorialAction attack6 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011030, 0) );
			{
				SetUpArrowAnimationEvents( attack6, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );	// 顔を出している奴をねらうので、矢印の色を変える
			}

			TutorialAction wait7 = oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait7 );

			wait7.OnActionSuccess += ()=>
			{
				ShowFingerAnimationOnTurnEndButton();
			};

			/////////////////////////
			// プレイヤーターン 5回目
			/////////////////////////
			CustomQueue<TutorialAction> oneTurnActions5 = new CustomQueue<TutorialAction>();
			TutorialAction popup7 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup7.OnBecomeCurrentAction += ()=>
				{
					BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
				};
			}

			TutorialAction play4 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 100011040, -1) );
			SetUpArrowAnimationEvents( play4, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );

			TutorialAction wait8 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait8 );

			// The helper receives this turn's queue between wait8 and popup8, so whatever it adds
			// falls right after 100011040 is played and before attack7 uses that unit.
			SetupEvolveFromDetailPanelEventChain( oneTurnActions5, 100011040 );

			TutorialAction popup8 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup8.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			// This attack targets the 900031010 from the enemy's fourth and final scripted turn.
			TutorialAction attack7 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011040, 900031010) );
			{
				SetUpArrowAnimationEvents( attack7, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1 );
			}

			TutorialAction popup9 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1) );
			{
				popup9.OnBecomeCurrentActionFunc += ()=>
				{
					return CreateTutorialPopupVfx();
				};
			}

			TutorialAction attack8 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0) );
			{
				SetUpArrowAnimationEvents( attack8, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 ); // 顔を出している奴をねらうので、矢印の色を変える
			}

			TutorialAction wait9 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1) );
			SetUpWaitAction( wait9 );

			TutorialAction attack9 = oneTurnActions5.Enqueue( new TutorialAction(TutorialAction.ActionType.ATTACK, 100011030, 0) );
			{
				SetUpArrowAnimationEvents( attack9, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2 );	// 顔を出している奴をねらうので、矢印の色を変える
			}

			attack9.OnActionSuccess += ()=>
			{
				// This runs only after attack9, the last step of the last player turn.
				DisableSkipAndCloseCurrentDialog();
			};

			// The player gets five scripted turns against the enemy's four.
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions2.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions3.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions4.Queue) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions5.Queue) );
			return actions;
		}

		protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
		{
			Queue<TutorialSingleTurnActions> actions = new Queue<TutorialSingleTurnActions>();

			// Enemy turns carry one step each and no handlers, so plain Queues are enough here.
			Queue<TutorialAction> oneTurnActions = new Queue<TutorialAction>();
			oneTurnActions.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1) );

			Queue<TutorialAction> oneTurnActions2 = new Queue<TutorialAction>();
			oneTurnActions2.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1) );

			Queue<TutorialAction> oneTurnActions3 = new Queue<TutorialAction>();
			oneTurnActions3.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 101021020, -1) );

			Queue<TutorialAction> oneTurnActions4 = new Queue<TutorialAction>();
			oneTurnActions4.Enqueue( new TutorialAction(TutorialAction.ActionType.PLAY, 900031010, -1) );

			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions2) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions3) );
			actions.Enqueue( new TutorialSingleTurnActions(oneTurnActions4) );

			return actions;
		}

		#endregion
	}
}
