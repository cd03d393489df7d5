/*
 * Scripts a fixed two-turn tutorial battle built around spells and their targets. The player's
 * steps for each turn and a single enemy play are prepared as queues, which the base class
 * advances action by action. StartOpening runs the base opening and then applies a fixed starting
 * state. The card ids in the decks, hand and actions must agree. Each spell play is followed by a
 * SELECT_ENEMY step that is wired through SetupSpellSelectEvents. The second turn ends with an
 * evolve chain, a wait, an attack and a story popup.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Wizard.BattleMgr;
using Wizard.Battle.Tutorial;

/// <summary>
/// Follows the same action-queue pattern as the other tutorial managers, but adds target-selection,
/// evolve and wait steps.
/// </summary>
public class StoryTutorialWitchBattleMgr : TutorialBattleMgrBase
{
	public StoryTutorialWitchBattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator) {}

	public override void StartOpening(int FirstAttack)
	{
		// The base opening runs first, and the fixed values are applied after it. This argument
		// list differs from the other story tutorial only in the first, third and seventh values.
		base.StartOpening(FirstAttack);
		SetupInitialGameState(true, false, 20, 5, 20, 5, 1, 0, 0, 0, 9, 9, 10, 10, 9);
	}

	public override int TutorialNumber { get { return 6; } }
	protected override int PlayerClassID { get { return 3; } }
	protected override int EnemyClassID { get { return 18; } }
	/// <summary>
	/// Returns EnemyClassID, so the skin tracks the class value 18.
	/// </summary>
	protected override int EnemySkinID { get { return EnemyClassID; } }

	/// <summary>
	/// Builds ten cards: three scripted spell and follower ids, then seven copies of 100011010. The
	/// three named ids are each played by a player step.
	/// </summary>
	protected override List<int> CreatePlayerDeck()
	{
		var spellsList = new List<int>();

		spellsList.Add(100314040);
		spellsList.Add(100314030);
		spellsList.Add(100321030);

		spellsList.AddRange(Enumerable.Repeat(100011010, 7));

		return spellsList;
	}

	/// <summary>
	/// Builds ten cards. 900031010 is played by the enemy and then targeted twice by the player's
	/// second-turn spells.
	/// </summary>
	protected override List<int> CreateEnemyDeck()
	{
		var spellsList = new List<int>();

		spellsList.Add(900031010);
		spellsList.AddRange(Enumerable.Repeat(100011010, 9));

		return spellsList;
	}

	/// <summary>
	/// Holds the single card 100314020, which is the first card the player plays.
	/// </summary>
	protected override List<int> CreateInitialPlayerHand()
	{
		var initialHand = new List<int>();

		initialHand.Add(100314020);

		return initialHand;
	}

	/// <summary>
	/// Returns two per-turn queues in order. Within each turn, a step must succeed before the next
	/// one becomes current.
	/// </summary>
	protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
	{
		var list = new Queue<TutorialSingleTurnActions>();

		var action0 = new CustomQueue<TutorialAction>();

		var introPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		// Adding the handler when this popup becomes current defers the popup effect until a
		// player turn has started.
		introPopup.OnBecomeCurrentAction += () =>
		{
			BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
		};
		introPopup.OnActionSuccess += () =>
		{
			ShowMenuButton();
		};

		var playFirstSpell = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100314020, -1));
		SetUpArrowAnimationEvents(playFirstSpell, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

		// The selection target is 0, not a card id. SetupSpellSelectEvents attaches the selection
		// prompts to the step that follows the spell play.
		var selectLeader = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 0, -1));
		SetupSpellSelectEvents(selectLeader);

		var followerPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		followerPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

		var playFollower = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100314030, -1));
		SetUpArrowAnimationEvents(playFollower, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

		var turnEndPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		turnEndPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();
		// The turn-end handler removes the finger pointer that was shown on the turn-end button.
		turnEndPopup.OnActionSuccess += () =>
		{
			ShowFingerAnimationOnTurnEndButton();
			OperateMgr.OnTurnEnd += HideFingerAnimation;
		};

		var action1 = new CustomQueue<TutorialAction>();

		var turnStartPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		turnStartPopup.OnBecomeCurrentAction += () =>
		{
			BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
		};

		var playSecondSpell = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100314040, -1));
		SetUpArrowAnimationEvents(playSecondSpell, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

		// Targets the enemy's 900031010, so the enemy's scripted play must have happened by this
		// point.
		var selectSecondTarget = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 900031010, -1));
		SetupSpellSelectEvents(selectSecondTarget);

		var thirdSpellPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		thirdSpellPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

		var playThirdSpell = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100321030, -1));
		SetUpArrowAnimationEvents(playThirdSpell, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

		// The same enemy card is selected a second time, so the first spell must leave it as a
		// valid target.
		var selectThirdTarget = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 900031010, -1));
		SetupSpellSelectEvents(selectThirdTarget);

		var evolvePopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		evolvePopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

		// Adds the evolve steps for 900311020 directly into action1, between the evolve popup and
		// the wait. This is why the method is given the queue rather than a single action.
		SetupEvolveFromDetailPanelEventChain(action1, 900311020);

		// The wait step lets the evolve finish before the attack arrow is shown.
		var evolveWait = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
		SetUpWaitAction(evolveWait);

		// The attacking id must match the id that was evolved above. Target 0 uses the DRAG_2
		// arrow effect.
		var attackLeader = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 900311020, 0));
		SetUpArrowAnimationEvents(attackLeader, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
		// The last attack turns off skipping and closes the current dialog, so only the story
		// popup remains.
		attackLeader.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

		// SetupStoryAfterWinPopupAction configures the final popup that is queued after the
		// winning attack.
		var storyPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
		SetupStoryAfterWinPopupAction(storyPopup);

		var singleTurnAction0 = new TutorialSingleTurnActions(action0.Queue);
		var singleTurnAction1 = new TutorialSingleTurnActions(action1.Queue);

		list.Enqueue(singleTurnAction0);
		list.Enqueue(singleTurnAction1);
		return list;
	}

	/// <summary>
	/// A single enemy turn plays 900031010. This is the card both second-turn spell selections
	/// target.
	/// </summary>
	protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
	{
		var list = new Queue<TutorialSingleTurnActions>();

		var action0 = new CustomQueue<TutorialAction>();
		action0.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 900031010, -1));

		var singleTurnAction0 = new TutorialSingleTurnActions(action0.Queue);

		list.Enqueue(singleTurnAction0);
		return list;
	}

}
