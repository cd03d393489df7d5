/*
 * Runs the third tutorial battle, which teaches the mulligan. Deck setup fixes the player's deck
 * and turns off random draw, and CreatePlayerActions builds one list of scripted steps: intro
 * popups, two mulligan drags on named cards, the submit, a popup held before the turn-start draw,
 * the hand-over to free play, and the win. SetupNextTurnActions and GetNextTutorialAction walk
 * that list, while the mulligan events wired in SetupTutorialActionEvents report player actions
 * through ExecuteTutorialAction. The touch control is told the player may not act until the step
 * that sets canPlayerStartActing succeeds.
 */
using System.Reflection.Emit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using Cute;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Controller;
using Wizard.Battle.View;
using Wizard.Battle.Model;
using Wizard.Battle.Skill;
using Wizard.Battle.TweenAction;
using Wizard.Battle.UI;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Mulligan;
using Wizard.BattleMgr;

namespace Wizard.Battle.Tutorial
{
    public class Tutorial3BattleMgr : TutorialBattleMgrBase
    {
        /// <summary>
        /// The touch control reads this through a lambda, so it always sees the current value; it
        /// stays false until the turn-two start popup step succeeds.
        /// </summary>
        private bool canPlayerStartActing;

        protected override OldTouchControl CreateTouchControl()
        {
            return new TutorialWithMulliganTouchControl(this, m_BattleCamera, m_BackGround, () => canPlayerStartActing);
        }
        public Tutorial3BattleMgr(IBattleMgrContentsCreator contentsCreator)
            : base(contentsCreator)
        {


        }
        public override IInnerOptionsBuilder CreateEnemyInnerOptionsBuilder()
        {
            return new EnemyAIInnerOptionsBuilder();
        }

        public override void StartOpening(int FirstAttack)
        {

            base.StartOpening(FirstAttack);

            this.SetupInitialGameState(false, false, 20, 10);
        }

        public override void SetupCardEvent(BattleCardBase card)
        {

        }
        public override void SetupEnemyAI()
        {
            var tmp = new Wizard.Battle.EnemyAI();
            // The buffered battle state is loaded before the AI is assigned and enabled for the
            // enemy.
            tmp.LoadBufferedBattleState();
            this._EnemyAI = tmp;
            this.BattleEnemy.EnableEnemyAI = true;
        }
        public override bool IsActionTypeExecutable(TutorialAction.ActionType actionTypeToCompare)
        {
            //do nothing. always true
            return true;
        }

        protected override void SetupTutorialActionEvents()
        {

            // Drag start and cancel only reach the current step's callbacks when that step is a
            // mulligan drag, so a drag during any other step has no tutorial effect.
            this.OnMulliganDragStart += () =>
            {
                if (this.currentAction != null && this.currentAction.actionType == TutorialAction.ActionType.MULLIGAN_DRAG)
                {
                    EventExtension.Call(this.currentAction.OnActionStart);

                }
            };
            this.OnMulliganDragCancel += () =>
            {
                if (this.currentAction != null && this.currentAction.actionType == TutorialAction.ActionType.MULLIGAN_DRAG)
                {
                    EventExtension.Call(this.currentAction.OnActionCancel);

                }
            };

            // Drag success and submit hand the result of ExecuteTutorialAction back to whoever
            // raised the event.
            this.OnMulliganDragSuccess += () =>
            {
                return ExecuteTutorialAction(TutorialAction.ActionType.MULLIGAN_DRAG);
            };

            this.OnSubmitMulligan += () =>
            {
                return ExecuteTutorialAction(TutorialAction.ActionType.MULLIGAN_SUBMIT);
            };

        }

        public override int TutorialNumber { get { return 3; } }
        protected override int PlayerCharaID
        {
            get
            {
                return 9;
            }
        }

        protected override int EnemyCharaID
        {
            get
            {
                return 29;
            }
        }

