// A number shown with digit images: each digit object (prefix + index) shows its digit; the value can blend to a new one.
using System.Collections.Generic;
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlImageNumber : FlUIBase
	{
		public enum AlignTypes
		{
			Left,
			Center,
			Right,
		}

		private const int MaxDigit = 10;

		private readonly List<FlMotion> _digitMotions = new List<FlMotion>();
		private readonly FlBlendValue _blend = new FlBlendValue(0f, 0f, 0f, FlBlendBase.BlendTypes.Down);
		private int _digit = 1;
		private AlignTypes _alignType = AlignTypes.Right;

		public FlImageNumber(FlRoot root, GameObject rootObject, string motionPath, string digitObjectPrefix, string digitMotionPath)
			: base(root, rootObject, motionPath)
		{
			Create();
			for (int i = 0; i < MaxDigit; i++)
			{
				var digitObject = FlUtility.Find<Transform>(rootObject, digitObjectPrefix + i.ToString("00"), false);
				if (digitObject == null)
				{
					break;
				}
				var motion = FlUtility.FindUI<FlMotion>(root, digitObject.gameObject, digitMotionPath, false);
				if (motion != null)
				{
					_digitMotions.Add(motion);
				}
			}
		}

		public int Value { get; private set; }

		public void SetBlendTime(float time)
		{
			_blend.SetBlendTime(time);
		}

		// Shows value; with blend the shown number runs from the current one to it over the blend time.
		public void SetValue(int value, bool blend)
		{
			_blend.SetStartValue(blend ? _blend.CurrentValue : value);
			_blend.SetEndValue(value);
			_blend.Reset();
			Value = value;
			ShowNumber(blend ? Mathf.RoundToInt(_blend.CurrentValue) : value);
		}

		public void SetDigit(int digit)
		{
			_digit = Mathf.Clamp(digit, 1, Mathf.Max(1, _digitMotions.Count));
			ShowNumber(Mathf.RoundToInt(_blend.CurrentValue));
		}

		public void SetAlignType(AlignTypes alignType)
		{
			_alignType = alignType;
			ShowNumber(Mathf.RoundToInt(_blend.CurrentValue));
		}

		public override void Update(bool update = true)
		{
			base.Update(update);
			if (update && _blend.CurrentBlendValue < 1f)
			{
				_blend.Update(Time.deltaTime);
				ShowNumber(Mathf.RoundToInt(_blend.CurrentValue));
			}
		}

		// Each digit motion is held at the frame of its digit (frame n shows n); unused digits are hidden.
		private void ShowNumber(int number)
		{
			string text = Mathf.Abs(number).ToString();
			int shown = Mathf.Max(_digit, text.Length);
			int first = (_alignType == AlignTypes.Left) ? 0 : (_alignType == AlignTypes.Center ? (_digitMotions.Count - shown) / 2 : _digitMotions.Count - shown);
			first = Mathf.Max(0, first);
			text = text.PadLeft(shown, '0');
			for (int i = 0; i < _digitMotions.Count; i++)
			{
				int index = i - first;
				bool visible = index >= 0 && index < text.Length;
				var motion = _digitMotions[i];
				if (motion.GameObject != null)
				{
					motion.GameObject.SetActive(visible);
				}
				if (visible)
				{
					float oneFrame = (Root != null) ? Root.Parameter.OneFrameTime : 1f / 30f;
					motion.SetMotionPause((text[index] - '0') * oneFrame);
				}
			}
		}
	}
}
