// One touch while the player picks a skill target: follows which selectable card is under the finger and, on release over one, selects it for the acting card.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch
{
	public class SkillTargetSelectTouchProcessor : ITouchProcessor
	{
		protected readonly BattleMgrBase _battleMgr;
		protected readonly OperateMgr _operateMgr;
		protected readonly BattleCardBase _actingCard;
		/// <summary>
		/// This is a copy of the given targets; a null set gives an empty list, in which case
		/// nothing can be focused or selected.
		/// </summary>
		protected readonly List<BattleCardBase> _targetCards;
		protected readonly InputMgr _inputMgr;
		private BattleCardBase _focusedCard;

		public event Func<BattleCardBase, BattleCardBase, VfxBase> OnFocusTarget;
		public event Func<VfxBase> OnUnfocusTarget;
		public event Action OnEnd;

		public SkillTargetSelectTouchProcessor(BattleMgrBase battleMgr, OperateMgr operateMgr, BattleCardBase actingCard, IEnumerable<BattleCardBase> targetCards, InputMgr inputMgr)
		{
			_battleMgr = battleMgr;
			_operateMgr = operateMgr;
			_actingCard = actingCard;
			_targetCards = (targetCards == null) ? new List<BattleCardBase>() : targetCards.ToList();
			_inputMgr = inputMgr;
		}

		public virtual VfxBase Start()
		{
			return NullVfx.GetInstance();
		}

		public virtual VfxBase Update(float dt, Camera camera)
		{
			var touched = FindTouchedTarget(camera);
			// Focus effects fire only when the card under the finger changes.
			if (touched == _focusedCard)
			{
				return NullVfx.GetInstance();
			}
			var result = SequentialVfxPlayer.Create();
			if (_focusedCard != null)
			{
				// Unlike the evolution drag, the unfocus handlers receive no card.
				result.Register(OnUnfocusTarget.GetAllFuncVfxResults());
			}
			if (touched != null)
			{
				result.Register(OnFocusTarget.GetAllFuncVfxResults(_actingCard, touched));
			}
			_focusedCard = touched;
			return result;
		}

		// Released over a selectable card: the selection mode ends and the skill acts on it; otherwise the player keeps choosing.
		public virtual VfxWith<ITouchProcessor> End()
		{
			var result = ParallelVfxPlayer.Create();
			var target = _focusedCard;
			if (target != null)
			{
				result.Register(OnUnfocusTarget.GetAllFuncVfxResults());
				_focusedCard = null;
			}
			// A listed card can be focused even when its conditions fail; selecting it also needs
			// CanSelect.
			if (target != null && CanSelect(target))
			{
				var view = _battleMgr.BattlePlayer.PlayerBattleView;
				if (view != null)
				{
					view.StopShowSelect(_actingCard, true, false);
				}
				// The third argument true marks this as the player's selection; the replay passes
				// the recorded side in the same position.
				_battleMgr.VfxMgr.RegisterSequentialVfx(_operateMgr.BattleCardSelect(_actingCard, target, true));
				if (OnEnd != null)
				{
					OnEnd();
				}
			}
			return new VfxWith<ITouchProcessor>(result, null);
		}

		public virtual bool CheckIsEnd()
		{
			// Only the press ending can end this processor; there is no stop flag here.
			return !_inputMgr.IsPress();
		}

		protected virtual bool CanSelect(BattleCardBase target)
		{
			return _targetCards.Contains(target) && target.AreCanBeSelectedConditionsFulfilled;
		}

		private BattleCardBase FindTouchedTarget(Camera camera)
		{
			// With no camera nothing counts as touched, so the next change clears the current
			// focus.
			if (camera == null)
			{
				return null;
			}
			var candidates = _targetCards.Where(c => c.BattleCardView != null && c.BattleCardView.Collider != null).ToList();
			var touchedObject = OldTouchControl.FindTouchPositionObject(candidates.Select(c => c.BattleCardView.Collider.gameObject), camera);
			if (touchedObject == null)
			{
				return null;
			}
			return candidates.FirstOrDefault(c => c.BattleCardView.Collider.gameObject == touchedObject);
		}
	}
}
