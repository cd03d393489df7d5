/*
 * Decides whether a touch on a card is a tap or the start of an attack drag. Update does nothing;
 * CheckIsEnd makes the choice. A release within the drag distance marks the detail panel to open.
 * A draggable in-play card of the player's own, moved past that distance, ends the touch early and
 * marks attack entry. End then returns the panel effect, or a new AttackTargetSelectTouchProcessor
 * built from the stored callbacks as the next processor.
 */
using System;
using Cute;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch {
	public class DetailPanelTouchProcessor : CardTouchProcessorBase {
		private readonly InputMgr _InputMgrIns;
		private readonly Func<BattleCardBase, BattleCardBase, VfxBase> _onFocusAttackTarget;
		private readonly Func<VfxBase> _onUnfocusAttackTarget;

		private bool showDetailPanelOnEnd = false;
		private bool isEnteringAttackPhase = false;
		private AttackTargetSelectTouchProcessor attackTargetSelectTouchProcessor;

		public DetailPanelTouchProcessor(BattleMgrBase battleMgr, BattleCardBase touchCard, InputMgr inputMgr, Func<BattleCardBase, BattleCardBase, VfxBase> onFocusAttackTarget, Func<VfxBase> onUnfocusAttackTarget) : base(battleMgr, touchCard, inputMgr) {
			_onFocusAttackTarget = onFocusAttackTarget;
			_onUnfocusAttackTarget = onUnfocusAttackTarget;
		}

		public override VfxBase Start() {
			return base.Start();
		}

		public override VfxBase Update(float dt, UnityEngine.Camera camera) {
			return NullVfx.GetInstance();
		}

		public override VfxWith<ITouchProcessor> End() {
			if (showDetailPanelOnEnd) {
				// The panel is opened from the card owner's side by passing the card's own
				// IsPlayer.
				return new VfxWith<ITouchProcessor>(this.CreateOpenCardDetailVfx(_firstTouchCard, _firstTouchCard.IsPlayer), null);
			}
			if (isEnteringAttackPhase) {
				attackTargetSelectTouchProcessor =
					new AttackTargetSelectTouchProcessor(_battleMgr, _firstTouchCard, _inputMgr, _onFocusAttackTarget, _onUnfocusAttackTarget);
				return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), attackTargetSelectTouchProcessor);
			}

			return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null);
		}

		public override bool CheckIsEnd() {
			if (!_inputMgr.IsPress()) {
				// Decided at release: a short press opens the panel, while a release after
				// dragging past the distance opens nothing.
				showDetailPanelOnEnd = !OldTouchControl.IsOverDragDistanceInPlay(_inputMgr);
				return true;
			}

			if (_firstTouchCard.IsPlayer &&
				OldTouchControl.CanInPlayCardBeDragged(_firstTouchCard, _battlePlayer) &&
				OldTouchControl.IsOverDragDistanceInPlay(_inputMgr)
			) {
				isEnteringAttackPhase = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reaches the attack processor only after End has created it; before that the call has no
		/// effect.
		/// </summary>
		public void StopAttackTarget() {
			if (attackTargetSelectTouchProcessor != null) {
				attackTargetSelectTouchProcessor.stopAttack = true;
			}
		}
	}
}
