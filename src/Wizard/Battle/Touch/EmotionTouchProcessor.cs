/*
 * Runs the emote picker. Start loads the emote resources and shows the icon buttons. Each Update
 * finds the icon under the touch and either shows its voice text or hides the messages. End plays
 * the emote of the last icon found and hides the buttons and messages. Every effect goes straight
 * to ImmediateVfxMgr, so each method returns NullVfx and End chains no processor. The Vfx classes
 * below wrap showing and hiding the message alerts on the player's battle view, and
 * NullEmotionTouchProcessor does nothing and ends at once.
 */
using Cute;
using UIChips;
using UnityEngine;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
//using Wizard.Utility;

namespace Wizard.Battle.Touch {
	/// <summary>
	/// タマゴアイコンに対するタッチ処理
	/// </summary>
	public class EmotionTouchProcessor : ITouchProcessor {
		/// <summary>
		/// Seconds spent off every icon before the no-selection hint can appear.
		/// </summary>
		private const float SUPPORT_MESSAGE_TIME = 1.0f;

		readonly IPlayerEmotion _emotion;
		readonly IBattleResourceMgr _resourceMgr;
		GameObject _focusIconObject;
		/// <summary>
		/// Adds up frame time while no icon is focused and is never reset, so time off the icons
		/// accumulates across the whole touch.
		/// </summary>
		float _focusWaitTime = 0;
		InputMgr _inputMgr;

		/// <summary>
		/// Cleared the first time any icon is focused, so the no-selection hint only appears if no
		/// icon has been touched during this touch.
		/// </summary>
		bool _notFocusYet = true;

		public EmotionTouchProcessor(IPlayerEmotion emotion, IBattleResourceMgr resourceMgr, InputMgr inputMgr) {
			_emotion = emotion;
			_resourceMgr = resourceMgr;
			_inputMgr = inputMgr;
		}

		/// <summary>
		/// タッチ処理の開始処理
		/// </summary>
		public virtual VfxBase Start() {
			var vfx = SequentialVfxPlayer.Create(
				_emotion.LoadResource(),
				_emotion.ShowButtons()
			);

			ImmediateVfxMgr.GetInstance().Register(vfx);
			return NullVfx.GetInstance();
		}

		/// <summary>
		/// タッチ処理の更新処理
		/// </summary>
		public virtual VfxBase Update(float dt, Camera camera) {
			// Recomputed every frame, so End acts on the icon found in the final Update.
			_focusIconObject = OldTouchControl.FindTouchPositionObject(_emotion.IconObjects, camera);

			if (_focusIconObject == null) {
				_focusWaitTime += dt;
				// With a dt of 0.25 s, the fourth frame off the icons reaches 1.0 s and shows the
				// hint, provided no icon was focused yet. Before that point, or once an icon has
				// been focused, messages are hidden and all icons unfocused instead.
				if (_focusWaitTime >= SUPPORT_MESSAGE_TIME && _notFocusYet) {
					// Registered again on every frame while the condition holds.
					var showVfx = new EmotionShowNoSelectedMessageVfx();
					ImmediateVfxMgr.GetInstance().Register(showVfx);
				} else {
					var vfx = ParallelVfxPlayer.Create(
						new EmotionHideMessageVfx(_resourceMgr),
						new EmotionHideNoSelectedMessageVfx(),
						InstantVfx.Create(_emotion.UnfocusAllIcons)
					);
					ImmediateVfxMgr.GetInstance().Register(vfx);
				}
			} else {
				_notFocusYet = false;
				var vfx = ParallelVfxPlayer.Create(
					new EmotionShowMessageVfx(_emotion.GetVoiceTextFromIconObject(_focusIconObject)),
					InstantVfx.Create(() => {
						_emotion.FocusIcon(_focusIconObject);
					})
				);

				ImmediateVfxMgr.GetInstance().Register(vfx);
			}
			return NullVfx.GetInstance();
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public virtual VfxWith<ITouchProcessor> End() {
			VfxBase playEmotionVfx = NullVfx.GetInstance();

			if (_focusIconObject != null) {
				playEmotionVfx = _emotion.PlayEmotionFromIconObject(_focusIconObject);
			}

			// Emote playback and all the hiding effects run in parallel; playEmotionVfx stays
			// NullVfx when the release happened off every icon.
			var result = ParallelVfxPlayer.Create();
			result.Register(playEmotionVfx);
			result.Register(_emotion.HideButtons());
			result.Register(new EmotionHideMessageVfx(_resourceMgr));
			result.Register(new EmotionHideNoSelectedMessageVfx());
			ImmediateVfxMgr.GetInstance().Register(result);

			return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null);
		}

