/*
 * Runs a toggle button as a per-frame state machine over a motion clip, in one of two modes chosen
 * from the motion's labels. In Normal mode a press plays DownIn, DownLoop and DownOut like a push
 * button, and a release inside the hit area plays a Check motion that flips the checked state. The
 * checked state is read back from which of two label sets is playing, and _checkFlag selects the
 * set GetLabel returns. In Simple mode each press toggles: DownIn and DownLoop mean checked, and
 * DownOut unchecks. As in FlButton, transition methods set *_Init states, and Update_Common_Start
 * moves them to the *_Loop states that Update dispatches on, one frame later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MELVEFEN.Main.Utility
{
	public class FlCheckButton : FlInputUIBase
	{
		/// <summary>
		/// Normal requires both the Check and Check2 labels in the motion; SetRootMotionPath falls
		/// back to Simple otherwise.
		/// </summary>
		public enum CheckButtonTypes
		{
			Simple,
			Normal
		}

		/// <summary>
		/// Used as the index into each inner list of _labelList, so the order must match
		/// CreateLabelList.
		/// </summary>
		public enum LabelTypes
		{
			Loop,
			DownIn,
			DownLoop,
			DownOut,
			Check
		}

		public enum StateTypes
		{
			Loop_Init,
			Loop_Loop,
			DownIn_Init,
			DownIn_Loop,
			DownLoop_Init,
			DownLoop_Loop,
			DownOut_Init,
			DownOut_Loop,
			Check_Init,
			Check_Loop
		}

		public FlCheckButton.CheckButtonTypes _checkButtonType = FlCheckButton.CheckButtonTypes.Normal;

		private string _labelLoop = "Loop";

		private string _labelDownIn = "DownIn";

		private string _labelDownLoop = "DownLoop";

		private string _labelDownOut = "DownOut";

		private string _labelCheck = "Check";

		private string _labelLoop2 = "Loop2";

		private string _labelDownIn2 = "DownIn2";

		private string _labelDownLoop2 = "DownLoop2";

		private string _labelDownOut2 = "DownOut2";

		private string _labelCheck2 = "Check2";

		private FlCheckButton.StateTypes _currentState = FlCheckButton.StateTypes.Loop_Loop;

		/// <summary>
		/// Two label sets indexed by _checkFlag, built lazily by CreateLabelList and dropped by
		/// Release.
		/// </summary>
		private List<List<string>> _labelList;

		/// <summary>
		/// Set when a check flip or a SetCheck call completes, so that the next Update_Loop_Init
		/// fires ActionChecked or ActionUnchecked instead of the DownOutEnd actions; cleared there.
		/// </summary>
		private bool _checkChanged;

		/// <summary>
		/// Must be 0 or 1. Set from the target value in SetCheck and Update_Check_Init, and from
		/// GetCheck when the Check motion ends.
		/// </summary>
		private int _checkFlag;

		/// <summary>
		/// When false, the Checked, Unchecked, CheckStart and UncheckStart callbacks are skipped.
		/// SetCheck sets it from its argument, and Update_Loop_Init and Update_DownLoop_Init
		/// restore it to true.
		/// </summary>
		private bool _executeCheckAction = true;

		public static Action StaticActionDownInStart;

		private bool _isStaticActionDownInStart = true;

		private bool _isGrayscale;

		public FlCheckButton.CheckButtonTypes CheckButtonType
		{
			get
			{
				return this._checkButtonType;
			}
		}

		public FlCheckButton.StateTypes CurrentState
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

		public Action ActionUncheckLoop
		{
			get;
			set;
		}

		public Action ActionCheckStart
		{
			get;
			set;
		}

		public Action ActionChecked
		{
			get;
			set;
		}

		public Action ActionCheckLoop
		{
			get;
			set;
		}

		public Action ActionUncheckStart
		{
			get;
			set;
		}

		public Action ActionUnchecked
		{
			get;
			set;
		}

		public Action ActionUncheckDownInStart
		{
			get;
			set;
		}

		public Action ActionUncheckDownInEnd
		{
			get;
			set;
		}

		public Action ActionUncheckDownOutStart
		{
			get;
			set;
		}

		public Action ActionUncheckDownOutEnd
		{
			get;
			set;
		}

		public Action ActionCheckDownInStart
		{
			get;
			set;
		}

		public Action ActionCheckDownInEnd
		{
			get;
			set;
		}

		public Action ActionCheckDownOutStart
		{
			get;
			set;
		}

		public Action ActionCheckDownOutEnd
		{
			get;
			set;
		}

		public FlCheckButton(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string hitAreaObjectPath = "OBJ_hit") : base(root, rootObject, camera, motionPath, hitAreaObjectPath)
		{
			this._title = "CheckButton";
			this._logColor = FlLog.ColorTypes.Cyan;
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
		/// Detects the mode again each time the motion path is set: Normal only if both Check and
		/// Check2 exist, otherwise Simple.
		/// </summary>
		public override void SetRootMotionPath(GameObject rootObject, string motionPath)
		{
			base.SetRootMotionPath(rootObject, motionPath);
			if (!this._exist)
			{
				return;
			}
			this._checkButtonType = FlCheckButton.CheckButtonTypes.Simple;
			if (this._motion.Parameter.ExistLabel(this._labelCheck) && this._motion.Parameter.ExistLabel(this._labelCheck2))
			{
				this._checkButtonType = FlCheckButton.CheckButtonTypes.Normal;
			}
			base.SetLog("CheckButtonType is " + this._checkButtonType);
		}

		/// <summary>
		/// Only Normal mode returns to idle here. If the motion is on a press label other than
		/// Check or Check2, the DownOut of the current set plays. Simple mode keeps its state and
		/// motion, which carry its checked value.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			if (!this._exist)
			{
				return;
			}
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				this._currentState = FlCheckButton.StateTypes.Loop_Loop;
				if (this._motion.CurrentLabelName != this._labelCheck && this._motion.CurrentLabelName != this._labelCheck2 && this.IsCheckLabel(false))
				{
					this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownOut), string.Empty, 0f, 1f, -1f, null);
				}
			}
		}

		/// <summary>
		/// After this the label list is rebuilt on demand by GetLabel.
		/// </summary>
		public override void Release()
		{
			if (!this._exist)
			{
				return;
			}
			base.Release();
			this._labelList = null;
		}

		/// <summary>
		/// Set 0 is Loop, DownIn, DownLoop, DownOut, Check2, and set 1 is Loop2, DownIn2,
		/// DownLoop2, DownOut2, Check. The Check slot is crossed: flag 1 plays "Check", which
		/// GetCheck counts as checked, and flag 0 plays "Check2", counted as unchecked.
		/// </summary>
		private void CreateLabelList()
		{
			if (this._labelList != null)
			{
				return;
			}
			this._labelList = new List<List<string>>();
			List<string> list = new List<string>();
			List<string> list2 = new List<string>();
			list.Add(this._labelLoop);
			list.Add(this._labelDownIn);
			list.Add(this._labelDownLoop);
			list.Add(this._labelDownOut);
			list.Add(this._labelCheck2);
			list2.Add(this._labelLoop2);
			list2.Add(this._labelDownIn2);
			list2.Add(this._labelDownLoop2);
			list2.Add(this._labelDownOut2);
			list2.Add(this._labelCheck);
			this._labelList.Add(list);
			this._labelList.Add(list2);
		}

		/// <summary>
		/// For example, _checkFlag 1 with LabelTypes.DownIn (index 1) returns "DownIn2".
		/// </summary>
		private string GetLabel(FlCheckButton.LabelTypes labelType)
		{
			this.CreateLabelList();
			return this._labelList[this._checkFlag][(int)labelType];
		}

		/// <summary>
		/// Normal mode reads the state from the playing label, not from _checkFlag: true for Loop2,
		/// DownIn2, DownLoop2, DownOut2 and Check. Simple mode counts only DownIn and DownLoop as
		/// checked, so DownOut already reads as unchecked.
		/// </summary>
		public bool GetCheck()
		{
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				if (this._motion._currentLabelName == this._labelLoop2 || this._motion._currentLabelName == this._labelDownIn2 || this._motion._currentLabelName == this._labelDownLoop2 || this._motion._currentLabelName == this._labelDownOut2 || this._motion._currentLabelName == this._labelCheck)
				{
					return true;
				}
				return false;
			}
			else
			{
				if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
				{
					if (this._motion._currentLabelName == this._labelDownIn || this._motion._currentLabelName == this._labelDownLoop)
					{
						return true;
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// executeCheckAction defaults to false, so callbacks are skipped unless asked for. In
		/// Normal mode without animation, the flag is set and Update_Loop_Init switches to that
		/// set's Loop label. With animation and a different value, the Check motion plays. The
		/// exception is a Check motion under half done, e.g. at normalized time 0.3, which snaps to
		/// the target like the non-animated case. The same value simply returns to idle.
		/// </summary>
		public void SetCheck(bool value, bool animation, bool executeCheckAction = false)
		{
			this._executeCheckAction = executeCheckAction;
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				this._checkChanged = true;
				if (!animation)
				{
					this._checkFlag = 0;
					if (value)
					{
						this._checkFlag = 1;
					}
					this.Update_Loop_Init();
					return;
				}
				if (this.GetCheck() != value)
				{
					if (this._currentState == FlCheckButton.StateTypes.Check_Loop && this._motion.CurrentLabelNormalizeTime < 0.5f)
					{
						this._checkFlag = 0;
						if (value)
						{
							this._checkFlag = 1;
						}
						this.Update_Loop_Init();
					}
					else
					{
						this.Update_Check_Init();
					}
					return;
				}
				this.Update_Loop_Init();
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
			{
				// Without animation, checked jumps to DownLoop and unchecked to Loop. With
				// animation, checking from idle plays DownIn and from any other state jumps to
				// DownLoop; unchecking from DownLoop_Loop plays DownOut, and otherwise jumps to
				// Loop.
				if (!animation)
				{
					if (value)
					{
						this.Update_DownLoop_Init();
					}
					else
					{
						this.Update_Loop_Init();
					}
					return;
				}
				if (value)
				{
					if (this._currentState == FlCheckButton.StateTypes.Loop_Loop)
					{
						this.Update_DownIn_Init();
					}
					else
					{
						this.Update_DownLoop_Init();
					}
				}
				else if (this._currentState == FlCheckButton.StateTypes.DownLoop_Loop)
				{
					this.Update_DownOut_Init();
				}
				else
				{
					this.Update_Loop_Init();
				}
			}
		}

		/// <summary>
		/// Disabling resets; once grayscale has been applied through SetEnableWithGrayscale, a grey
		/// motion keeps _enable false.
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
		/// True for any label of either set, including Check and Check2; Loop and Loop2 count only
		/// when containLoop is true.
		/// </summary>
		private bool IsCheckLabel(bool containLoop)
		{
			return (this._motion.CurrentLabelName == this._labelLoop && containLoop) || (this._motion.CurrentLabelName == this._labelDownIn || this._motion.CurrentLabelName == this._labelDownLoop || this._motion.CurrentLabelName == this._labelDownOut || this._motion.CurrentLabelName == this._labelCheck || ((this._motion.CurrentLabelName == this._labelLoop2 && containLoop) || this._motion.CurrentLabelName == this._labelDownIn2) || this._motion.CurrentLabelName == this._labelDownLoop2 || this._motion.CurrentLabelName == this._labelDownOut2 || this._motion.CurrentLabelName == this._labelCheck2);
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
			case FlCheckButton.StateTypes.Loop_Loop:
				this.Update_Loop_Loop();
				break;
			case FlCheckButton.StateTypes.DownIn_Loop:
				this.Update_DownIn_Loop();
				break;
			case FlCheckButton.StateTypes.DownLoop_Loop:
				this.Update_DownLoop_Loop();
				break;
			case FlCheckButton.StateTypes.DownOut_Loop:
				this.Update_DownOut_Loop();
				break;
			case FlCheckButton.StateTypes.Check_Loop:
				this.Update_Check_Loop();
				break;
			}
			this.Update_Common_End();
		}

		private void Update_Common_Start()
		{
			this.ExecuteAction(this.ActionCommonStart, true);
			// Moves each Init state set on the previous frame to its Loop state, including
			// Check_Init to Check_Loop.
			switch (this._currentState)
			{
			case FlCheckButton.StateTypes.Loop_Init:
				this._currentState = FlCheckButton.StateTypes.Loop_Loop;
				break;
			case FlCheckButton.StateTypes.DownIn_Init:
				this._currentState = FlCheckButton.StateTypes.DownIn_Loop;
				break;
			case FlCheckButton.StateTypes.DownLoop_Init:
				this._currentState = FlCheckButton.StateTypes.DownLoop_Loop;
				break;
			case FlCheckButton.StateTypes.DownOut_Init:
				this._currentState = FlCheckButton.StateTypes.DownOut_Loop;
				break;
			case FlCheckButton.StateTypes.Check_Init:
				this._currentState = FlCheckButton.StateTypes.Check_Loop;
				break;
			}
		}

		private void Update_Common_End()
		{
			this.ExecuteAction(this.ActionCommonEnd, true);
		}

		/// <summary>
		/// In Normal mode after a flip or SetCheck, ActionChecked or ActionUnchecked fires from
		/// GetCheck, read before the Loop label below is played. After a plain press, the
		/// DownOutEnd action for the current flag fires regardless of _executeCheckAction. In
		/// Simple mode, reaching idle means unchecked, so ActionUnchecked fires unless suppressed.
		/// </summary>
		private void Update_Loop_Init()
		{
			this._currentState = FlCheckButton.StateTypes.Loop_Init;
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				if (this._checkChanged)
				{
					if (this.GetCheck())
					{
						if (this._executeCheckAction)
						{
							this.ExecuteAction(this.ActionChecked, false);
							base.SetLog("ActionChecked");
						}
					}
					else if (this._executeCheckAction)
					{
						this.ExecuteAction(this.ActionUnchecked, false);
						base.SetLog("ActionUnchecked");
					}
				}
				else if (this._checkFlag == 0)
				{
					this.ExecuteAction(this.ActionUncheckDownOutEnd, false);
					base.SetLog("ActionUncheckDownOutEnd");
				}
				else
				{
					this.ExecuteAction(this.ActionCheckDownOutEnd, false);
					base.SetLog("ActionCheckDownOutEnd");
				}
				this._checkChanged = false;
			}
			else if (this._executeCheckAction)
			{
				this.ExecuteAction(this.ActionUnchecked, false);
				base.SetLog("ActionUnchecked");
			}
			// Restoring the flag limits the silencing to the one SetCheck call.
			this._executeCheckAction = true;
			if (this.IsCheckLabel(true))
			{
				this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.Loop), string.Empty, 0f, 1f, -1f, null);
			}
		}

		private void Update_Loop_Loop()
		{
			// Normal mode fires the per-frame callback that matches the checked state; Simple
			// mode's idle is always unchecked.
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				if (this.GetCheck())
				{
					this.ExecuteAction(this.ActionCheckLoop, true);
				}
				else
				{
					this.ExecuteAction(this.ActionUncheckLoop, true);
				}
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
			{
				this.ExecuteAction(this.ActionUncheckLoop, true);
			}
			if (this.IsCheckLabel(false))
			{
				this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.Loop), string.Empty, 0f, 1f, -1f, null);
			}
			// Only a fresh press (IsDown) starts the DownIn phase.
			if (base.IsDown())
			{
				this.Update_DownIn_Init();
			}
		}

		private void Update_DownIn_Init()
		{
			base.SetSeparateLog();
			this._currentState = FlCheckButton.StateTypes.DownIn_Init;
			// Normal mode fires the DownInStart action for the current flag. In Simple mode,
			// pressing from idle begins checking, so ActionCheckStart fires.
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				if (this._checkFlag == 0)
				{
					this.ExecuteAction(this.ActionUncheckDownInStart, false);
					base.SetLog("ActionUncheckDownInStart");
				}
				else
				{
					this.ExecuteAction(this.ActionCheckDownInStart, false);
					base.SetLog("ActionCheckDownInStart");
				}
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple && this._executeCheckAction)
			{
				this.ExecuteAction(this.ActionCheckStart, false);
				base.SetLog("ActionCheckStart");
			}
			if (this._isStaticActionDownInStart)
			{
				this.ExecuteAction(FlCheckButton.StaticActionDownInStart, false);
			}
			this._touchUpFlag = FlInput.UpTypes.NotUp;
			this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownIn), string.Empty, 0f, 1f, -1f, null);
		}

		private void Update_DownIn_Loop()
		{
			// A release during DownIn is recorded here; only Normal mode's Update_DownLoop_Init
			// acts on it.
			FlInput.UpTypes upTypes = base.IsUp();
			if (upTypes != FlInput.UpTypes.NotUp)
			{
				this._touchUpFlag = upTypes;
			}
			if (this._motion.CurrentLabelName != this.GetLabel(FlCheckButton.LabelTypes.DownIn))
			{
				this.Update_DownLoop_Init();
			}
		}

		private void Update_DownLoop_Init()
		{
			// In Normal mode, a release recorded during DownIn goes straight to
			// Update_DownOut_Init, which flips the check if the release was in range; the
			// DownInEnd action for the flag fires after either branch.
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				this._executeCheckAction = true;
				if (this._touchUpFlag != FlInput.UpTypes.NotUp)
				{
					this.Update_DownOut_Init();
				}
				else
				{
					this._currentState = FlCheckButton.StateTypes.DownLoop_Init;
					this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownLoop), string.Empty, 0f, 1f, -1f, null);
					this._touchUpFlag = FlInput.UpTypes.NotUp;
				}
				if (this._checkFlag == 0)
				{
					this.ExecuteAction(this.ActionUncheckDownInEnd, false);
					base.SetLog("ActionUncheckDownInEnd");
				}
				else
				{
					this.ExecuteAction(this.ActionCheckDownInEnd, false);
					base.SetLog("ActionCheckDownInEnd");
				}
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
			{
				// In Simple mode, reaching DownLoop is the checked state, so ActionChecked fires
				// here.
				this._currentState = FlCheckButton.StateTypes.DownLoop_Init;
				if (this._executeCheckAction)
				{
					this.ExecuteAction(this.ActionChecked, false);
					base.SetLog("ActionChecked");
				}
				this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownLoop), string.Empty, 0f, 1f, -1f, null);
				this._executeCheckAction = true;
			}
		}

		private void Update_DownLoop_Loop()
		{
			// Dragging out while on DownLoop plays DownOut only as a visual, and coming back in
			// while on Loop replays DownIn; a release ends the press through Update_DownOut_Init.
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				FlInput.DownLoopTypes downLoopTypes = base.IsDownLoop();
				if (downLoopTypes != FlInput.DownLoopTypes.DownLoopOutRange)
				{
					if (downLoopTypes == FlInput.DownLoopTypes.DownLoopInRange)
					{
						if (this._motion.CurrentLabelName == this.GetLabel(FlCheckButton.LabelTypes.Loop))
						{
							this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownIn), string.Empty, 0f, 1f, -1f, null);
						}
					}
				}
				else if (this._motion.CurrentLabelName == this.GetLabel(FlCheckButton.LabelTypes.DownLoop))
				{
					this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownOut), string.Empty, 0f, 1f, -1f, null);
				}
				FlInput.UpTypes upTypes = base.IsUp();
				if (upTypes != FlInput.UpTypes.NotUp)
				{
					this._touchUpFlag = upTypes;
					this.Update_DownOut_Init();
				}
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
			{
				// The checked resting state fires ActionCheckLoop every frame, and a new press
				// starts unchecking.
				this.ExecuteAction(this.ActionCheckLoop, true);
				if (base.IsDown())
				{
					this.Update_DownOut_Init();
				}
			}
		}

		private void Update_DownOut_Init()
		{
			if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Normal)
			{
				// A release inside the hit area flips the check through Update_Check_Init. Any
				// other release plays DownOut, unless it is already playing or the motion is on
				// Loop, and fires the DownOutStart action, leaving the check unchanged.
				if (this._touchUpFlag == FlInput.UpTypes.UpInRange)
				{
					this.Update_Check_Init();
				}
				else
				{
					this._currentState = FlCheckButton.StateTypes.DownOut_Init;
					if (this._motion.CurrentLabelName != this.GetLabel(FlCheckButton.LabelTypes.Loop) && this._motion.CurrentLabelName != this.GetLabel(FlCheckButton.LabelTypes.DownOut))
					{
						this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownOut), string.Empty, 0f, 1f, -1f, null);
					}
					if (this._checkFlag == 0)
					{
						this.ExecuteAction(this.ActionUncheckDownOutStart, false);
						base.SetLog("ActionUncheckDownOutStart");
					}
					else
					{
						this.ExecuteAction(this.ActionCheckDownOutStart, false);
						base.SetLog("ActionCheckDownOutStart");
					}
				}
			}
			else if (this._checkButtonType == FlCheckButton.CheckButtonTypes.Simple)
			{
				base.SetSeparateLog();
				this._currentState = FlCheckButton.StateTypes.DownOut_Init;
				if (this._executeCheckAction)
				{
					this.ExecuteAction(this.ActionUncheckStart, false);
					base.SetLog("ActionUncheckStart");
				}
				this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.DownOut), string.Empty, 0f, 1f, -1f, null);
			}
		}

		private void Update_DownOut_Loop()
		{
			// When DownOut finishes, Update_Loop_Init fires the end callbacks.
			if (this._motion.CurrentLabelName != this.GetLabel(FlCheckButton.LabelTypes.DownOut))
			{
				this.Update_Loop_Init();
			}
		}

		/// <summary>
		/// Targets the opposite of GetCheck: from unchecked it sets flag 1 and plays "Check", and
		/// from checked it sets flag 0 and plays "Check2". Because GetCheck counts "Check" as
		/// checked, the state reads as flipped as soon as the motion starts.
		/// </summary>
		private void Update_Check_Init()
		{
			this._currentState = FlCheckButton.StateTypes.Check_Init;
			if (!this.GetCheck())
			{
				if (this._executeCheckAction)
				{
					this.ExecuteAction(this.ActionCheckStart, false);
					base.SetLog("ActionCheckStart");
				}
				this._checkFlag = 1;
			}
			else
			{
				if (this._executeCheckAction)
				{
					this.ExecuteAction(this.ActionUncheckStart, false);
					base.SetLog("ActionUncheckStart");
				}
				this._checkFlag = 0;
			}
			this._motion.SetMotionPlay(this.GetLabel(FlCheckButton.LabelTypes.Check), string.Empty, 0f, 1f, -1f, null);
		}

		private void Update_Check_Loop()
		{
			// Once the Check motion has moved on, the flag is reset from the label now playing,
			// and _checkChanged makes Update_Loop_Init fire ActionChecked or ActionUnchecked.
			if (this._motion.CurrentLabelName != this.GetLabel(FlCheckButton.LabelTypes.Check))
			{
				if (this.GetCheck())
				{
					this._checkFlag = 1;
				}
				else
				{
					this._checkFlag = 0;
				}
				this._checkChanged = true;
				this.Update_Loop_Init();
			}
		}
	}
}