        /// <summary>
        /// Thirty cards in all. The first five entries are single copies in a fixed order, and the
        /// two cards the mulligan drag steps name, 100011050 and 100111070, are second and third,
        /// so with random draw off they come early in the draw order.
        /// </summary>
        protected override List<int> CreatePlayerDeck()
        {
            List<int> playerDeck = new List<int>();
            playerDeck.AddRange(Enumerable.Repeat(100011020, 1));
            playerDeck.AddRange(Enumerable.Repeat(100011050, 1));
            playerDeck.AddRange(Enumerable.Repeat(100111070, 1));
            playerDeck.AddRange(Enumerable.Repeat(100111020, 1));
            playerDeck.AddRange(Enumerable.Repeat(100011040, 1));
            playerDeck.AddRange(Enumerable.Repeat(100011020, 2));
            playerDeck.AddRange(Enumerable.Repeat(100011030, 3));
            playerDeck.AddRange(Enumerable.Repeat(100011040, 2));
            playerDeck.AddRange(Enumerable.Repeat(100011050, 2));
            playerDeck.AddRange(Enumerable.Repeat(100111010, 3));
            playerDeck.AddRange(Enumerable.Repeat(100111020, 2));
            playerDeck.AddRange(Enumerable.Repeat(100111060, 3));
            playerDeck.AddRange(Enumerable.Repeat(100111030, 3));
            playerDeck.AddRange(Enumerable.Repeat(100111070, 2));
            playerDeck.AddRange(Enumerable.Repeat(100114010, 3));
            return playerDeck;
        }
        /// <summary>
        /// Returns no cards; InitializeDeck sets up the enemy through the Tutorial3 practice AI
        /// setting and does not call this method.
        /// </summary>
        protected override List<int> CreateEnemyDeck()
        {
            return new List<int>();
        }

        protected override void InitializeDeck()
        {
            DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
            // The opening hand is the deck's first cards (the mulligan lesson names them); draws turn random when the mulligan opens.
            BattleMgrBase.isRandomDraw = false;
            // The player's deck and character are set before Load, and the enemy character and AI
            // setting before LoadEnemy, so each load runs after its side's values are in place.
            List<int> deck = this.CreatePlayerDeck();
            dataMgr.SetCurrentDeckData(deck);
            dataMgr.SetPlayerCharaId(this.PlayerCharaID);
            dataMgr.Load();
            dataMgr.SetEnemyCharaId(this.EnemyCharaID);
            dataMgr.SetPracticeAILogicAndDeckData(GlobalDefine.PracticeEnemyAILogic.Tutorial3);
            dataMgr.LoadEnemy();
        }
        public override void SetupNextTurnActions()
        {
            // Takes the next turn's step list and makes its first step current; with nothing left,
            // currentTurnActions becomes null.
            if (playerActions.Any())
            {
                currentTurnActions = playerActions.Dequeue();
                GetNextTutorialAction();
            }
            else
            {
                currentTurnActions = null;
            }

        }
        /// <summary>
        /// Must only run while currentTurnActions is set, as it is used without a check. The step's
        /// OnBecomeCurrentAction fires first (its target lookup, then the handlers from
        /// CreatePlayerActions), and the vfx from OnBecomeCurrentActionFunc is returned; when the
        /// list is used up, currentAction is null and a NullVfx is returned.
        /// </summary>
        protected override VfxBase GetNextTutorialAction()
        {
            currentAction = currentTurnActions.GetNextAction();
            if (currentAction != null)
            {
                EventExtension.Call(currentAction.OnBecomeCurrentAction);
                return currentAction.OnBecomeCurrentActionFunc.GetAllFuncVfxResults();
            }
            else
            {
                return NullVfx.GetInstance();
            }
        }
        /// <summary>
        /// Adds no end-turn conditions of its own and only runs the base behaviour passed in.
        /// </summary>
        protected override void SetupTutorialInstantEndTurnConditions(Action baseFunctionCall)
        {
            EventExtension.Call(baseFunctionCall);
        }
        /// <summary>
        /// Has no content of its own and stays unfinished until StopBlocking sets IsEnd, so placed
        /// after a popup in a sequential player it holds the sequence until released.
        /// </summary>
        public class BlockingVfx : VfxBase
        {
            public void StopBlocking()
            {
                IsEnd = true;
            }
        }

        protected override Queue<TutorialSingleTurnActions> CreatePlayerActions()
        {
            // Every step, the turn-two ones included, goes into one list that becomes the queue's
            // single entry. Enqueue returns the added action, so handlers are attached after
            // queuing, and steps run in queue order.
            Queue<TutorialSingleTurnActions> playerActions = new Queue<TutorialSingleTurnActions>();
            var turnOneActions = new CustomQueue<TutorialAction>();
            var turnOneCommonActions = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));

            // Locks the turn-end button, hides the skip button and disables the mulligan submit
            // button so only the scripted steps can move the lesson on; the next popup is shown
            // once the mulligan starts.
            turnOneCommonActions.OnBecomeCurrentAction += () =>
            {
                var turnEndButtonUI = BattlePlayer.PlayerBattleView.TurnEndButtonUI;
                turnEndButtonUI._isButtonForcedOff = true; //turn end button is disabled.

                TutoSkipBtn.gameObject.SetActive(false);
                var mulliganInfoControl = m_MulliganMgr.GetMulliganInfo();
                mulliganInfoControl.SubmitBtn.isEnabled = false;
                mulliganInfoControl.SubmitBtn.UpdateColor(true);
                mulliganInfoControl.OnStartMulligan += () =>
                {
                    DisplayTutorialPopup(1f);
                    BattleMgrBase.isRandomDraw = true;

                };
            };


