// A value that eases from a start value to an end value over a blend time (advanced by Update).
namespace MELVEFEN.Main
{
	public class FlBlendValue : FlBlendBase
	{
		private float _startValue;
		private float _endValue;
		private float _blendTime;
		private float _time;
		private BlendTypes _blendType;

		public FlBlendValue(float startValue, float endValue, float blendTime, BlendTypes blendType)
		{
			_startValue = startValue;
			_endValue = endValue;
			_blendTime = blendTime;
			_blendType = blendType;
		}

		// Progress of the blend (0..1).
		public float CurrentBlendValue
		{
			get { return _blendTime <= 0f ? 1f : FlCommon.LimitValue(_time / _blendTime, 0f, 1f); }
		}

		public float CurrentValue
		{
			get { return _startValue + (_endValue - _startValue) * Ease(_blendType, CurrentBlendValue); }
		}

		public void SetStartValue(float value) { _startValue = value; }

		public void SetEndValue(float value) { _endValue = value; }

		public void SetBlendTime(float time) { _blendTime = time; }

		public void SetBlendType(BlendTypes type) { _blendType = type; }

		// Starts the blend again from its start value.
		public void Reset()
		{
			_time = 0f;
		}

		public void Update(float deltaTime)
		{
			_time += deltaTime;
		}
	}
}
