/*
 * Scripts a fixed two-turn tutorial battle. Each player and enemy action is queued in advance, and
 * the base class steps through those queues turn by turn. StartOpening first defers to the base
 * opening and then applies a fixed starting state. The decks and the starting hand supply every
 * card id that the scripted actions name. Each player step pairs a TutorialAction with events:
 * popups create their visual effect when they become current, and play or attack steps get a
 * drag-arrow animation.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Wizard.BattleMgr;
using Wizard.Battle.Tutorial;

/// <summary>
/// Only the overrides differ between tutorial managers. Changing a card id in a deck or hand means
/// changing the matching action below, or that step can never be performed.
/// </summary>
public class StoryTutorialVampireBattleMgr : TutorialBattleMgrBase
{
    public StoryTutorialVampireBattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator) {}

    public override void StartOpening(int FirstAttack)
    {
        // The base opening runs before the fixed state is applied, so these values replace
        // whatever the base set.
        base.StartOpening(FirstAttack);
        SetupInitialGameState(true, false, 12, 5, 20, 5, 0, 0, 0, 0, 9, 9, 10, 10, 9);
    }

    public override int TutorialNumber { get { return 9; } }
    protected override int PlayerClassID { get { return 6; } }

    protected override int EnemyClassID { get { return 2; } }
    /// <summary>
    /// Mirrors EnemyClassID, so changing the enemy class also changes the skin.
    /// </summary>
    protected override int EnemySkinID { get { return EnemyClassID; } }

    /// <summary>
    /// Builds ten cards: two scripted cards first, then eight copies of 100011010. Both 100011020
    /// and 100611050 are named by player actions, so they must stay in this list.
    /// </summary>
    protected override List<int> CreatePlayerDeck()
    {
        var spellsList = new List<int>();

        spellsList.Add(100011020);
        spellsList.Add(100611050);

        spellsList.AddRange(Enumerable.Repeat(100011010, 8));

        return spellsList;
    }

    /// <summary>
    /// Builds ten cards. 900031010 is the card the enemy plays on its only scripted turn, and the
    /// player's first attack targets it.
    /// </summary>
    protected override List<int> CreateEnemyDeck()
    {
        var spellsList = new List<int>();

        spellsList.Add(900031010);
        spellsList.AddRange(Enumerable.Repeat(100011010, 9));

        return spellsList;
    }

    /// <summary>
    /// Holds the single card 100624010, which the second player turn plays before the card taken
    /// from the deck.
    /// </summary>
    protected override List<int> CreateInitialPlayerHand()
    {
        var initialHand = new List<int>();

        initialHand.Add(100624010);

        return initialHand;
    }

    /// <summary>
    /// The outer queue holds one entry per player turn, in order. Each entry is an inner queue of
    /// steps that must be completed one after another.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        var list = new Queue<TutorialSingleTurnActions>();

        var action0 = new CustomQueue<TutorialAction>();

        var introPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        // The handler is added when this popup becomes current. It hooks popup effects to the
        // start of later player turns instead of creating one immediately.
        introPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };
        introPopup.OnActionSuccess += () =>
        {
            ShowMenuButton();
        };

        // The first scripted play uses a card from the deck, not the starting hand. The true
        // argument marks it as a play arrow, while attack steps below pass false.
        var playFollower = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011020, -1));
        SetUpArrowAnimationEvents(playFollower, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turnEndPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        // Later popups appear mid-turn, so they create their effect straight away rather than
        // waiting for a turn start.
        turnEndPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();
        turnEndPopup.OnActionSuccess += () =>
        {
            ShowFingerAnimationOnTurnEndButton();
            // The finger pointer shown on the turn-end button is hidden by the turn-end event
            // itself, so it goes away whichever way the turn ends.
            OperateMgr.OnTurnEnd += HideFingerAnimation;
        };

        var action1 = new CustomQueue<TutorialAction>();

        var turnStartPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turnStartPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };

        // This attack targets 900031010, which the enemy placed on its turn, so it depends on the
        // enemy action queue running first.
        var attackEnemyFollower = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 900031010));
        SetUpArrowAnimationEvents(attackEnemyFollower, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var handCardPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        handCardPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        var playHandCard = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100624010, -1));
        SetUpArrowAnimationEvents(playHandCard, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var drawnCardPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        drawnCardPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        var playDrawnCard = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100611050, -1));
        SetUpArrowAnimationEvents(playDrawnCard, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var finishPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        finishPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        // This attack targets 0 rather than a card id. It uses the DRAG_2 arrow effect, unlike the
        // DRAG_1 arrows used for cards.
        var attackLeader = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100611050, 0));
        SetUpArrowAnimationEvents(attackLeader, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        // Once the last attack succeeds, skipping is turned off and the open dialog is closed
        // before the closing story popup.
        attackLeader.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

        var storyPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        SetupStoryAfterWinPopupAction(storyPopup);

        // Each CustomQueue is unwrapped through .Queue, because TutorialSingleTurnActions is built
        // from the inner queue.
        var singleTurnAction0 = new TutorialSingleTurnActions(action0.Queue);
        var singleTurnAction1 = new TutorialSingleTurnActions(action1.Queue);

        list.Enqueue(singleTurnAction0);
        list.Enqueue(singleTurnAction1);
        return list;
    }

    /// <summary>
    /// Holds a single enemy turn that plays 900031010. No steps are scripted for later enemy turns.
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
