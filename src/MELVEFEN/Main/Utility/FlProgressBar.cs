// A progress bar: the bar's motion is held at the point of its timeline that matches the value between min and max.
using UnityEngine;

namespace MELVEFEN.Main.Utility
{
	public class FlProgressBar : FlUIBase
	{
		private readonly float _minValue;
		private readonly float _maxValue;

		public FlProgressBar(FlRoot root, GameObject rootObject, string motionPath, float minValue, float maxValue)
			: base(root, rootObject, motionPath)
		{
			Create();
			_minValue = minValue;
			_maxValue = maxValue;
			SetValue(minValue);
		}

		public float Value { get; private set; }

		public void SetValue(float value)
		{
			Value = FlCommon.LimitValue(value, _minValue, _maxValue);
			if (_motion != null)
			{
				float range = _maxValue - _minValue;
				float percent = range <= 0f ? 1f : (Value - _minValue) / range;
				_motion.SetMotionPause(percent * Mathf.Max(0f, _motion.CurrentLabelTimeLength - _root.Parameter.OneFrameTime));
			}
		}
	}
}
