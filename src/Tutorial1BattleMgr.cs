/*
 * Scripts a fixed five-turn basic tutorial battle. The player gets five per-turn step queues and
 * the enemy gets four single-play turns, which the base class advances in order. StartOpening
 * calls the base opening and then sets a short starting state. The enemy deck lists its cards in
 * the same order the enemy plays them, and each enemy card becomes the target of a later player
 * attack. Player steps pair popups, plays, attacks and waits. Wait steps often separate
 * consecutive attacks so that each one resolves before the next arrow appears.
 */
using System.Collections.Generic;

using UnityEngine;
using Wizard.BattleMgr;
using Wizard.Battle.Tutorial;

/// <summary>
/// Unlike the story tutorials, this manager supplies no starting hand, and it uses the short
/// SetupInitialGameState overload.
/// </summary>
public class Tutorial1BattleMgr : TutorialBattleMgrBase
{
    public Tutorial1BattleMgr(IBattleMgrContentsCreator contentsCreator) : base(contentsCreator) {}

    public override void StartOpening(int FirstAttack)
    {
        // The base opening must run first. Only two values are passed here, compared with the
        // longer argument list in the story tutorials.
        base.StartOpening(FirstAttack);
        SetupInitialGameState(true, false, 20, 9);
    }

    public override int TutorialNumber { get { return 1; } }
    /// <summary>
    /// Player class 9 is paired with enemy class 18, which the witch story tutorial also uses.
    /// </summary>
    protected override int PlayerClassID { get { return 9; } }
    protected override int EnemyClassID { get { return 18; } }
    protected override int EnemySkinID { get { return EnemyClassID; } }

    /// <summary>
    /// Five distinct cards. Four of them are played across turns one, two, three and five:
    /// 100011010, 100011020, 100011030 and 100011040. 100011050 is not named by any scripted step.
    /// </summary>
    protected override List<int> CreatePlayerDeck()
    {

        return new List<int>{
            100011010,  100011020,  100011030,  100011050,  100011040
        };
    }

    /// <summary>
    /// Four cards with 900111010 listed twice. The enemy queue plays them in this order, one per
    /// enemy turn.
    /// </summary>
    protected override List<int> CreateEnemyDeck()
    {
        return new List<int>{
            900111010,  900111010,  101021020,  900031010
        };
    }

