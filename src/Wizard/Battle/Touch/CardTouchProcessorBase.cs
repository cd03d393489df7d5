/*
 * Tracks one touch that starts on a card and ends on an opposing target. Start fires OnTouchStart
 * and closes the detail panel. Update runs each frame and follows which candidate collider is
 * under the touch. After CheckIsEnd reports the release, End picks the card under the last tracked
 * object; its result never chains a further processor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cute;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch {
	/// <summary>
	/// カードに対するタッチ処理の基底クラス
	/// </summary>
	public class CardTouchProcessorBase : ITouchProcessor {
		protected readonly BattleMgrBase _battleMgr;
		protected readonly BattlePlayer _battlePlayer;
		protected readonly BattleCardBase _firstTouchCard;
		/// <summary>
		/// Candidates that Update hit-tests; it is never assigned here, so it must be set before
		/// the first Update.
		/// </summary>
		protected IEnumerable<BattleCardBase> _targetCards;
		/// <summary>
		/// Collider object found in the previous Update; End resolves the selected target from it.
		/// </summary>
		protected GameObject _lastFocusedObject;
		protected BattleCardBase _lastFocusedCard;
		protected InputMgr _inputMgr;

		public event Action OnTouchStart;
		public event Func<BattleCardBase, VfxBase> OnFocusTarget;
		public event Func<BattleCardBase, VfxBase> OnUnfocusTarget;
		public event Func<BattleCardBase, VfxBase> OnSelectTarget;
		public event Action<BattleCardBase> OnNotSelectTarget;

		public CardTouchProcessorBase(BattleMgrBase battleMgr, BattleCardBase touchCard, InputMgr inputMgr) {
			_battleMgr = battleMgr;
			_battlePlayer = battleMgr.BattlePlayer;
			_firstTouchCard = touchCard;
			_inputMgr = inputMgr;
			this.SetupTouchProcessorEvents();
		}

		/// <summary>
		/// タッチ処理の開始処理
		/// </summary>
		public virtual VfxBase Start() {
			if (OnTouchStart != null) {
				OnTouchStart.Call();
			}

			_battlePlayer.PlayerBattleView.HideDetailPanel();

			return NullVfx.GetInstance();
		}
		
		/// <summary>
		/// タッチ処理の更新処理
		/// </summary>
		public virtual VfxBase Update(float dt, Camera camera) {
			// Candidates are given as collider objects because the object found is matched against
			// enemy colliders by reference below.
			var allTargetObjects = _targetCards.Select(s => s.BattleCardView.Collider.gameObject);
			var currentFocusedObject = OldTouchControl.FindTouchPositionObject(allTargetObjects, camera);
			VfxBase result = NullVfx.GetInstance();

			// Effects are built only when the touch moves onto a different object; staying on the
			// same object yields NullVfx.
			if (currentFocusedObject != null && _lastFocusedObject != currentFocusedObject) {
				var focused = _battleMgr.BattleEnemy.ClassAndInPlayCardList.SingleOrDefault(c => c.BattleCardView.Collider.gameObject == currentFocusedObject);
				// A card flagged IsPlayer is never focused, and returning here skips the
				// _lastFocusedObject update, so the same object is checked again next frame.
				if (focused.IsPlayer) {
					return NullVfx.GetInstance();
				}
				// The previous card's unfocus effects play before the new card's focus effects;
				// moving from enemy card A to B unfocuses A, then focuses B.
				result = SequentialVfxPlayer.Create(
					OnUnfocusTarget.GetAllFuncVfxResults(_lastFocusedCard),
					OnFocusTarget.GetAllFuncVfxResults(focused)
				);
				_lastFocusedCard = focused;
			} else if (currentFocusedObject == null) {
				result = OnUnfocusTarget.GetAllFuncVfxResults(_lastFocusedCard);
				_lastFocusedCard = null;
			}

			_lastFocusedObject = currentFocusedObject;
			return result;
		}

		/// <summary>
		/// オブジェクトからBattleCardを取得する
		/// </summary>
		private BattleCardBase GetBattleCardFromObject(GameObject cardObject) {
			return _battlePlayer.InPlayCards.SingleOrDefault(c => c.BattleCardView.CardWrapObject == cardObject);
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public virtual VfxWith<ITouchProcessor> End() {
			var availableTarget = _battleMgr.BattleEnemy.ClassAndInPlayCardList.SingleOrDefault(c => c.BattleCardView.Collider.gameObject == _lastFocusedObject);

			// A release over nothing, or over the starting card itself, counts as no selection and
			// is reported with the starting card.
			if (availableTarget == null || availableTarget == _firstTouchCard) {
				OnNotSelectTarget.Call(_firstTouchCard);
				return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null);
			}


			return new VfxWith<ITouchProcessor>(OnSelectTarget.GetAllFuncVfxResults(availableTarget), null);
		}

		public virtual bool CheckIsEnd() {
			if (!_inputMgr.IsPress()) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs inside the base constructor, before any subclass constructor body, so subclass
		/// fields are still at their defaults here.
		/// </summary>
		protected virtual void SetupTouchProcessorEvents() { }

		/// <summary>
		/// Wrapped in an InstantVfx so the panel opens when the effect plays, not when this method
		/// is called.
		/// </summary>
		protected VfxBase CreateOpenCardDetailVfx(BattleCardBase targetCard, bool isPlayer) {
			return InstantVfx.Create(() => {
				_battlePlayer.PlayerBattleView.OpenDetailPanel(_battleMgr, _battleMgr.OperateMgr, targetCard, isPlayer);
			});
		}
	}
}
