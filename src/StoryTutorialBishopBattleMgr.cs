/*
 * Scripts a fixed three-turn story tutorial. It sets both decks and the enemy's opening hand, then
 * builds queues of guided actions, one TutorialSingleTurnActions per turn in enqueue order. Player
 * turns chain popups, arrow-guided plays, an evolve sequence, a spell target and attacks, with
 * handlers attached to each action's events. Enemy turns are plain play and attack steps. Player
 * steps name cards that the enemy script plays, and the enemy's second-turn attack names the card
 * checked by the player's evolve chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard.BattleMgr;
using Wizard.Battle.Tutorial;

public class StoryTutorialBishopBattleMgr : TutorialBattleMgrBase
{
	public StoryTutorialBishopBattleMgr(IBattleMgrContentsCreator contentsCreator)
		: base(contentsCreator)
	{
	}

	public override void StartOpening(int FirstAttack)
	{
		base.StartOpening(FirstAttack);
		// The fixed starting state is applied only after base.StartOpening has run.
		SetupInitialGameState(true, false, 20, 3, 20, 3, 1, 0, 0, 0, 9, 9, 10, 10, 9);
		}

	public override int TutorialNumber { get { return 10; } }

	protected override int PlayerClassID { get { return 7; } }

	protected override int EnemyClassID { get { return 18; } }

	/// <summary>
	/// The enemy skin reuses the class ID, 18.
	/// </summary>
	protected override int EnemySkinID { get { return EnemyClassID; } }

	protected override List<int> CreatePlayerDeck()
	{
		List<int> cardIDs = new List<int>();
		cardIDs.Add(100713010);
		cardIDs.Add(100721010);
		cardIDs.Add(100714020);
		// Three named cards plus seven copies of 100011010 make a ten-card deck. The enemy deck
		// below is also ten cards: two named cards plus eight copies.
		cardIDs.AddRange(Enumerable.Repeat(100011010, 7));
		return cardIDs;
	}

	protected override List<int> CreateEnemyDeck()
	{
		List<int> cardIDs = new List<int>();
		cardIDs.Add(100011050);
		cardIDs.Add(101021010);
		cardIDs.AddRange(Enumerable.Repeat(100011010, 8));
		return cardIDs;
	}

	protected override List<int> CreateInitialEnemyHand()
	{
		// Its only card is the one the enemy plays first in CreateEnemyActions.
		return new List<int> {
			101011020,
		};
	}
		
	protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
	{
		var queue = new Queue<TutorialSingleTurnActions> ();

		{
			// Enqueue returns the action it adds, so each step gets its handlers right after it is
			// queued.
			var actionQueue = new CustomQueue<TutorialAction>();
			var arrowAction1_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			// A turn's first popup waits for OnAfterPlayerTurnStart. Later popups in the same turn
			// open directly through OnBecomeCurrentActionFunc.
			arrowAction1_0.OnBecomeCurrentAction += () => BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
			arrowAction1_0.OnActionSuccess += () => ShowMenuButton();
			var arrowAction1_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100713010, -1));
			SetUpArrowAnimationEvents(arrowAction1_1, setupHandCardEvents: true, arrowType: EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
			var arrowAction2_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			arrowAction2_0.OnBecomeCurrentActionFunc += CreateTutorialPopupVfx;

			arrowAction2_0.OnActionSuccess += () =>
			{
				ShowFingerAnimationOnTurnEndButton();
				// The finger hint on the turn-end button is removed by the turn-end event itself.
				OperateMgr.OnTurnEnd += HideFingerAnimation;
			};

			queue.Enqueue(new TutorialSingleTurnActions(actionQueue.Queue));
		}

		// ----------------------

		{
			var actionQueue = new CustomQueue<TutorialAction>();

			var playCardAction1_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			playCardAction1_0.OnBecomeCurrentAction += () => BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
			
			var playCardAction1_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100721010, -1));
			SetUpArrowAnimationEvents(playCardAction1_1, setupHandCardEvents: true, arrowType: EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

			var playCardAction1_2 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			playCardAction1_2.OnBecomeCurrentActionFunc += CreateTutorialPopupVfx;

			// Inserts the evolve steps here. 900711020 is the card they check for; it is also the
			// attacker below and the enemy's target next turn.
			SetupEvolveFromDetailPanelEventChain(actionQueue, cardID: 900711020);

			var waitForTurnEnd_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
			SetUpWaitAction(waitForTurnEnd_1);
			// The target 100011050 is the card the enemy plays on its first turn.
			var attackAction1_2 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 900711020, 100011050));
			SetUpArrowAnimationEvents(attackAction1_2, setupHandCardEvents: false, arrowType: EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

			// show finger anim on end turn button
			var waitForTurnEnd_2 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
			SetUpWaitAction(waitForTurnEnd_2);
			waitForTurnEnd_2.OnActionSuccess += ShowFingerAnimationOnTurnEndButton;

			queue.Enqueue(new TutorialSingleTurnActions(actionQueue.Queue));
		}

		// ----------------------

		{
			var actionQueue = new CustomQueue<TutorialAction>();
			var arrowAction3_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			arrowAction3_0.OnBecomeCurrentAction += () => BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;

			var playFire2 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100714020, -1));
			SetUpArrowAnimationEvents(playFire2, setupHandCardEvents: true, arrowType: EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
			// The spell targets 101021010, which the enemy plays on its second turn.
			var selectHolyAction = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101021010, -1));
			SetupSpellSelectEvents(selectHolyAction);

			var arrowAction3_2 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			arrowAction3_2.OnBecomeCurrentActionFunc += CreateTutorialPopupVfx;
			// The target here is 0 rather than a card ID. The attacker 100721010 is the card
			// played in the previous turn.
			var attackAction3_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100721010, 0));
			SetUpArrowAnimationEvents(attackAction3_1, setupHandCardEvents: false, arrowType: EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
			// Once this attack succeeds, skipping is disabled and the open dialog closed before
			// the after-win popup.
			attackAction3_1.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

			var popup1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
			SetupStoryAfterWinPopupAction(popup1);

			queue.Enqueue(new TutorialSingleTurnActions(actionQueue.Queue));
		}

		return queue;
	}


	protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
	{
		var queue = new Queue<TutorialSingleTurnActions>();

		{
			var actionQueue = new CustomQueue<TutorialAction>();
			var enemyAction2_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101011020, -1));
			var enemyAction2_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011050, -1));

			queue.Enqueue(new TutorialSingleTurnActions(actionQueue.Queue));
		}

		// ----------------------

		{
			var actionQueue = new CustomQueue<TutorialAction>();
			var enemyAction3_0 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101021010, -1));
			// The attacker 101011020 is the card from the enemy's opening hand, played on its
			// first turn.
			var attackAction3_1 = actionQueue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 101011020, 900711020));

			queue.Enqueue(new TutorialSingleTurnActions(actionQueue.Queue));
		}

		return queue;
	}
}
