/*
 * Shows the deck's common panel while the deck is held. Start registers an effect that shows the
 * panel, Update does nothing, and End hides the panel once CheckIsEnd sees the press released.
 */
using UnityEngine;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Touch {
	/// <summary>
	/// デッキに対するタッチ処理
	/// </summary>
	public class DeckTouchProcessor : ITouchProcessor {
		private readonly BattlePlayerViewBase _battlePlayerView;
		private readonly InputMgr _inputMgr;

		public DeckTouchProcessor(BattlePlayerViewBase battlePlayerView, InputMgr inputMgr) {
			_battlePlayerView = battlePlayerView;
			_inputMgr = inputMgr;
		}

		/// <summary>
		/// タッチ処理の開始処理
		/// </summary>
		public VfxBase Start() {
			// The effect goes to ImmediateVfxMgr instead of being returned; the returned NullVfx
			// leaves the caller nothing to play.
			ImmediateVfxMgr.GetInstance().Register(InstantVfx.Create(_battlePlayerView.ShowCommonPanel));
			return NullVfx.GetInstance();
		}

		/// <summary>
		/// タッチ処理の更新処理
		/// </summary>
		public VfxBase Update(float dt, Camera camera) {
			return NullVfx.GetInstance();
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public VfxWith<ITouchProcessor> End() {
			ImmediateVfxMgr.GetInstance().Register(InstantVfx.Create(_battlePlayerView.HideCommonPanel));
			return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null);
		}

		public bool CheckIsEnd() {
			if (!_inputMgr.IsPress()) {
				return true;
			}
			return false;
		}
	}
}
