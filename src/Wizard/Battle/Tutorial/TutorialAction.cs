/*
 * Describes one scripted tutorial step: its kind, up to two target card base IDs, and the
 * callbacks the battle manager fires as the step becomes current, starts, succeeds or is
 * cancelled. When the step becomes current, SetupTargetCards runs first and turns the IDs into the
 * GameObjects of matching cards, looking in the zone that suits the step's kind.
 */
using System;
using UnityEngine;
using System.Linq;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Tutorial
{
	public class TutorialAction
	{
		public enum ActionType
		{
			ATTACK,
			PLAY,
			MULLIGAN_DRAG,
			MULLIGAN_SUBMIT,
			EVOLVE_DRAG,
            EVOLVE_OPEN_DIALOGUE,
			EVOLVE,
			SELECT_SELF,
			SELECT_ENEMY,
			OPEN_DETAIL,
			POPUP,
			WAIT,
			NO_ACTION
		};



        public ActionType actionType { get; private set; }

        public int targetCardID1;
        public int targetCardID2;
        public GameObject targetCardObject1;
        public GameObject targetCardObject2;
        public Func<VfxBase> OnBecomeCurrentActionFunc;
        public Action OnBecomeCurrentAction;
        public Action OnActionSuccess;
        public Action OnActionStart;
        public Action OnActionCancel;
        /// <summary>
        /// IDs default to -1 for steps without a card. SetupTargetCards is added to
        /// OnBecomeCurrentAction here, before any handler a caller adds, so delegate order runs the
        /// target lookup ahead of those handlers.
        /// </summary>
        public TutorialAction(ActionType actionType, int targetCardID1 = -1, int targetCardID2 = -1)
        {
            this.actionType = actionType;
            this.targetCardID1 = targetCardID1;
            this.targetCardID2 = targetCardID2;
            this.targetCardObject1 = null;
            this.targetCardObject2 = null;
            this.OnBecomeCurrentAction += SetupTargetCards;
        }


        /// <summary>
        /// Each lookup takes the first card whose base ID matches. With no match the stored
        /// GameObject is left unchanged, which is null unless an earlier call found a card.
        /// </summary>
        public void SetupTargetCards()
        {
            BattleCardBase targetCard1 = null;
            BattleCardBase targetCard2 = null;
            var battlePlayer = BattleMgrBase.GetIns().BattlePlayer;
            var battleEnemy = BattleMgrBase.GetIns().BattleEnemy;
            switch (actionType)
            {
                case ActionType.ATTACK:
                    // An attack needs a player card in play that can attack now, plus a target
                    // among the enemy's class and in-play cards; only this case fills the second
                    // target.
                    targetCard1 = battlePlayer.InPlayCards.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1 && card.Attackable);
                    targetCard2 = battleEnemy.ClassAndInPlayCardList.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID2);

                    break;
                case ActionType.PLAY:
                    targetCard1 = battlePlayer.HandCardList.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1);

                    break;
                case ActionType.SELECT_SELF:
                    targetCard1 = battlePlayer.ClassAndInPlayCardList.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1);
                    break;
                case ActionType.SELECT_ENEMY:
                    targetCard1 = battleEnemy.ClassAndInPlayCardList.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1);
                    break;
                case ActionType.EVOLVE_DRAG:
                case ActionType.EVOLVE_OPEN_DIALOGUE:
                case ActionType.EVOLVE:
                case ActionType.OPEN_DETAIL:
                    targetCard1 = battlePlayer.InPlayCards.FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1);
                    break;
                case ActionType.MULLIGAN_DRAG:
                    // Mulligan drags look in the player's first draw list.
                    var playerMulliganCtrl = BattleMgrBase.GetIns().m_MulliganMgr.PlayerMlgCtrl;
                    targetCard1 = playerMulliganCtrl.GetFirstDrawList().FirstOrDefault(card => card.BaseParameter.BaseCardId == targetCardID1);

                    break;
                // These kinds have no card to find, so the stored objects keep their earlier
                // values.
                case ActionType.MULLIGAN_SUBMIT:
                case ActionType.POPUP:
                case ActionType.WAIT:
                case ActionType.NO_ACTION:
                    break;
                default:
                    break;
            }

            if (targetCard1 != null)
            {
                targetCardObject1 = targetCard1.BattleCardView.GameObject;
            }
            if (targetCard2 != null)
            {
                targetCardObject2 = targetCard2.BattleCardView.GameObject;
            }
        }




    }
	
} // namespace Wizard.Battle.Tutorial