		public virtual bool CheckIsEnd() {
			if (!_inputMgr.IsPress()) {
				return true;
			}
			return false;
		}
	}

	public class EmotionShowMessageVfx : SequentialVfxPlayer {
		/// <summary>
		/// Key of the shared message object; EmotionHideMessageVfx uses the same key to reach the
		/// same object.
		/// </summary>
		public const string MESAGE_PREFAB_PATH = "UI/Battle/EmotionMessage";
		public EmotionShowMessageVfx(string message) {
			this.Register(InstantVfx.Create(() => {
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.ShowAlert(PanelMgr.BattleAlertType.SelectedEmotionIcon, false, message);
			}));
		}

		/// <summary>
		/// Loads the shared prefab first, then activates it on the FrontUI layer, sets the text of
		/// its Scale/MessageLabel and its position, and hides the selected-icon alert.
		/// </summary>
		public EmotionShowMessageVfx(string message, Vector3 position, IBattleResourceMgr resourceMgr) {
			this.Register(resourceMgr.LoadShardObject(MESAGE_PREFAB_PATH));
			this.Register(InstantVfx.Create(() => {
				var messageObject = resourceMgr.GetSharedObject(MESAGE_PREFAB_PATH);
				messageObject.SetActive(true);
				messageObject.layer = LayerMask.NameToLayer("FrontUI");
				var messageLabel = messageObject.transform.FindChild("Scale").FindChild("MessageLabel").GetComponent<UILabel>();
				messageLabel.text = message;
				messageObject.transform.position = position;
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.HideAlertDialogue(PanelMgr.BattleAlertType.SelectedEmotionIcon);
			}));
		}
	}

	public class EmotionHideMessageVfx : SequentialVfxPlayer {
		public EmotionHideMessageVfx(IBattleResourceMgr resourceMgr) {
			// The load is registered ahead of the lookup in this sequence, so the shared object is
			// fetched only after loading; both the object and the alert are hidden.
			this.Register(resourceMgr.LoadShardObject(EmotionShowMessageVfx.MESAGE_PREFAB_PATH));
			this.Register(InstantVfx.Create(() => {
				var messageObject = resourceMgr.GetSharedObject(EmotionShowMessageVfx.MESAGE_PREFAB_PATH);
				messageObject.SetActive(false);
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.HideAlertDialogue(PanelMgr.BattleAlertType.SelectedEmotionIcon);
			}));
		}
	}

	public class EmotionShowNoSelectedMessageVfx : SequentialVfxPlayer {
		public EmotionShowNoSelectedMessageVfx() {
			this.Register(InstantVfx.Create(() => {
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.ShowAlert(PanelMgr.BattleAlertType.NoSelectedEmotionIcon, false, null);
			}));
		}
	}

	public class EmotionHideNoSelectedMessageVfx : SequentialVfxPlayer {
		public EmotionHideNoSelectedMessageVfx() {
			this.Register(InstantVfx.Create(() => {
				var panelMgr = BattleMgrBase.GetIns().BattlePlayer.PlayerBattleView;
				panelMgr.HideAlertDialogue(PanelMgr.BattleAlertType.NoSelectedEmotionIcon);
			}));
		}
	}

	/// <summary>
	/// Start, Update and End do nothing and CheckIsEnd is immediately true, so the touch ends on
	/// the first check with no emote UI.
	/// </summary>
	public class NullEmotionTouchProcessor : EmotionTouchProcessor {
		public NullEmotionTouchProcessor(IPlayerEmotion emotion, IBattleResourceMgr resourceMgr, InputMgr inputMgr) : base(emotion, resourceMgr, inputMgr) { }

		public override VfxBase Start() { return NullVfx.GetInstance(); }

		public override VfxBase Update(float dt, Camera camera) { return NullVfx.GetInstance(); }

		public override VfxWith<ITouchProcessor> End() { return new VfxWith<ITouchProcessor>(NullVfx.GetInstance(), null); }

		public override bool CheckIsEnd() { return true; }
	}
}
