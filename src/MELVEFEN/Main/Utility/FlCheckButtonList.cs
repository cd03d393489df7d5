// A row of check buttons (objects named prefix + 00, 01 …) of which exactly one is checked; checking one unchecks the others.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlCheckButtonList : FlUIBase
	{
		/// <summary>
		/// The "00" format and this limit allow buttons numbered 00 to 99; the scan stops at the
		/// first missing number, so buttons after a gap are never found.
		/// </summary>
		private const int MaxButtons = 100;

		private readonly List<FlCheckButton> _buttons = new List<FlCheckButton>();
		private readonly string _buttonObjectPrefix;
		private int _count;

		public event Action ActionOnCheck;

		public FlCheckButtonList(FlRoot root, GameObject rootObject, Camera camera, string motionPath = "MOT_", string buttonObjectPrefix = "OBJ_btn_checkButton")
			: base(root, rootObject, motionPath)
		{
			_camera = camera;
			_buttonObjectPrefix = buttonObjectPrefix;
			Create();
		}

		public int CurrentIndex { get; private set; }

		public override void SetRootMotionPath(GameObject rootObject, string motionPath)
		{
			base.SetRootMotionPath(rootObject, motionPath);
			// Buttons built for an earlier root object are released first, so a rebuild never
			// keeps stale ones.
			ReleaseButtons();
			if (rootObject == null || _root == null)
			{
				return;
			}
			for (int i = 0; i < MaxButtons; i++)
			{
				var buttonObject = FlUtility.Find<Transform>(rootObject, _buttonObjectPrefix + i.ToString("00"), false);
				if (buttonObject == null)
				{
					break;
				}
				// Each closure captures its own copy of the index; capturing i would give every
				// handler the loop's final value.
				int index = i;
				var button = new FlCheckButton(_root, buttonObject.gameObject, _camera);
				button.ActionChecked += () => OnChecked(index);
				_buttons.Add(button);
			}
			// All the buttons found are counted as used; SetCount can lower this later.
			_count = _buttons.Count;
			_exist = _exist || _buttons.Count > 0;
		}

		// Only the first count buttons are used (shown); the index stays inside them.
		public void SetCount(int count)
		{
			// Example: with 5 buttons and CurrentIndex 4, SetCount(3) hides buttons 3 and 4 and
			// moves the check to index 2. SetCount(0) hides them all and leaves CurrentIndex as it
			// was.
			_count = Mathf.Clamp(count, 0, _buttons.Count);
			for (int i = 0; i < _buttons.Count; i++)
			{
				if (_buttons[i].RootObject != null)
				{
					_buttons[i].RootObject.SetActive(i < _count);
				}
			}
			if (_count > 0)
			{
				SetIndex(Mathf.Clamp(CurrentIndex, 0, _count - 1));
			}
		}

		public void SetIndex(int index)
		{
			// An index outside the used buttons is ignored, so nothing changes.
			if (index < 0 || index >= _count)
			{
				return;
			}
			CurrentIndex = index;
			for (int i = 0; i < _buttons.Count; i++)
			{
				_buttons[i].SetCheck(i == index, false);
			}
		}

		public override void Release()
		{
			ReleaseButtons();
			base.Release();
		}

		private void OnChecked(int index)
		{
			// Checking the button that is already current raises no event.
			if (index == CurrentIndex)
			{
				return;
			}
			SetIndex(index);
			if (ActionOnCheck != null)
			{
				ActionOnCheck();
			}
		}

		private void ReleaseButtons()
		{
			foreach (var button in _buttons)
			{
				button.Release();
			}
			_buttons.Clear();
		}
	}
}
