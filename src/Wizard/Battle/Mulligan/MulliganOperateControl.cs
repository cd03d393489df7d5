// Stands for the player's mulligan operations: dragging an opening-hand card to give it back or keep it again.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Mulligan
{
	public class MulliganOperateControl
	{
		protected readonly PlayerMulliganCtrl m_MulliganCtrl;
		protected readonly PlayerMulliganView m_MulliganView;
		private readonly HashSet<BattleCardBase> _abandoned = new HashSet<BattleCardBase>();
		private readonly HashSet<BattleCardBase> _draggable = new HashSet<BattleCardBase>();
		private BattleCardBase _draggedCard;

		public MulliganOperateControl(PlayerMulliganCtrl mulliganCtrl)
		{
			m_MulliganCtrl = mulliganCtrl;
			m_MulliganView = new PlayerMulliganView(BattleMgrBase.GetIns().m_MulliganMgr.GetMulliganInfo());
			SetCardDragable();
		}

		protected List<BattleCardBase> PlayerFirstDrawCards
		{
			get { return m_MulliganCtrl.GetFirstDrawList(); }
		}

		protected virtual bool IsCardDraggable(BattleCardBase hitCard)
		{
			return _draggable.Contains(hitCard);
		}

		protected virtual bool CanMoveCard()
		{
			return true;
		}

		protected virtual void SetCardDragable()
		{
			_draggable.Clear();
			_draggable.UnionWith(PlayerFirstDrawCards);
		}

		// The dragged card changes side: kept cards go to the give-back zone and back again.
		protected virtual VfxBase ChangeCardSide()
		{
			bool toAbandon = !_abandoned.Remove(_draggedCard);
			if (toAbandon)
			{
				_abandoned.Add(_draggedCard);
			}
			return m_MulliganCtrl.MoveCardToStaticPosition(_draggedCard, PlayerFirstDrawCards.IndexOf(_draggedCard), toAbandon);
		}

		public bool StartDrag(BattleCardBase card)
		{
			if (card == null || !IsCardDraggable(card))
			{
				return false;
			}
			_draggedCard = card;
			m_MulliganView.DragStart();
			return true;
		}

		// The finger: pressed on an opening-hand card it drags the card; lifted past the drag distance (up to the give-back zone,
		// or down again), the card changes side.
		public VfxBase Update(Camera camera)
		{
			InputMgr input = GameMgr.InputMgrIns();
			if (input.IsDown())
			{
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				BattlePlayerBase player = BattleMgrBase.GetIns().BattlePlayer;
				StartDrag(Physics.RaycastAll(ray.origin, ray.direction, Mathf.Infinity).OrderBy(h => h.distance)
					.Select(h => player.FindCardFromGameObject(h.collider.transform.parent.gameObject)).FirstOrDefault(c => c != null));
			}
			else if (input.IsUp())
			{
				return EndDrag(Mathf.Abs(input.GetPos().y - input.GetFirstPos().y) >= DragDistance);
			}
			return NullVfx.GetInstance();
		}

		private const float DragDistance = 40f;

		// The drag ends: over the other zone the card changes side, else the drag is cancelled.
		public VfxBase EndDrag(bool droppedOnOtherSide)
		{
			if (_draggedCard == null)
			{
				return NullVfx.GetInstance();
			}
			VfxBase vfx;
			if (droppedOnOtherSide && CanMoveCard())
			{
				vfx = SequentialVfxPlayer.Create(ChangeCardSide(), m_MulliganView.DragSuccess());
			}
			else
			{
				m_MulliganView.DragCancel();
				vfx = NullVfx.GetInstance();
			}
			_draggedCard = null;
			return vfx;
		}
	}
}
