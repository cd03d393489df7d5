/*
 * Scripts the Dragon story tutorial battle with fixed character IDs, two 30-card decks, a one-card
 * opening hand for each side, and per-turn action queues. The player side has two turn queues. The
 * first walks through two plays, an evolve chain and an attack. The second covers a play, an
 * evolve chain, a spell target and two attacks, and ends in the story popup. Steps are
 * TutorialAction objects enqueued in execution order, with UI hooks from TutorialBattleMgrBase
 * attached. The enemy's two scripted turns play the cards that player steps select and attack, so
 * the IDs must stay matched across both methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard.BattleMgr;
//using Wizard.BattlePlayer;
//using Wizard.Battle.View.Card;
using Wizard.Battle.View.Vfx.ContentsAssets;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Tutorial
{
public class StoryTutorialDragonBattleMgr : TutorialBattleMgrBase
{
    public StoryTutorialDragonBattleMgr(IBattleMgrContentsCreator contentsCreator)
        : base(contentsCreator)
    {
    }

    /// <summary>
    /// Runs the base opening first, so the fixed values passed to SetupInitialGameState are applied
    /// after it.
    /// </summary>
    public override void StartOpening(int FirstAttack)
    {
        base.StartOpening(FirstAttack);
        SetupInitialGameState(false, false, 20, 5, 20, 5, 2, 0, 0, 0, 5, 5, 0, 0, 0, false);
    }

    override public int TutorialNumber { get { return 7; } }

    protected override int PlayerCharaID { get { return 4; } }
    protected override int EnemyCharaID {  get { return 22; } }

    /// <summary>
    /// Two scripted cards plus 28 filler copies, 30 in total; the player script plays both scripted
    /// IDs and passes each to an evolve chain.
    /// </summary>
    protected override List<int> CreatePlayerDeck() {
        var deck = new List<int>();
        deck.Add(100411010);
        deck.Add(100421010);
        deck.AddRange(Enumerable.Repeat(100011010, 28));
        return deck;
    }

    protected override List<int> CreateEnemyDeck() {
        var deck = new List<int>();
        deck.Add(101011010);
        deck.Add(101021020);
        deck.AddRange(Enumerable.Repeat(100011010, 28));
        return deck;
    }
    /// <summary>
    /// This opening-hand card is played on turn 0, right after the first deck card.
    /// </summary>
    protected override List<int> CreateInitialPlayerHand() {
        return new List<int>() {
            100414010,
        };
    }
    /// <summary>
    /// The enemy plays this card on its first scripted turn, and it is the target of the player's
    /// first scripted attack.
    /// </summary>
    protected override List<int> CreateInitialEnemyHand() {
        return new List<int>() {
            100011050,
        };
    }

    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        var ret = new Queue<TutorialSingleTurnActions>();

        // ターン0
        var turn0Queue = new CustomQueue<TutorialAction>();
        // Like every turn-start popup here, it defers VFX creation to OnAfterPlayerTurnStart.
        // Mid-turn popups instead return their VFX at once through OnBecomeCurrentActionFunc.
        var turn0StartAction = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn0StartAction.OnBecomeCurrentAction += delegate {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };
        turn0StartAction.OnActionSuccess += delegate {
            ShowMenuButton();
        };
        var turn0Play = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100411010, -1));
        SetUpArrowAnimationEvents(turn0Play);
        var turn0Popup2 = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn0Popup2.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };

        // Plays the card from the player's opening hand.
        var turn0Play3 = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100414010, -1));
        SetUpArrowAnimationEvents(turn0Play3);
        var turn0Popup3 = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn0Popup3.OnBecomeCurrentActionFunc += delegate {
            return CreateTutorialPopupVfx();
        };

        // The chain receives the queue, so any steps it adds land here. It targets the first card
        // played this turn, which the attack below then uses as its attacker.
        SetupEvolveFromDetailPanelEventChain(turn0Queue, 100411010);
        var turn0Wait = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turn0Wait);
        // This step belongs to turn 0's script because it is enqueued on turn0Queue; its target is
        // the card from the enemy's opening hand.
        var turn1Attack1 = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100411010, 100011050));
        SetUpArrowAnimationEvents(turn1Attack1, false);

        var turnAfSpWait = turn0Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turnAfSpWait);
        turnAfSpWait.OnActionSuccess += delegate
        {
            // ターンエンドボタンを押させる
            ShowFingerAnimationOnTurnEndButton();
            // Hiding the finger is tied to the actual turn end, not to this wait's success.
            OperateMgr.OnTurnEnd += HideFingerAnimation;
        };

        // ターン2
        var turn2Queue = new CustomQueue<TutorialAction>();
        var turn2StartAction = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn2StartAction.OnBecomeCurrentAction += delegate
        {
            BattlePlayer.OnAfterPlayerTurnStart += delegate
            {
                return CreateTutorialPopupVfx();
            };
        };

        var turn2Play = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100421010, -1));
        SetUpArrowAnimationEvents(turn2Play);

        // On this turn the wait comes before the evolve chain, whereas on turn 0 it comes after
        // it.
        var turn2Wait = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT));
        SetUpWaitAction(turn2Wait);
        SetupEvolveFromDetailPanelEventChain(turn2Queue, 100421010);
        // Selects one of the two cards the enemy's turn-3 script plays.
        var turn2Select = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.SELECT_ENEMY, 101021020, -1));
        SetupSpellSelectEvents(turn2Select);
        var turn2Popup = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn2Popup.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };
        // Attacks the other card the enemy played on turn 3.
        var turn2Attack = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100421010, 101011010));
        SetUpArrowAnimationEvents(turn2Attack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);
        var turn2Popup2 = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        turn2Popup2.OnBecomeCurrentActionFunc += delegate
        {
            return CreateTutorialPopupVfx();
        };

        // This step is enqueued on turn2Queue, so it runs on turn 2. The attacker is the card
        // evolved on turn 0, and the target is 0 rather than a card ID.
        var turn3Attack = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100411010, 0));
        SetUpArrowAnimationEvents(turn3Attack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        // The last scripted attack disables skip and closes the open dialog before the story popup
        // step.
        turn3Attack.OnActionSuccess += delegate
        {
            DisableSkipAndCloseCurrentDialog();
        };
        var storyPopup = turn2Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
        SetupStoryAfterWinPopupAction(storyPopup);

        // Only two player turn scripts are queued, in turn order.
        ret.Enqueue(new TutorialSingleTurnActions(turn0Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn2Queue.Queue));
        return ret;
    }

    /// <summary>
    /// Turn 1 plays the enemy's opening-hand card; turn 3 plays the two scripted deck cards that
    /// the player's turn-2 steps select and attack.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
    {
        var ret = new Queue<TutorialSingleTurnActions>();
        var turn1Queue = new CustomQueue<TutorialAction>();
        turn1Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011050, -1));
        var turn3Queue = new CustomQueue<TutorialAction>();
        turn3Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101011010, -1));
        turn3Queue.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 101021020, -1));

        ret.Enqueue(new TutorialSingleTurnActions(turn1Queue.Queue));
        ret.Enqueue(new TutorialSingleTurnActions(turn3Queue.Queue));
        return ret;
    }
}
}
