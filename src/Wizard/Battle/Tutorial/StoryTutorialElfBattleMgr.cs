/*
 * Scripts the Elf story tutorial battle with fixed character IDs, two 30-card decks and per-turn
 * action queues, and no overridden opening hands. The player side has three turn queues. Turn 0
 * plays one card. Turn 2 attacks with that card and plays 900111010. Turn 4 plays two cards that
 * each select the same enemy card, plays 900111010 again, runs an evolve chain, and ends with two
 * attacks on target 0 and the story popup. Every step is a TutorialAction enqueued in execution
 * order, with hooks from TutorialBattleMgrBase. The enemy plays one card on each of its two
 * scripted turns, and those are the cards the player attacks and selects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard.BattleMgr;
//using Wizard.BattlePlayer;
using Wizard.Battle.View.Vfx;
//using Wizard.Battle.View.Card;
using Wizard.Battle.View.Vfx.ContentsAssets;

namespace Wizard.Battle.Tutorial {
public class StoryTutorialElfBattleMgr : TutorialBattleMgrBase {
    public StoryTutorialElfBattleMgr(IBattleMgrContentsCreator contentsCreator)
        : base(contentsCreator) {
    }

    override public int TutorialNumber {
        get {
            return 4;
        }
    }

    /// <summary>
    /// Runs the base opening first, so the fixed values passed to SetupInitialGameState are applied
    /// after it.
    /// </summary>
    override public void StartOpening(int FirstAttack) {
        base.StartOpening(FirstAttack);

        SetupInitialGameState(true, false, 20, 5, 20, 5, 1, 0, 0, 0, 9, 9, 0, 0, 0, false);
    }

    override protected int PlayerCharaID {
        get {
            return 1;
        }
    }

    override protected int EnemyCharaID {
        get {
            return 11;
        }
    }

    /// <summary>
    /// Three scripted cards plus 27 filler copies, 30 in total; 900111010, which the player plays
    /// twice later, is not among them.
    /// </summary>
    override protected List<int> CreatePlayerDeck() {
        var deck = new List<int>();
        deck.Add(100111060);
        deck.Add(100114010);
        deck.Add(100121020);
        deck.AddRange(Enumerable.Repeat(100011010, 27));
        return deck;
    }

    /// <summary>
    /// Two scripted cards plus 28 filler copies, 30 in total; the enemy plays each one on a
    /// separate scripted turn.
    /// </summary>
    override protected List<int> CreateEnemyDeck() {
        var deck = new List<int>();
        deck.Add(101011010);
        deck.Add(101011030);
        deck.AddRange(Enumerable.Repeat(100011010, 28));
        return deck;
    }

    /// <summary>
    /// Enqueue order is the order of the walkthrough, and the three turn scripts are queued in the
    /// order 0, 2, 4.
    /// </summary>
    override protected Queue<TutorialSingleTurnActions> CreatePlayerActions() {
        var ret = new Queue<TutorialSingleTurnActions>();

        // turn0
        var turn0Queue = new CustomQueue<TutorialAction>();
        // The turn-start popup hooks OnAfterPlayerTurnStart rather than returning its VFX
        // directly, so the popup is created from that event.
        var turn0StartAction = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn0StartAction.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        turn0StartAction.OnActionSuccess += delegate {
            ShowMenuButton();
        };
        var playAction1 = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100111060, -1));
        SetUpArrowAnimationEvents(playAction1);
        // The turn-end finger appears only once this wait succeeds, so it is not shown while the
        // play is still resolving; the OnTurnEnd handler then hides it.
        var waitAction = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(waitAction);
        waitAction.OnActionSuccess += delegate
        {
            // ターンエンドボタンを押させる
            ShowFingerAnimationOnTurnEndButton();
            OperateMgr.OnTurnEnd += HideFingerAnimation;
        };

        // turn2
        var turn2Queue = new CustomQueue<TutorialAction>();
        var turn2StartAction = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn2StartAction.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        // The card played on turn 0 attacks the card the enemy played on turn 1.
        var attackAction1 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100111060, 101011010));
        SetUpArrowAnimationEvents(attackAction1, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
        var popAction1 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        popAction1.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        // This ID is absent from both decks.
        var playAction2 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1));
        SetUpArrowAnimationEvents(playAction2);
        var waitAction1 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(waitAction1);
        // ターンエンドボタンを押させる
        waitAction1.OnActionSuccess += delegate
        {
            // Unlike turn 0, this adds no OnTurnEnd handler for the finger.
            ShowFingerAnimationOnTurnEndButton();
        };

        // turn4
        var turn4Queue = new CustomQueue<TutorialAction>();
        var turn4StartAction = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn4StartAction.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        var turn4PlayAction1 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100114010, -1));
        SetUpArrowAnimationEvents(turn4PlayAction1);
        // Selects the card the enemy's turn-3 script plays; the second spell later this turn
        // selects the same ID.
        var turn4SelectAction1 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101011030, -1));
        SetupSpellSelectEvents(turn4SelectAction1);
        var turn4WaitAction1 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turn4WaitAction1);
        // This is the second play of 900111010; it comes after the wait that follows the first
        // spell.
        var turn4PlayActionf = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1));
        SetUpArrowAnimationEvents(turn4PlayActionf);
        var turn4PopAction = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn4PopAction.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        var turn4PlayAction2 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100121020, -1));
        SetUpArrowAnimationEvents(turn4PlayAction2);
        var turn4SelectAction2 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101011030, -1));
        SetupSpellSelectEvents(turn4SelectAction2);
        var turn4PopAction2 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn4PopAction2.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        // The chain receives the queue, so any steps it adds sit between the popup above and the
        // wait below. It evolves the card played on turn 0, which makes the next attack.
        SetupEvolveFromDetailPanelEventChain(turn4Queue, 100111060);
        // 進化完了まで待つ
        var turn4Wait = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turn4Wait);
        // The target is 0 rather than a card ID, and a wait separates this attack from the next
        // one.
        var attackAction3 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100111060, 0));
        SetUpArrowAnimationEvents(attackAction3, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        var turn4Wait2 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turn4Wait2);
        var attackAction4 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 900111010, 0));
        SetUpArrowAnimationEvents(attackAction4, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        // The last scripted attack disables skip and closes the open dialog before the story popup
        // step.
        attackAction4.OnActionSuccess += delegate
        {
            DisableSkipAndCloseCurrentDialog();
        };
        var popAction4 = turn4Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        SetupStoryAfterWinPopupAction(popAction4);

        // 登録
        ret.Enqueue(new TutorialSingleTurnActions(turn0Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn2Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn4Queue.Queue));
        return ret;
    }

    /// <summary>
    /// Turn 1 plays the card the player attacks on turn 2; turn 3 plays the card both of the
    /// player's turn-4 spells select.
    /// </summary>
    override protected Queue<TutorialSingleTurnActions> CreateEnemyActions() {
        var ret = new Queue<TutorialSingleTurnActions>();
        var turn1Queue = new CustomQueue<TutorialAction>();
        turn1Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101011010, -1));
        var turn3Queue = new CustomQueue<TutorialAction>();
        turn3Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101011030, -1));

        ret.Enqueue(new TutorialSingleTurnActions(turn1Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn3Queue.Queue));
        return ret;
    }
}
}
