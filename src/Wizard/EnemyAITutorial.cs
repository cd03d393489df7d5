/*
 * Drives a scripted tutorial opponent. Each ExecuteEnemyAI call dequeues one turn's action list
 * and runs it in a coroutine, one action at a time. Before each step the coroutine waits until the
 * battle is not in its result state, sequential effects have ended and no popup is open. Actions
 * find cards by base card ID in the enemy hand, the enemy field or the player's side, then queue
 * the effect the operation returns. The field currentAction is shared: SelectSkillTarget reads its
 * second target ID when the engine asks for a target. Setup, mulligan and evaluation members do
 * nothing and return neutral values.
 */
using System.Linq;
using UnityEngine;
using static Cute.Toolbox;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Tutorial;

namespace Wizard
{

    public class EnemyAITutorial : IEnemyAI
    {
        BattleMgrBase m_BtlMgrIns;

        /// <summary>
        /// Holds one entry per enemy turn, consumed in order; once it is empty, later turns run no
        /// actions and simply end.
        /// </summary>
        System.Collections.Generic.Queue<TutorialSingleTurnActions> actionQueue;
        /// <summary>
        /// Set before each action runs and read later by SelectSkillTarget; it becomes null once
        /// the turn's actions run out.
        /// </summary>
        TutorialAction currentAction;
        /// <summary>
        /// True while a popup action waits for its success callback; the turn loop pauses for as
        /// long as it stays true.
        /// </summary>
        bool isShowingPopup = false;
        // Set when the battle is over; the running turn stops without further actions or a turn end.
        bool isStopped = false;

        public EnemyAITutorial(System.Collections.Generic.Queue<TutorialSingleTurnActions> actionQueue)
        {
            // The battle manager is looked up once here and cached for every later call.
            this.m_BtlMgrIns = BattleMgrBase.GetIns();
            this.actionQueue = actionQueue;
        }

        public bool SetUpBattleState(int classID, AI_LOGIC_LV logicLv, string deckName, string styleName, string emoteName)
        {
            return true;
        }

        public IAIEmoteCtrl EmoteCtrl()
        {
            // A new AIEmoteCtrlNull is created on every call; no instance is kept.
            return new AIEmoteCtrlNull();
        }

        public void ExecuteEnemyAI(bool useWait)
        {
            // Returns at once; the turn plays out later inside the coroutine, which also ends the
            // turn.
            BattleCoroutine.GetInstance().StartCoroutine(ExecuteCurrentTurnActions());
        }

        public void StopEnemyAI()
        {
            isStopped = true;
        }

