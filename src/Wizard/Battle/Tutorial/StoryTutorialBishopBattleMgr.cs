/*
 * Scripts the Bishop story tutorial battle with fixed character IDs, two 30-card decks, a one-card
 * opening enemy hand, and a turn-by-turn action queue for each side. The player side is three
 * per-turn queues of TutorialAction steps: popups, plays, a spell target, an evolve chain, waits
 * and attacks. Each step is wired to UI hooks from TutorialBattleMgrBase. The enemy side is two
 * shorter queues. Card IDs must line up across the methods: enemy plays put on board the cards
 * that later player steps select or attack, and the enemy's turn-3 attack names the ID used in the
 * player's evolve chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard.BattleMgr;
//using Wizard.BattlePlayer;
//using Wizard.Battle.View.Card;
using Wizard.Battle.View.Vfx.ContentsAssets;

namespace Wizard.Battle.Tutorial {
public class StoryTutorialBishopBattleMgr : TutorialBattleMgrBase {
    public StoryTutorialBishopBattleMgr(IBattleMgrContentsCreator contentsCreator)
        : base(contentsCreator) {
    }

    /// <summary>
    /// Runs the base opening first, so the fixed starting values passed to SetupInitialGameState
    /// are applied after whatever the base opening sets.
    /// </summary>
    public override void StartOpening(int FirstAttack) {
        base.StartOpening(FirstAttack);
        SetupInitialGameState(true, false, 20, 3, 20, 3, 1, 0, 0, 0, 9, 9, 0, 0, 0, false);
    }

    override public int TutorialNumber { get { return 10; } }

    protected override int PlayerCharaID {
        get { return 7; }
    }

    protected override int EnemyCharaID {
        get { return 27; }
    }

    /// <summary>
    /// Three scripted cards plus 27 copies of one filler card, 30 in total; each scripted ID is
    /// played by a step of the player script.
    /// </summary>
    protected override List<int> CreatePlayerDeck() {
        var deck = new List<int>();
        deck.Add(100713010);
        deck.Add(100721010);
        deck.Add(100714020);
        deck.AddRange(Enumerable.Repeat(100011010, 27));
        return deck;
    }

    /// <summary>
    /// Two scripted cards plus 28 filler copies, 30 in total; the enemy plays 100011050 on its
    /// first scripted turn and 101021010 on its second, and the player's later steps then target
    /// them.
    /// </summary>
    protected override List<int> CreateEnemyDeck() {
        var deck = new List<int>();
        deck.Add(100011050);
        deck.Add(101021010);
        deck.AddRange(Enumerable.Repeat(100011010, 28));
        return deck;
    }
    /// <summary>
    /// The enemy plays this card on its first scripted turn, and its turn-3 attack uses it as the
    /// attacker.
    /// </summary>
    protected override List<int> CreateInitialEnemyHand() {
        return new List<int>() {
            101011020,
        };
    }

    /// <summary>
    /// Enqueue order is the order the player is walked through. CustomQueue.Enqueue returns the
    /// step it queued, so handlers are attached after queuing, and Queue hands the finished
    /// sequence to TutorialSingleTurnActions.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions() {
        var ret = new Queue<TutorialSingleTurnActions>();

        // ターン0
        var turn0Queue = new CustomQueue<TutorialAction>();
        // The turn-start popup does not create its VFX when it becomes current; it hooks
        // OnAfterPlayerTurnStart so the popup is created from that event. The later popups return
        // their VFX straight through OnBecomeCurrentActionFunc.
        var white0Popup = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        white0Popup.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        white0Popup.OnActionSuccess += delegate
        {
            ShowMenuButton();
        };
        var turn0Play = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100713010, -1));
        SetUpArrowAnimationEvents(turn0Play);
        var turn0Select = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn0Select.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        turn0Select.OnActionSuccess += delegate
        {
            // ターンエンドボタンを押させる
            ShowFingerAnimationOnTurnEndButton();
            // Hiding is tied to the turn-end event, so the finger stays up until the turn actually
            // ends, not just until this popup succeeds.
            OperateMgr.OnTurnEnd += HideFingerAnimation;
        };

        // ターン2
        var turn2Queue = new CustomQueue<TutorialAction>();
        var green2Popup = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        green2Popup.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        var turn2Play = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100721010, -1));
        SetUpArrowAnimationEvents(turn2Play);
        var green2Popup2 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        green2Popup2.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        // The chain receives the queue itself, so any steps it adds sit between the popup above
        // and the wait below. Its ID, 900711020, is the attacker in the next attack and the target
        // of the enemy's turn-3 attack.
        SetupEvolveFromDetailPanelEventChain(turn2Queue, 900711020);
        // 進化完了まで待つ
        var waitAction = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(waitAction);
        var green2Attack = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 900711020, 100011050));
        SetUpArrowAnimationEvents(green2Attack, false);
        var waitAction2 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(waitAction2);
        // Unlike turn 0, this adds no OnTurnEnd handler for the finger.
        waitAction2.OnActionSuccess += delegate
        {
            ShowFingerAnimationOnTurnEndButton();
        };

        // ターン4
        var turn4Queue = new CustomQueue<TutorialAction>();
        var white4Popup = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        white4Popup.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        var turn4Play = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100714020, -1));
        SetUpArrowAnimationEvents(turn4Play);
        // Selects the card the enemy's turn-3 script plays.
        var turn4Select = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101021010, -1));
        SetupSpellSelectEvents(turn4Select);
        var white4Popup2 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        white4Popup2.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        // The target here is 0 rather than a card ID, and the call passes an explicit drag effect
        // type, unlike the turn-2 attack.
        var turn4Attack = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100721010, 0));
        SetUpArrowAnimationEvents(turn4Attack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        // The last scripted attack disables skip and closes the open dialog before the story popup
        // step that follows.
        turn4Attack.OnActionSuccess += delegate
        {
            DisableSkipAndCloseCurrentDialog();
        };
        var storyPopup = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        SetupStoryAfterWinPopupAction(storyPopup);

        // Enqueued in the order turn 0, 2, 4, so the queue is dequeued in that order.
        ret.Enqueue(new TutorialSingleTurnActions(turn0Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn2Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn4Queue.Queue));
        return ret;
    }

    /// <summary>
    /// Turn 1 plays the opening-hand card and 100011050, the target of the player's turn-2 attack.
    /// Turn 3 plays the card the player selects on turn 4 and attacks the evolve-chain card.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreateEnemyActions() {
        var ret = new Queue<TutorialSingleTurnActions>();
        var turn1Queue = new CustomQueue<TutorialAction>();
        turn1Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101011020, -1));
        turn1Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011050, -1));
        var turn3Queue = new CustomQueue<TutorialAction>();
        turn3Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101021010, -1));
        turn3Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 101011020, 900711020));

        ret.Enqueue(new TutorialSingleTurnActions(turn1Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn3Queue.Queue));
        return ret;
    }
}
}