    /// <summary>
    /// Returns five per-turn queues. The first player turn is action0, and turns two through five
    /// each start with a popup that hooks its effect to the turn start.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
    {
        var list = new Queue<TutorialSingleTurnActions>();

        var action0 = new CustomQueue<TutorialAction>();

        var introPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        // The skip button is hidden while the intro popup is current and shown again once it
        // succeeds. In this tutorial, this popup is the only step that toggles the button this
        // way.
        introPopup.OnBecomeCurrentAction += () =>
        {
            TutoSkipBtn.gameObject.SetActive(false);
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };
        introPopup.OnActionSuccess += () =>
        {
            TutoSkipBtn.gameObject.SetActive(true);
        };

        var playFirst = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011010, -1));
        SetUpArrowAnimationEvents(playFirst, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turnEndPopup = action0.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turnEndPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();
        turnEndPopup.OnActionSuccess += () =>
        {
            ShowFingerAnimationOnTurnEndButton();
            // The pointer hides on turn end. Later turns show the pointer again through wait
            // steps.
            OperateMgr.OnTurnEnd += HideFingerAnimation;
        };

        var action1 = new CustomQueue<TutorialAction>();

        var turn2StartPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn2StartPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };

        // The attacker is the card played on turn one. The target is the first 900111010, which
        // the enemy played on its first turn.
        var turn2Attack = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 900111010));
        SetUpArrowAnimationEvents(turn2Attack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn2PlayPopup = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn2PlayPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        var turn2Play = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011020, -1));
        SetUpArrowAnimationEvents(turn2Play, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        // The wait follows the play, and only after it succeeds is the turn-end pointer shown.
        // This keeps the pointer from appearing before the played card has resolved.
        var turn2Wait = action1.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn2Wait);
        turn2Wait.OnActionSuccess += () =>
        {
            ShowFingerAnimationOnTurnEndButton();
        };

        var action2 = new CustomQueue<TutorialAction>();

        var turn3StartPopup = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn3StartPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };

        // Turn three begins with a DRAG_2 attack on target 0 by 100011010. The wait that follows
        // lets it resolve before the second attacker's arrow is set up.
        var turn3AttackLeader = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0));
        SetUpArrowAnimationEvents(turn3AttackLeader, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);

        var turn3FirstWait = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn3FirstWait);

        // Targets the second copy of 900111010, which the enemy played on its second turn.
        var turn3AttackFollower = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 900111010));
        SetUpArrowAnimationEvents(turn3AttackFollower, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn3SecondWait = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn3SecondWait);

        var turn3Play = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011030, -1));
        SetUpArrowAnimationEvents(turn3Play, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn3LastWait = action2.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn3LastWait);
        turn3LastWait.OnActionSuccess += () =>
        {
            ShowFingerAnimationOnTurnEndButton();
        };

        var action3 = new CustomQueue<TutorialAction>();

        var turn4StartPopup = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn4StartPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };

        // Targets 101021020, the enemy's third-turn play. Afterwards, 100011010 and then 100011030
        // each attack target 0, with a wait after each attack.
        var turn4AttackFollower = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011020, 101021020));
        SetUpArrowAnimationEvents(turn4AttackFollower, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn4FirstWait = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn4FirstWait);

        var turn4FirstLeaderAttack = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0));
        SetUpArrowAnimationEvents(turn4FirstLeaderAttack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);

        var turn4SecondWait = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn4SecondWait);

        var turn4SecondLeaderAttack = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011030, 0));
        SetUpArrowAnimationEvents(turn4SecondLeaderAttack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);

        var turn4LastWait = action3.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn4LastWait);
        turn4LastWait.OnActionSuccess += () =>
        {
            ShowFingerAnimationOnTurnEndButton();
        };

        var action4 = new CustomQueue<TutorialAction>();

        var turn5StartPopup = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn5StartPopup.OnBecomeCurrentAction += () =>
        {
            BattlePlayer.OnAfterPlayerTurnStart += CreateTutorialPopupVfx;
        };

        // 100011040 is played on the last turn. The wait after it lets the play resolve before the
        // evolve chain is added.
        var turn5Play = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 100011040, -1));
        SetUpArrowAnimationEvents(turn5Play, true, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn5PlayWait = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn5PlayWait);

        // The evolve steps for 100011040 are appended directly into action4, so they run after
        // turn5PlayWait and before the attack popup.
        SetupEvolveFromDetailPanelEventChain(action4, 100011040);

        var turn5AttackPopup = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn5AttackPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        // The evolved card attacks 900031010, the enemy's fourth and final play.
        var turn5AttackFollower = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011040, 900031010));
        SetUpArrowAnimationEvents(turn5AttackFollower, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_1);

        var turn5FinishPopup = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP, -1, -1));
        turn5FinishPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();

        // Two target-0 attacks close the battle, with a wait between them. Only the second attack
        // disables skipping and closes the dialog.
        var turn5FirstLeaderAttack = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011010, 0));
        SetUpArrowAnimationEvents(turn5FirstLeaderAttack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);

        var turn5AttackWait = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.WAIT, -1, -1));
        SetUpWaitAction(turn5AttackWait);

        var turn5LastLeaderAttack = action4.Enqueue(new TutorialAction(TutorialAction.ActionType.ATTACK, 100011030, 0));
        SetUpArrowAnimationEvents(turn5LastLeaderAttack, false, EffectMgr.EffectType.CMN_TUTORIAL_DRAG_2);
        turn5LastLeaderAttack.OnActionSuccess += DisableSkipAndCloseCurrentDialog;

        var singleTurnAction0 = new TutorialSingleTurnActions(action0.Queue);
        var singleTurnAction1 = new TutorialSingleTurnActions(action1.Queue);
        var singleTurnAction2 = new TutorialSingleTurnActions(action2.Queue);
		// Five TutorialSingleTurnActions are built and enqueued in turn order. Adding a turn
		// requires changes both here and in the enqueue block.
		var singleTurnAction3 = new TutorialSingleTurnActions(action3.Queue);
		var singleTurnAction4 = new TutorialSingleTurnActions(action4.Queue);

        list.Enqueue(singleTurnAction0);
        list.Enqueue(singleTurnAction1);
        list.Enqueue(singleTurnAction2);
		list.Enqueue(singleTurnAction3);
		list.Enqueue(singleTurnAction4);
        return list;
    }

    /// <summary>
    /// Each enemy turn plays exactly one card, in the same order as CreateEnemyDeck. The player's
    /// attacks on turns two through five each target the card placed on the enemy turn before.
    /// </summary>
    protected override Queue<TutorialSingleTurnActions> CreateEnemyActions()
    {
        var list = new Queue<TutorialSingleTurnActions>();

        // The enemy steps need no events, so plain Queue instances are passed straight to
        // TutorialSingleTurnActions instead of CustomQueue.Queue.
        var action0 =   new Queue<TutorialAction>();
        action0.Enqueue (new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1));

        var action1 =   new Queue<TutorialAction>();
        action1.Enqueue(new TutorialAction(TutorialAction.ActionType.PLAY, 900111010, -1));

        var action2 =   new Queue<TutorialAction>();
        action2.Enqueue (new TutorialAction(TutorialAction.ActionType.PLAY, 101021020, -1));

        var action3 =   new Queue<TutorialAction>();

		action3.Enqueue    (new TutorialAction(TutorialAction.ActionType.PLAY, 900031010, -1)); 

        var singleTurnAction0 = new TutorialSingleTurnActions(action0);
		var singleTurnAction1 = new TutorialSingleTurnActions(action1);
		var singleTurnAction2 = new TutorialSingleTurnActions(action2);
		var singleTurnAction3 = new TutorialSingleTurnActions(action3);

        list.Enqueue(singleTurnAction0);
        list.Enqueue(singleTurnAction1);
        list.Enqueue(singleTurnAction2);
        list.Enqueue(singleTurnAction3);
        return list;
    }
}
