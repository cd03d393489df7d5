// A timeline of an Fl tree: plays, pauses and stops at named labels; the root advances it every frame.
using System;
using UnityEngine;

namespace MELVEFEN.Main
{
	public class FlMotion : FlObjectBase
	{
		public enum ResetModeTypes
		{
			None,
			Reset,
		}

		public string _currentLabelName = string.Empty;
		public float _currentTime;
		public float _prevTime;
		// time the motion is held at while paused (negative while it runs)
		public float _fixObjectTime = -1f;

		private string _nextLabelName = string.Empty;
		private float _speed = 1f;
		private float _endTime = -1f;
		private Action _onEnd;
		private bool _isPlaying;
		private ResetModeTypes _resetMode = ResetModeTypes.Reset;
		private int _sortOffset;

		public FlMotion(GameObject gameObject, FlMotionParameter parameter, FlRoot root) : base(gameObject)
		{
			Parameter = parameter;
			SetRoot(root);
		}

		public FlMotionParameter Parameter { get; private set; }

		public FlObjectBase ParentObject { get; set; }

		public bool IsGrayscale { get; private set; }

		public bool IsPlaying { get { return _isPlaying; } }

		public string CurrentLabelName { get { return _currentLabelName; } }

		public float CurrentLabelTime { get { return _currentTime; } }

		public float CurrentLabelTimeLength
		{
			get
			{
				var label = (Parameter != null) ? Parameter.GetLabel(_currentLabelName) : null;
				return (label == null) ? 0f : label._frameCount * OneFrameTime;
			}
		}

		public float CurrentLabelNormalizeTime
		{
			get { float length = CurrentLabelTimeLength; return length <= 0f ? 1f : Mathf.Clamp01(_currentTime / length); }
		}

		public bool VisibleInHierarchy
		{
			get { return GameObject != null && GameObject.activeInHierarchy; }
		}

		private float OneFrameTime
		{
			get { return (Root != null && Root.Parameter != null) ? Root.Parameter.OneFrameTime : 1f / 30f; }
		}

		public void SetMotionPlay(string label)
		{
			SetMotionPlay(label, string.Empty, 0f, 1f, -1f, null);
		}

		// Plays label from startTime at speed up to endTime (negative: the label's end), then goes on with nextLabel or calls onEnd.
		public void SetMotionPlay(string label, string nextLabel, float startTime, float speed, float endTime, Action onEnd)
		{
			_currentLabelName = label ?? string.Empty;
			_nextLabelName = nextLabel ?? string.Empty;
			_prevTime = _currentTime = startTime;
			_speed = speed;
			_endTime = endTime;
			_onEnd = onEnd;
			_fixObjectTime = -1f;
			_isPlaying = true;
		}

		// Holds the current label at time.
		public void SetMotionPause(float time)
		{
			_prevTime = _currentTime;
			_currentTime = Mathf.Clamp(time, 0f, Mathf.Max(0f, CurrentLabelTimeLength));
			_fixObjectTime = _currentTime;
			_isPlaying = false;
		}

		// Holds the first frame of label.
		public void SetMotionPause(string label)
		{
			_currentLabelName = label ?? string.Empty;
			SetMotionPause(0f);
		}

		public void SetMotionStop()
		{
			_isPlaying = false;
			if (_resetMode == ResetModeTypes.Reset)
			{
				_prevTime = _currentTime = 0f;
			}
		}

		public void SetResetModeType(ResetModeTypes resetMode)
		{
			_resetMode = resetMode;
		}

		public void SetGrayscale(bool grayscale)
		{
			IsGrayscale = grayscale;
		}

		public void SetSortLayer(string sortingLayerName)
		{
			foreach (var renderer in Renderers())
			{
				renderer.sortingLayerName = sortingLayerName;
			}
		}

		// Draws this motion offset places above the others of its layer.
		public void SetSortOffset(int offset)
		{
			foreach (var renderer in Renderers())
			{
				renderer.sortingOrder += offset - _sortOffset;
			}
			_sortOffset = offset;
		}

		// Advances a playing motion by deltaTime.
		public void Update(float deltaTime)
		{
			if (!_isPlaying)
			{
				return;
			}
			_prevTime = _currentTime;
			_currentTime += deltaTime * _speed;
			float end = _endTime >= 0f ? _endTime : CurrentLabelTimeLength;
			if (_currentTime < end)
			{
				return;
			}
			_currentTime = end;
			var onEnd = _onEnd;
			if (!string.IsNullOrEmpty(_nextLabelName))
			{
				SetMotionPlay(_nextLabelName, string.Empty, 0f, _speed, -1f, null);
			}
			else
			{
				_isPlaying = false;
				_onEnd = null;
			}
			if (onEnd != null)
			{
				onEnd();
			}
		}

		private Renderer[] Renderers()
		{
			return GameObject != null ? GameObject.GetComponentsInChildren<Renderer>(true) : new Renderer[0];
		}
	}
}
