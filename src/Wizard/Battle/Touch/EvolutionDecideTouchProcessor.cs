/*
 * Waits for a tap that confirms evolving one card. Update hit-tests only that card's collider,
 * records whether it is under the touch, and marks that it has run. If the turn has passed to the
 * opponent, Update forces an end instead. End fades the global shader colour and fires OnEnd for
 * the card. It then returns the evolution effect, or without a tap on the card it shows or hides
 * the turn-end button, with the evolution alert hidden in parallel.
 */
using System;
using UnityEngine;
using Cute;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
//using Wizard.Utility;
using static Wizard.Master;
using UIChips;

namespace Wizard.Battle.Touch {
	public class EvolutionDecideTouchProcessor : ITouchProcessor {
		private BattleMgrBase _battleMgr;
		private readonly BattlePlayer _battlePlayer;
		private readonly OperateMgr _operateMgr;
		private readonly BattleCardBase _targetCard;
		/// <summary>
		/// A one-element array because FindTouchPositionObject takes a collection of candidates.
		/// </summary>
		private readonly GameObject[] _targetObjects;
		private readonly SetShaderGlobalColorBG _shaderColor;
		private GameObject _lastTouchedObject;
		private InputMgr _inputMgr;
		private IBattleResourceMgr _resourceMgr;
		/// <summary>
		/// Set when Update runs outside the player's turn; makes CheckIsEnd true and makes End hide
		/// the turn-end button.
		/// </summary>
		private bool isForceEnd;
		/// <summary>
		/// True once Update has run during the player's turn, so a press cannot end this processor
		/// before at least one hit test.
		/// </summary>
		private bool IsPassingUpdate;

		public event Func<BattleCardBase, VfxBase> OnEnd;

		public EvolutionDecideTouchProcessor(
			BattleMgrBase battleMgr,
			BattlePlayer battlePlayer,
			OperateMgr operateMgr,
			BattleCardBase targetCard,
			SetShaderGlobalColorBG shaderColor,
			InputMgr inputMgr,
			IBattleResourceMgr resourceMgr) {
			_battleMgr = battleMgr;
			_battlePlayer = battlePlayer;
			_operateMgr = operateMgr;
			_targetCard = targetCard;
			_shaderColor = shaderColor;
			_targetObjects = new GameObject[1] { targetCard.BattleCardView.Collider.gameObject };
			_inputMgr = inputMgr;
			_resourceMgr = resourceMgr;
			IsPassingUpdate = false;
			isForceEnd = false;
		}

		public VfxBase Start() {
			return NullVfx.GetInstance();
		}

		public VfxBase Update(float dt, Camera camera) {
			if (!_battlePlayer.IsSelfTurn) {
				isForceEnd = true;
				// Clearing the object guarantees End takes the no-tap path.
				_lastTouchedObject = null;
				return NullVfx.GetInstance();
			}
			_lastTouchedObject = OldTouchControl.FindTouchPositionObject(_targetObjects, camera);
			IsPassingUpdate = true;
			return NullVfx.GetInstance();
		}

		public VfxWith<ITouchProcessor> End() {
			SequentialVfxPlayer evolution = SequentialVfxPlayer.Create();

			_shaderColor.ChangeGlobalShaderColorFadeOut();
			// 対象オブジェクトがタッチされたときの処理
			if (_lastTouchedObject != null) {
				// OnEnd effects play immediately, while the evolution itself goes into the
				// returned effect.
				_battleMgr.VfxMgr.RegisterImmediateVfx(OnEnd.GetAllFuncVfxResults(_targetCard));
				evolution.Register(_operateMgr.Evolution(_targetCard, _targetCard.IsPlayer, false));
			} else {
				if (!isForceEnd) {
					_battleMgr.VfxMgr.RegisterImmediateVfx(OnEnd.GetAllFuncVfxResults(_targetCard));                   //エンドで進化対象のエフェクトを消す
					// Without a forced end the turn-end button comes back, with
					// CanPlayerEndTurnImmediately passed to ShowBtn.
					_battleMgr.BattlePlayer.PlayerBattleView.TurnEndButtonUI.ShowBtn(_battleMgr.BattlePlayer.PlayerBattleView.CanPlayerEndTurnImmediately);
				} else {
					_battleMgr.VfxMgr.RegisterImmediateVfx(OnEnd.GetAllFuncVfxResults(_targetCard));                   //エンドで進化対象のエフェクトを消す
					_battleMgr.BattlePlayer.PlayerBattleView.TurnEndButtonUI.HideBtn();
				}

			}
			return new VfxWith<ITouchProcessor>(ParallelVfxPlayer.Create(evolution, new EvolutionHideMessageVfx(_resourceMgr)), null);
		}

		public bool CheckIsEnd() {
			// Ends on a press, not a release: the first pressed check after an Update ends it. A
			// forced end ends it regardless of input.
			if ((_inputMgr.IsPress()&&IsPassingUpdate)||isForceEnd) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Shows the alert for no selected evolution target; EvolutionHideMessageVfx hides the same
	/// alert type.
	/// </summary>
	public class EvolutionShowMessageVfx : SequentialVfxPlayer {
		public EvolutionShowMessageVfx() {
			this.Register(InstantVfx.Create(() => {
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.ShowAlert(PanelMgr.BattleAlertType.NoSelectedEvolutionTarget, false, null);
			}));
		}
	}

	public class EvolutionHideMessageVfx : SequentialVfxPlayer {
		public EvolutionHideMessageVfx(IBattleResourceMgr resourceMgr) {
			this.Register(InstantVfx.Create(() => {
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.HideAlertDialogue(PanelMgr.BattleAlertType.NoSelectedEvolutionTarget);
			}));
		}
	}
}
