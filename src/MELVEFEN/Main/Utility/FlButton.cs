/*
 * Runs a push button as a per-frame state machine over a motion clip with the labelled segments
 * Loop, DownIn, DownLoop and DownOut, and raises caller-assigned Action callbacks at each phase.
 * Update runs once per frame. Update_Common_Start first moves any *_Init state set on the previous
 * frame to its *_Loop state, then the matching loop handler checks input and the motion label. The
 * Update_*_Init methods make the transitions by setting an *_Init state, so a new phase's loop
 * handler first runs on the next frame. An animated phase counts as finished when the motion's
 * current label no longer matches that phase's label.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace MELVEFEN.Main.Utility
{
	public class FlButton : FlInputUIBase
	{
		/// <summary>
		/// Sets what dragging out of the hit area while held does: OutOn keeps the press alive and
		/// only plays the DownOut motion, while OutOff ends the press at once, as a release outside
		/// the area.
		/// </summary>
		public enum ButtonTypes
		{
			OutOn,
			OutOff
		}

		/// <summary>
		/// Each phase has an Init value, set on the frame the phase is entered, and a Loop value
		/// that Update_Common_Start moves to on the next frame; Update dispatches only on Loop
		/// values.
		/// </summary>
		public enum StateTypes
		{
			Loop_Init,
			Loop_Loop,
			DownIn_Init,
			DownIn_Loop,
			DownLoop_Init,
			DownLoop_Loop,
			DownOut_Init,
			DownOut_Loop
		}

		public string _labelLoop = "Loop";

		public string _labelDownIn = "DownIn";

		public string _labelDownLoop = "DownLoop";

		public string _labelDownOut = "DownOut";

		/// <summary>
		/// Shared by every FlButton and raised at each press start, after the instance's
		/// ActionDownInStart, unless the instance turned it off with
		/// SetEnableStaticActionDownInStart.
		/// </summary>
		public static Action StaticActionDownInStart;

		private FlButton.ButtonTypes _buttonType = FlButton.ButtonTypes.OutOn;

		private FlButton.StateTypes _currentState = FlButton.StateTypes.Loop_Loop;

		private bool _continuousInput;

		/// <summary>
		/// Makes ActionLongDownLoopStart fire once per press; set true at press start and on Reset,
		/// and cleared after the first long-press frame.
		/// </summary>
		private bool _isLongDownLoopStart;

		/// <summary>
		/// When false, an OutOn button dragged out while held keeps its DownLoop motion instead of
		/// switching to DownOut.
		/// </summary>
		private bool _isLoopMotionInDownLoop = true;

		private bool _isStaticActionDownInStart = true;

		/// <summary>
		/// Stays true once SetEnableWithGrayscale has been called; from then on SetEnable cannot
		/// re-enable the button while the motion is grayscale.
		/// </summary>
		private bool _isGrayscale;

		public bool ContinuousInput
		{
			get
			{
				return this._continuousInput;
			}
		}

		public FlButton.ButtonTypes ButtonType
		{
			get
			{
				return this._buttonType;
			}
		}

		public FlButton.StateTypes CurrentState
		{
			get
			{
				return this._currentState;
			}
		}

		public Action ActionCommonStart
		{
			get;
			set;
		}

		public Action ActionCommonEnd
		{
			get;
			set;
		}

		public Action ActionLoop
		{
			get;
			set;
		}

		public Action ActionDownInStart
		{
			get;
			set;
		}

		public Action ActionDownInLoop
		{
			get;
			set;
		}

		public Action ActionDownInEnd
		{
			get;
			set;
		}

		public Action ActionDownLoop
		{
			get;
			set;
		}

		public Action ActionLongDownLoopStart
		{
			get;
			set;
		}

		public Action ActionLongDownLoop
		{
			get;
			set;
		}

		public Action ActionDownOutStart
		{
			get;
			set;
		}

		public Action ActionDownOutStartOn
		{
			get;
			set;
		}

		public Action ActionDownOutStartOff
		{
			get;
			set;
		}

		public Action ActionDownOutLoop
		{
			get;
			set;
		}

		public Action ActionDownOutEnd
		{
			get;
			set;
		}

		public Action ActionDownOutEndOn
		{
			get;
			set;
		}

		public Action ActionDownOutEndOff
		{
			get;
			set;
		}

		public FlButton(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string hitAreaObjectPath = "OBJ_hit", FlButton.ButtonTypes buttonType = FlButton.ButtonTypes.OutOn) : base(root, rootObject, camera, motionPath, hitAreaObjectPath)
		{
			this._title = "Button";
			this._logColor = FlLog.ColorTypes.Lime;
			this._buttonType = buttonType;
			this.Create();
		}

		protected override void Create()
		{
			base.Create();
			if (!this._exist)
			{
				return;
			}
			this.Reset();
		}

		/// <summary>
		/// Returns to the idle state. If the motion is on a press label (not Loop), DownOut plays
		/// so the visual backs out of the press; a Loop that is already playing is left running.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			if (!this._exist)
			{
				return;
			}
			this._currentState = FlButton.StateTypes.Loop_Loop;
			this._isLongDownLoopStart = true;
			if (this.IsButtonLabel(false))
			{
				this._motion.SetMotionPlay(this._labelDownOut, string.Empty, 0f, 1f, -1f, null);
			}
		}

		public override void Release()
		{
			base.Release();
			if (!this._exist)
			{
				return;
			}
			this._exist = false;
		}

		public void SetContinuousInput(bool enable)
		{
			this._continuousInput = enable;
		}

		public void SetButtonType(FlButton.ButtonTypes buttonType)
		{
			this._buttonType = buttonType;
		}

		/// <summary>
		/// Disabling also resets the press. If grayscale was ever applied through
		/// SetEnableWithGrayscale and the motion is still grey, _enable is forced back to false, so
		/// only SetEnableWithGrayscale(true) re-enables the button.
		/// </summary>
		public override void SetEnable(bool enable)
		{
			base.SetEnable(enable);
			if (!enable)
			{
				this.Reset();
			}
			if (this._isGrayscale && this._motion.IsGrayscale)
			{
				this._enable = false;
			}
		}

		/// <summary>
		/// Sets _enable directly without base.SetEnable, and calls SetGrayscale only when the
		/// motion's current grayscale differs from the requested one.
		/// </summary>
		public void SetEnableWithGrayscale(bool enable)
		{
			this._enable = enable;
			if (!enable)
			{
				this.Reset();
			}
			this._isGrayscale = true;
			if (this._motion.IsGrayscale != !enable)
			{
				this._motion.SetGrayscale(!enable);
			}
		}

		public void SetEnableStaticActionDownInStart(bool enable)
		{
			this._isStaticActionDownInStart = enable;
		}

		/// <summary>
		/// True when the motion is on DownIn, DownLoop or DownOut, and also on Loop when
		/// containLoop is true.
		/// </summary>
		private bool IsButtonLabel(bool containLoop)
		{
			return (this._motion.CurrentLabelName == this._labelLoop && containLoop) || this._motion.CurrentLabelName == this._labelDownIn || this._motion.CurrentLabelName == this._labelDownLoop || this._motion.CurrentLabelName == this._labelDownOut;
		}

		public void SetEnableLoopMotionInDownLoop(bool enable)
		{
			this._isLoopMotionInDownLoop = enable;
		}

		public override void Update(bool update = true)
		{
			base.Update(update);
			if (!this._exist)
			{
				return;
			}
			if (!this._enable)
			{
				return;
			}
			this.Update_Common_Start();
			switch (this._currentState)
			{
			case FlButton.StateTypes.Loop_Loop:
				this.Update_Loop_Loop();
				break;
			case FlButton.StateTypes.DownIn_Loop:
				this.Update_DownIn_Loop();
				break;
			case FlButton.StateTypes.DownLoop_Loop:
				this.Update_DownLoop_Loop();
				break;
			case FlButton.StateTypes.DownOut_Loop:
				this.Update_DownOut_Loop();
				break;
			}
			this.Update_Common_End();
		}

		private void Update_Common_Start()
		{
			this.ExecuteAction(this.ActionCommonStart, true);
			// With continuous input, any frame where the input is down restarts the press from
			// DownIn, whatever the state. Because this runs before the promotion below, the new
			// DownIn_Init becomes DownIn_Loop in this same frame.
			if (this._continuousInput && base.IsDown())
			{
				this.Update_DownIn_Init();
			}
			switch (this._currentState)
			{
			case FlButton.StateTypes.Loop_Init:
				this._currentState = FlButton.StateTypes.Loop_Loop;
				break;
			case FlButton.StateTypes.DownIn_Init:
				this._currentState = FlButton.StateTypes.DownIn_Loop;
				break;
			case FlButton.StateTypes.DownLoop_Init:
				this._currentState = FlButton.StateTypes.DownLoop_Loop;
				break;
			case FlButton.StateTypes.DownOut_Init:
				this._currentState = FlButton.StateTypes.DownOut_Loop;
				break;
			}
		}

		private void Update_Common_End()
		{
			this.ExecuteAction(this.ActionCommonEnd, true);
		}

		/// <summary>
		/// Includes Loop in the check, so the idle motion restarts from its beginning even if Loop
		/// is already playing.
		/// </summary>
		private void Update_Loop_Init()
		{
			this._currentState = FlButton.StateTypes.Loop_Init;
			if (this.IsButtonLabel(true))
			{
				this._motion.SetMotionPlay(this._labelLoop, string.Empty, 0f, 1f, -1f, null);
			}
		}

		private void Update_Loop_Loop()
		{
			this.ExecuteAction(this.ActionLoop, true);
			// Any leftover press label is replaced with Loop so the idle visual is restored.
			if (this.IsButtonLabel(false))
			{
				this._motion.SetMotionPlay(this._labelLoop, string.Empty, 0f, 1f, -1f, null);
			}
			if (base.IsDown() || base.IsDownIn())
			{
				this.Update_DownIn_Init();
			}
		}

		private void Update_DownIn_Init()
		{
			this._currentState = FlButton.StateTypes.DownIn_Init;
			this._isLongDownLoopStart = true;
			base.SetSeparateLog();
			this.ExecuteAction(this.ActionDownInStart, false);
			base.SetLog("ActionDownInStart");
			if (this._isStaticActionDownInStart)
			{
				this.ExecuteAction(FlButton.StaticActionDownInStart, false);
			}
			// Clears the recorded release so DownIn_Loop only sees a release that happens during
			// this press's DownIn motion.
			this._touchUpFlag = FlInput.UpTypes.NotUp;
			this._motion.SetMotionPlay(this._labelDownIn, string.Empty, 0f, 1f, -1f, null);
		}

		private void Update_DownIn_Loop()
		{
			this.ExecuteAction(this.ActionDownInLoop, true);
			// A release during DownIn is only recorded here; it takes effect when the DownIn
			// motion finishes.
			FlInput.UpTypes upTypes = base.IsUp();
			if (upTypes != FlInput.UpTypes.NotUp)
			{
				this._touchUpFlag = upTypes;
			}
			if (this._motion.CurrentLabelName != this._labelDownIn)
			{
				this.Update_DownLoop_Init();
			}
		}

		private void Update_DownLoop_Init()
		{
			// If the input was released while DownIn played, as on a quick tap, the press skips
			// DownLoop and goes straight to DownOut. ActionDownInEnd still fires afterwards, so on
			// a tap the DownOut start actions run before it.
			if (this._touchUpFlag != FlInput.UpTypes.NotUp)
			{
				this.Update_DownOut_Init();
			}
			else
			{
				this._currentState = FlButton.StateTypes.DownLoop_Init;
				this._touchUpFlag = FlInput.UpTypes.NotUp;
			}
			this.ExecuteAction(this.ActionDownInEnd, false);
			base.SetLog("ActionDownInEnd");
		}

		private void Update_DownLoop_Loop()
		{
			this.ExecuteAction(this.ActionDownLoop, true);
			FlInput.DownLoopTypes downLoopTypes = base.IsDownLoop();
			if (downLoopTypes == FlInput.DownLoopTypes.DownLoopOutRange)
			{
				// On an OutOff button, leaving the area ends the press with _touchUpFlag still
				// NotUp, so the Off actions fire; the return skips the release check below.
				if (this._buttonType != FlButton.ButtonTypes.OutOff)
				{
					if (this._isLoopMotionInDownLoop && this._motion.CurrentLabelName == this._labelDownLoop)
					{
						this._motion.SetMotionPlay(this._labelDownOut, string.Empty, 0f, 1f, -1f, null);
					}
				}
				else
				{
					this.Update_DownOut_Init();
					return;
				}
			}
			else if (downLoopTypes == FlInput.DownLoopTypes.DownLoopInRange)
			{
				// If the motion is back on Loop, DownIn is replayed so the button shows as pressed
				// again.
				if (this._motion.CurrentLabelName == this._labelLoop)
				{
					this._motion.SetMotionPlay(this._labelDownIn, string.Empty, 0f, 1f, -1f, null);
				}
				// ActionLongDownLoop fires on every long-press frame in range; the start action
				// fires only on the first such frame of a press.
				if (base.IsLongDownLoop())
				{
					if (this._isLongDownLoopStart)
					{
						this.ExecuteAction(this.ActionLongDownLoopStart, true);
						this._isLongDownLoopStart = false;
						base.SetLog("ActionLongDownLoopStart");
					}
					this.ExecuteAction(this.ActionLongDownLoop, true);
				}
			}
			FlInput.UpTypes upTypes = base.IsUp();
			if (upTypes != FlInput.UpTypes.NotUp)
			{
				this._touchUpFlag = upTypes;
				this.Update_DownOut_Init();
			}
		}

		private void Update_DownOut_Init()
		{
			this._currentState = FlButton.StateTypes.DownOut_Init;
			// UpInRange selects the On actions. Any other flag, including NotUp from an OutOff
			// drag-out, selects the Off actions, and the shared ActionDownOutStart fires after
			// either.
			if (this._touchUpFlag == FlInput.UpTypes.UpInRange)
			{
				this.ExecuteAction(this.ActionDownOutStartOn, false);
				base.SetLog("ActionDownOutStartOn");
			}
			else
			{
				this.ExecuteAction(this.ActionDownOutStartOff, false);
				base.SetLog("ActionDownOutStartOff");
			}
			this.ExecuteAction(this.ActionDownOutStart, false);
			base.SetLog("ActionDownOutStart");
			// DownOut is not restarted if it is already playing from a drag-out, nor when the
			// motion is on Loop; in the Loop case DownOut_Loop sees a non-DownOut label on the
			// next frame and ends the press at once.
			if (this._motion.CurrentLabelName != this._labelLoop && this._motion.CurrentLabelName != this._labelDownOut)
			{
				this._motion.SetMotionPlay(this._labelDownOut, string.Empty, 0f, 1f, -1f, null);
			}
		}

		private void Update_DownOut_Loop()
		{
			this.ExecuteAction(this.ActionDownOutLoop, true);
			if (this._motion.CurrentLabelName != this._labelDownOut)
			{
				this.Update_DownOut_End();
			}
		}

		/// <summary>
		/// Picks the On or Off end actions from the same flag Update_DownOut_Init used, then
		/// returns to idle through Update_Loop_Init.
		/// </summary>
		private void Update_DownOut_End()
		{
			if (this._touchUpFlag == FlInput.UpTypes.UpInRange)
			{
				this.ExecuteAction(this.ActionDownOutEndOn, false);
				base.SetLog("ActionDownOutEndOn");
			}
			else
			{
				this.ExecuteAction(this.ActionDownOutEndOff, false);
				base.SetLog("ActionDownOutEndOff");
			}
			this.ExecuteAction(this.ActionDownOutEnd, false);
			base.SetLog("ActionDownOutEnd");
			this.Update_Loop_Init();
		}
	}
}
