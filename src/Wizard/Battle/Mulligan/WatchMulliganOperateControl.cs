/*
 * Mulligan control for watching: cards can be dragged but never moved or swapped, and
 * SetCardDragable and ChangeCardSide do nothing. Only the player's first draw cards are draggable,
 * plus the opponent's when the user is an admin.
 */
using System.Collections.Generic;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
    public class WatchMulliganOperateControl : MulliganOperateControl
    {
		private List<BattleCardBase> _opponentFirstDrawCard;

		public WatchMulliganOperateControl(PlayerMulliganCtrl playerMulliganCtrl, OpponentMulliganCtrl opponentMulliganCtrl) : base(playerMulliganCtrl)
		{
            // The opponent's first draw list is read once, here.
            _opponentFirstDrawCard = opponentMulliganCtrl.GetFirstDrawList();
		}

        protected override bool IsCardDraggable(BattleCardBase hitCard)
        {
			if (GameMgr.GetIns().IsAdmin)
			{
                return PlayerFirstDrawCards.Contains(hitCard) || _opponentFirstDrawCard.Contains(hitCard);
			}

            return PlayerFirstDrawCards.Contains(hitCard);
        }

        protected override bool CanMoveCard()
        {
            return false;
        }

        protected override VfxBase ChangeCardSide()
        {
            return NullVfx.GetInstance();
        }

        protected override void SetCardDragable()
        {
        }
    }
}