            var turnOneRandomDrawActions = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
            turnOneRandomDrawActions.OnBecomeCurrentAction += () =>
            {
                DisplayTutorialPopup(0.0f);
            };
            // Re-enables the UICamera component on the UI camera once this popup step succeeds.
            turnOneRandomDrawActions.OnActionSuccess += () =>
            {
                UIManager.GetInstance()
                .getCamera()
                .GetComponent<UICamera>()
                .enabled = true;

            };

            // Each drag step names a card by base ID; SetupTargetCards finds it in the first draw
            // list when the step becomes current.
            var mulliganDrag1Action = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.MULLIGAN_DRAG, 100011050));
            SetupMulliganDragArrowEvents(mulliganDrag1Action);

            var mulliganDrag2Action = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.MULLIGAN_DRAG, 100111070));
            SetupMulliganDragArrowEvents(mulliganDrag2Action);



            var mulliganSubmitPopup = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
            mulliganSubmitPopup.OnBecomeCurrentActionFunc += () => CreateTutorialPopupVfx();
            // The submit button is enabled only when this popup succeeds, which comes after both
            // drag steps.
            mulliganSubmitPopup.OnActionSuccess += () =>
            {

                var mulliganInfoControl2 = m_MulliganMgr.GetMulliganInfo();
                mulliganInfoControl2.SubmitBtn.isEnabled = true;
                mulliganInfoControl2.SubmitBtn.UpdateColor(true);
            };




            var mulliganSubmitAction = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.MULLIGAN_SUBMIT));
            SetupMulliganSubmitEvents(mulliganSubmitAction);

            var turn2PopUpAction = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
            // The popup plays first and the blocking vfx after it; blocking ends only when the
            // callback given to CreateTutorialPopupVfx calls StopBlocking, so the turn-start draw
            // waits for it.
            System.Func<SkillProcessor, VfxBase> CreatePopupAndBlockingVfx = skillProcessor =>
            {
                var vfxBase = SequentialVfxPlayer.Create();
                var blockingVfx = new BlockingVfx();
                vfxBase.Register(CreateTutorialPopupVfx(0.0f, () =>
                {
                    blockingVfx.StopBlocking();
                }));
                vfxBase.Register(blockingVfx);
                return vfxBase;

            };
            turn2PopUpAction.OnBecomeCurrentAction += () =>
            {

                // Subscribed while this step is current and removed when it succeeds, so later
                // turn starts do not show the popup again.
                BattlePlayer.OnTurnStartBeforeDraw += CreatePopupAndBlockingVfx;

            };
            turn2PopUpAction.OnActionSuccess += () =>
            {
                BattlePlayer.OnTurnStartBeforeDraw -= CreatePopupAndBlockingVfx;
            };

            var turn2StartActions = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
            turn2StartActions.OnBecomeCurrentAction += () =>
            {
                DisplayTutorialPopup(0.0f);
            };
            // Hands control to the player: the turn-end button is unlocked and enabled, its pulse
            // effect refreshed, the skip button shown, and canPlayerStartActing set for the touch
            // control.
            turn2StartActions.OnActionSuccess += () =>
            {
                TurnEndButtonUI turnEndButtonUI = BattlePlayer.PlayerBattleView.TurnEndButtonUI;
                turnEndButtonUI._isButtonForcedOff = false;
                turnEndButtonUI.EnableButton();
                BattlePlayer.PlayerBattleView.UpdateTurnEndPulseEffect();
                TutoSkipBtn.gameObject.SetActive(true);

                canPlayerStartActing = true;
            };



            var turn2BattleEndActions = turnOneActions.Enqueue(new TutorialAction(TutorialAction.ActionType.POPUP));
            // Destroying the enemy class by damage runs DisableSkipAndCloseCurrentDialog, and a
            // win runs it too before showing the rewards popup with a 4.5f argument.
            turn2BattleEndActions.OnBecomeCurrentAction += () =>
            {
                ((ClassBattleCardBase)BattleEnemy.Class).OnDamageDestroy += DisableSkipAndCloseCurrentDialog;

                OnWin += () =>
                {
                    DisableSkipAndCloseCurrentDialog();
                    DisplayTutorialRewardsPopup(4.5f);
                };




            };


            playerActions.Enqueue(new TutorialSingleTurnActions(turnOneActions.Queue));



            return playerActions;
        }


    }
}