        public void InitOnGame(BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
        {
            return;
        }

        public void Mulligan(System.Collections.Generic.IList<BattleCardBase> dstList, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
        {
            return;
        }

        public void SelectSkillTarget(BattleCardBase actCard, SkillBase skill, System.Collections.Generic.IEnumerable<BattleCardBase> selectableCards)
        {
            // Player cards are listed first, so if a target ID exists on both sides, the player's
            // card is chosen.
            var allCards = m_BtlMgrIns.BattlePlayer.ClassAndInPlayCardList.Concat(m_BtlMgrIns.BattleEnemy.ClassAndInPlayCardList);

            BattleCardBase selectCard = allCards.FirstOrDefault(c => c.BaseParameter.BaseCardId == currentAction.targetCardID2);
            // When no card matches, nothing is selected and no effect is queued.
            if (selectCard != null)
            {
                // Waits 0.2 s, then performs the selection inside an instant effect, so
                // BattleCardSelect runs when the effect plays rather than when this method is
                // called.
                var seqVfx = SequentialVfxPlayer.Create(
                    WaitVfx.Create(0.2f),
                    InstantVfx.Create(() =>
                    {
                        VfxBase vCardSelect = m_BtlMgrIns.OperateMgr.BattleCardSelect(actCard, selectCard, false);
                        m_BtlMgrIns.VfxMgr.RegisterSequentialVfx(vCardSelect);
                    }
                ));
                ImmediateVfxMgr.GetInstance().Register(seqVfx);
            }
        }

        public float CalcFieldAdvantage()
        {
            return 0f;
        }

        public float Atk_EvaluateBattleCard(BattleCardBase card, bool useStyle)
        {
            return 0f;
        }

        public float Atk_EvaluateBattleCardOnErase(BattleCardBase card)
        {
            return 0f;
        }

        public float Atk_EvaluateBattleCardOnReturn(BattleCardBase card, int restPp)
        {
            return 0f;
        }

        System.Collections.IEnumerator ExecuteCurrentTurnActions()
        {
            // Dequeued once per turn; when the queue is empty this is null and the loop stops on
            // its first pass.
            TutorialSingleTurnActions currentTurnActions = GetCurrentTurnActions();

            // The wait objects are built once and reused on every pass.
            var shortWait = new WaitForSeconds(0.5f);
            var longWait = new WaitForSeconds(2.5f);
            while (true)
            {
                // Each pass waits 0.5 s and then skips the step while a result is shown, effects
                // are still playing or a popup is open, so an action starts only after the
                // previous action's effects have ended.
                yield return shortWait;
                if (isStopped) yield break;
                if (m_BtlMgrIns.GetState() == BattleMgrBase.STATE_TYPE.RESULT) continue;
                if (!m_BtlMgrIns.VfxMgr.IsEnd) continue;
                if (isShowingPopup) continue;

                // A false return means there are no actions, or none left, and the loop ends.
                if (!ExecuteSingleTutorialAction(currentTurnActions)) break;
            }

            // Even a turn with no actions ends this way; an empty queue, for example, gives 0.5 s
            // plus 2.5 s and then ends the turn.
            yield return longWait;
            if (isStopped) yield break;
            m_BtlMgrIns.OperateMgr.TurnEndOperation(isPlayer: false);
        }

        TutorialSingleTurnActions GetCurrentTurnActions()
        {
            if (actionQueue.Count <= 0) return null;
            return actionQueue.Dequeue();
        }

        bool ExecuteSingleTutorialAction(TutorialSingleTurnActions currentTurnActions)
        {
            if (currentTurnActions == null) return false;

            // Advances through the turn's actions and keeps the result in currentAction so that
            // SelectSkillTarget can read it.
            currentAction = currentTurnActions.GetNextAction();
            if (currentAction == null)
            {
                // これ以上実行するアクションはない
                return false;
            }

            switch (currentAction.actionType)
            {
                case TutorialAction.ActionType.ATTACK:
                    {
                        ExecuteAction_Attack(currentAction);
                        break;
                    }
                case TutorialAction.ActionType.PLAY:
                    {
                        ExecuteAction_Play(currentAction);
                        break;
                    }
                case TutorialAction.ActionType.EVOLVE:
                    {
                        ExecuteAction_Evolve(currentAction);
                        break;
                    }
                case TutorialAction.ActionType.POPUP:
                    {
                        ExecuteAction_Popup(currentAction);
                        break;
                    }
                // An unknown action type is used up with no effect, and the loop goes on to the
                // next action.
                default:
                    break;
            }

            return true; // 未実行のチュートリアルアクションが残っているため、処理を続けます
        }

        void ExecuteAction_Play(TutorialAction currentAction)
        {
            // Takes the first matching card in the hand, so with duplicates the earliest card in
            // the list is played.
            var card = m_BtlMgrIns.BattleEnemy.HandCardList.FirstOrDefault(c => c.BaseParameter.BaseCardId == currentAction.targetCardID1);
            if (card == null) {
                DebugManager.Log("Invalid Tutorial Action: Could not find card with ID " + currentAction.targetCardID1 + " in enemy hand to play, skipping enemy turn.", Cute.DebugManager.LOG_LEVEL.VERY_HIGH2);
                // A missing card only logs and returns; the loop still goes on to the next action.
                return;
            }

            VfxBase vCard = m_BtlMgrIns.OperateMgr.SetCard(card, isPlayer: false);
            m_BtlMgrIns.VfxMgr.RegisterSequentialVfx(vCard);
        }

        void ExecuteAction_Attack(TutorialAction currentAction)
        {
            // The attacker is looked for only among the enemy's in-play cards, while the target
            // may also be the player's class card.
            var initiatorCard = m_BtlMgrIns.BattleEnemy.InPlayCards.FirstOrDefault(c => c.BaseParameter.BaseCardId == currentAction.targetCardID1);
            if (initiatorCard == null) {
                DebugManager.Log("Invalid Tutorial Action: Could not find attack initiator card with ID " + currentAction.targetCardID1 + " in enemy field, skipping enemy turn.", Cute.DebugManager.LOG_LEVEL.VERY_HIGH2);
                return;
            }

            var targetCard = m_BtlMgrIns.BattlePlayer.ClassAndInPlayCardList.FirstOrDefault(c => c.BaseParameter.BaseCardId == currentAction.targetCardID2);
            if (targetCard == null) {
                DebugManager.Log("Invalid Tutorial Action: Could not find attack receiver card with ID " + currentAction.targetCardID2 + " in player field, skipping enemy turn.", Cute.DebugManager.LOG_LEVEL.VERY_HIGH2);
                return;
            }

            VfxBase vAtk = m_BtlMgrIns.OperateMgr.Attack(initiatorCard, targetCard, isPlayer: false);
            m_BtlMgrIns.VfxMgr.RegisterSequentialVfx(vAtk);
        }

        void ExecuteAction_Evolve(TutorialAction currentAction)
        {
            // The card to evolve is looked for on the enemy field, not in the hand.
            var card = m_BtlMgrIns.BattleEnemy.InPlayCards.FirstOrDefault(c => c.BaseParameter.BaseCardId == currentAction.targetCardID1);
            if (card == null) {
                DebugManager.Log("Invalid Tutorial Action: Could not find card with ID " + currentAction.targetCardID1 + " in enemy field to evolve, skipping enemy turn.", Cute.DebugManager.LOG_LEVEL.VERY_HIGH2);
                return;
            }

            VfxBase vEvolve = m_BtlMgrIns.OperateMgr.Evolution(card, false, false);
            m_BtlMgrIns.VfxMgr.RegisterSequentialVfx(vEvolve);
        }

        void ExecuteAction_Popup(TutorialAction currentAction)
        {
            // The flag is set before the action's event fires, so the turn loop holds until the
            // success handler clears it.
            isShowingPopup = true;
            // A new handler is added every time this runs and is not removed here.
            currentAction.OnActionSuccess += () =>
            {
                isShowingPopup = false;
            };

            Cute.EventExtension.Call(currentAction.OnBecomeCurrentAction);

            // The popup's effects are queued as well, so the loop also waits for them to end.
            VfxBase popupVfx = currentAction.OnBecomeCurrentActionFunc.GetAllFuncVfxResults();
            m_BtlMgrIns.VfxMgr.RegisterSequentialVfx(popupVfx);
        }
    }
}
