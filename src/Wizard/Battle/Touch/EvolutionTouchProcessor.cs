// The evolution drag: an arrow from the evolution points to the finger; releasing it on a follower that can evolve selects it, then it evolves at once or after the confirming tap (EvolutionDecideTouchProcessor).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch
{
	/// <summary>
	/// Start draws the arrow and shows the message, Update follows the finger until CheckIsEnd
	/// returns true, and End either cancels, evolves at once, or hands back the confirming
	/// processor as the next one.
	/// </summary>
	public class EvolutionTouchProcessor : ITouchProcessor
	{
		protected readonly BattleMgrBase _battleMgr;
		protected readonly BattlePlayer _battlePlayer;
		protected readonly InputMgr _inputMgr;
		protected readonly IBattleResourceMgr _resourceMgr;
		// Started from the detail panel's evolve button (the arrow starts at the shown card) instead of the evolution points.
		protected readonly bool _isDetailEvolution;
		/// <summary>
		/// This is the selectable follower under the finger at the last Update, and it is the card
		/// that End acts on.
		/// </summary>
		private BattleCardBase _focusedCard;
		/// <summary>
		/// Once this is set, Update does nothing, CheckIsEnd reports the end, and End cancels.
		/// </summary>
		private bool _isStopSelect;

		public event Func<BattleCardBase, VfxBase> OnFocusTarget;
		public event Func<BattleCardBase, VfxBase> OnUnfocusTarget;
		public event Func<BattleCardBase, VfxBase> OnSelectTarget;
		public event Func<VfxBase> OnAfterSelectTarget;
		public event Action OnNotSelectTarget;

		public EvolutionTouchProcessor(BattleMgrBase battleMgr, InputMgr inputMgr, IBattleResourceMgr resourceMgr, bool isDetailEvolution = false)
		{
			_battleMgr = battleMgr;
			_battlePlayer = battleMgr.BattlePlayer;
			_inputMgr = inputMgr;
			_resourceMgr = resourceMgr;
			_isDetailEvolution = isDetailEvolution;
		}

		// Ends the drag without a selection (the turn passed, or evolving is no longer allowed).
		public void SetStopSelectFlag()
		{
			_isStopSelect = true;
		}

		public virtual VfxBase Start()
		{
			var view = _battlePlayer.PlayerBattleView;
			GameObject startObject = null;
			// Without a shown detail card the arrow starts at the evolution points icon; if there
			// is no icon either, no arrow is drawn but the message still shows.
			if (_isDetailEvolution && view.GetDetailCard() != null && view.GetDetailCard().BattleCardView != null)
			{
				startObject = view.GetDetailCard().BattleCardView.CardWrapObject;
			}
			else if (view.EpPanel != null)
			{
				startObject = view.EpIcon;
			}
			if (startObject != null)
			{
				view.DragArrowStart(_battleMgr, startObject, _battleMgr._attackArrowHead);
			}
			return new EvolutionShowMessageVfx();
		}

		public virtual VfxBase Update(float dt, Camera camera)
		{
			if (_isStopSelect || camera == null)
			{
				return NullVfx.GetInstance();
			}
			Vector3 mouse = Input.mousePosition;
			// The arrow head follows the finger, placed 2 units in front of the camera.
			_battlePlayer.PlayerBattleView.DragArrow(_battleMgr, _battleMgr._attackArrowHead, camera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 2f)));

			var touched = FindTouchedTarget(camera);
			// Focus effects run only when the card under the finger changes, including the change
			// to or from no card.
			if (touched == _focusedCard)
			{
				return NullVfx.GetInstance();
			}
			var result = SequentialVfxPlayer.Create();
			if (_focusedCard != null)
			{
				result.Register(OnUnfocusTarget.GetAllFuncVfxResults(_focusedCard));
			}
			if (touched != null)
			{
				result.Register(OnFocusTarget.GetAllFuncVfxResults(touched));
			}
			_focusedCard = touched;
			return result;
		}

		public virtual VfxWith<ITouchProcessor> End()
		{
			var target = _focusedCard;
			_focusedCard = null;
			// CanSelect is checked again at release, so a follower that stopped qualifying after
			// it was focused is not evolved.
			if (_isStopSelect || target == null || !CanSelect(target))
			{
				var cancel = ParallelVfxPlayer.Create();
				if (target != null)
				{
					cancel.Register(OnUnfocusTarget.GetAllFuncVfxResults(target));
				}
				if (OnNotSelectTarget != null)
				{
					OnNotSelectTarget();
				}
				cancel.Register(new EvolutionHideMessageVfx(_resourceMgr));
				// A null next processor ends the evolution input.
				return new VfxWith<ITouchProcessor>(cancel, null);
			}

			var result = SequentialVfxPlayer.Create();
			result.Register(OnSelectTarget.GetAllFuncVfxResults(target));
			result.Register(OnAfterSelectTarget.GetAllFuncVfxResults());
			// With the confirm setting on, nothing evolves here; the decide processor evolves
			// later, and its OnEnd clears the focus and the detail panel.
			if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.CONFIRM_EVOLVE))
			{
				// The selected follower waits for the confirming tap.
				var decide = new EvolutionDecideTouchProcessor(_battleMgr, _battlePlayer, _battleMgr.OperateMgr, target,
					_battleMgr.BackGround.SetShaderGlobalColorBG, _inputMgr, _resourceMgr);
				decide.OnEnd += card => ParallelVfxPlayer.Create(
					new StopEvolutionTargetFocasVfx(card.BattleCardView.GameObject),
					InstantVfx.Create(() => _battlePlayer.PlayerBattleView.HideDetailPanel()));
				return new VfxWith<ITouchProcessor>(result, decide);
			}
			result.Register(new StopEvolutionTargetFocasVfx(target.BattleCardView.GameObject));
			result.Register(InstantVfx.Create(() => _battlePlayer.PlayerBattleView.HideDetailPanel()));
			result.Register(new EvolutionHideMessageVfx(_resourceMgr));
			// The evolution is queued on the battle's effect queue, separate from the returned UI
			// effects.
			_battleMgr.VfxMgr.RegisterSequentialVfx(_battleMgr.OperateMgr.Evolution(target, true, false));
			return new VfxWith<ITouchProcessor>(result, null);
		}

		public virtual bool CheckIsEnd()
		{
			// Releasing the press ends the drag as well as the stop flag does.
			return _isStopSelect || !_inputMgr.IsPress();
		}

		protected virtual bool CanSelect(BattleCardBase target)
		{
			// The target must be the player's own follower, the battle must allow it to evolve,
			// and the card's own evolve conditions must hold.
			return target.IsPlayer && _battleMgr.CanEvolve(target) && target.AreCanEvolveConditionsFulfilled;
		}

		private BattleCardBase FindTouchedTarget(Camera camera)
		{
			// Only followers with a view and a collider that pass CanSelect can be focused.
			var candidates = _battlePlayer.InPlayCards.Where(c => c.BattleCardView != null && c.BattleCardView.Collider != null && CanSelect(c)).ToList();
			var touchedObject = OldTouchControl.FindTouchPositionObject(candidates.Select(c => c.BattleCardView.Collider.gameObject), camera);
			if (touchedObject == null)
			{
				return null;
			}
			// The touched collider object is mapped back to its card.
			return candidates.FirstOrDefault(c => c.BattleCardView.Collider.gameObject == touchedObject);
		}
	}
}
