/*
 * Tracks one finger ID, or, when there are no touches, the mouse button with the same number,
 * through a four-state press cycle that Update advances once per frame. While the press is held,
 * each frame converts the screen position to fix-view coordinates through FlUtility, derives
 * movement, speed and acceleration, and keeps the latest samples for averaging. Query methods read
 * the state to report press, hold, release, long or short presses and slides, optionally tested
 * against a collider through the input manager's collision manager. Update must run every frame
 * before queries, because Down_Init and Down_End last only until the next Update.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using MELVEFEN.Common;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

namespace MELVEFEN.Main.Utility
{
	public class FlInput
	{
		public enum DownLoopTypes
		{
			NotDownLoop = 0,
			DownLoopInRange,
			DownLoopOutRange,
		}

		public enum DownTypes
		{
			NotDown = 0,
			DownInRange,
			DownOutRange,
		}

		public enum SlideTypes
		{
			Horizontal = 0,
			Vertical,
			Both,
		}

		/// <summary>
		/// Down_Init and Down_End each last from one Update to the next, so GetDown and GetUp
		/// report a press or release once. Wait_Loop and Down_Loop persist until the input changes.
		/// </summary>
		public enum StateTypes
		{
			Wait_Loop = 0,
			Down_Init,
			Down_Loop,
			Down_End,
		}

		public enum UpTypes
		{
			NotUp = 0,
			UpInRange,
			UpOutRange,
		}

		private FlInputManager _inputManager;
		private int _targetId;
		private FlInput.StateTypes _currentState;
		private Vector3 _startFixViewPos;
		private Vector3 _currentFixViewPos;
		/// <summary>
		/// The prev fields hold the previous Down_Loop sample and are the baseline for the next
		/// frame's direction, speed and acceleration.
		/// </summary>
		private Vector3 _prevFixViewPos;
		private Vector3 _currentDirection;
		private Vector3 _currentScreenPos;
		/// <summary>
		/// This is the last read screen position, copied at the end of every Update. Position reads
		/// fall back to it when the tracked finger or button is not found.
		/// </summary>
		private Vector3 _prevScreenPos;
		private float _startDownTime;
		private float _currentDownTime;
		private float _prevDownTime;
		private float _currentSpeed;
		private float _prevSpeed;
		private float _currentAccel;
#pragma warning disable 0414
		private bool _enable = true;
#pragma warning restore 0414
		/// <summary>
		/// This is both the initial capacity of the lists and their maximum length.
		/// Update_Down_Loop drops the oldest entry once five are exceeded, so averages cover at
		/// most the five latest frames.
		/// </summary>
		private int _listCapacity = 5;

		public List<Vector3> _positionList;
		public List<Vector3> _directionList;
		public List<float> _speedList;
		public List<float> _accelList;

		public FlInput(FlInputManager inputManager, int targetId)
		{
			_inputManager = inputManager;
			_targetId = targetId;

			_positionList = new List<Vector3>(_listCapacity);
			_directionList = new List<Vector3>(_listCapacity);
			_speedList = new List<float>(_listCapacity);
			_accelList = new List<float>(_listCapacity);
		}

		public int TargetId { get { return _targetId; } }
		public bool Enable { get { return _enable; } }
		public StateTypes CurrentState { get { return _currentState; } }
		/// <summary>
		/// Zero during the Down_Init frame. After release it keeps the time of the last held frame
		/// until the next press resets both stamps.
		/// </summary>
		public float DownTime { get { return _currentDownTime - _startDownTime; } }
		public Vector3 FixViewPosition { get { return _currentFixViewPos; } }
		public Vector3 StartFixViewPosition { get { return _startFixViewPos; } }
		public Vector3 ScreenPosition { get { return FlUtility.GetScreenFromFixView(_currentFixViewPos); } }
		public Vector3 StartScreenPosition { get { return FlUtility.GetScreenFromFixView(_startFixViewPos); } }
		public float CurrentSpeed { get { return _currentSpeed; } }
		public float CurrentAccel { get { return _currentAccel; } }

		// スタート時の座標からの距離
		public Vector3 FixViewVectorFromStart { get { return _currentFixViewPos - _startFixViewPos; } }
		public float FixViewDistanceFromStart { get { return FixViewVectorFromStart.magnitude; } }
		public Vector3 ScreenVectorFromStart { get { return ScreenPosition - StartScreenPosition; } }
		public float ScreenDistanceFromStart { get { return ScreenVectorFromStart.magnitude; } }

		// 座標平均値
		public Vector3 AvarageFixViewPosition { get { return CalculateAvarageFixViewPosition(); } }

		// 方向平均値
		public Vector3 AvarageDirection { get { return CalculateAvarageDirection(); } }

		// 速度平均値
		public float AvarageSpeed { get { return CalculateAvarageSpeed(); } }

		// 加速度平均値
		public float AvarageAccel { get { return CalculateAvarageAccel(); } }

		/// <summary>
		/// A disabled tracker is forced back to Wait_Loop, so a press in progress is dropped and
		/// every query returns its Not value until the tracker is enabled again.
		/// </summary>
		public void Update()
		{
			if(!_enable)
			{
				_currentState = FlInput.StateTypes.Wait_Loop;
				return;
			}

			// The short-lived states are advanced first. After Down_Init, the same Update already
			// samples Down_Loop. After Down_End, a new press can be detected in the same frame.
			Update_Common_Start();

			switch(_currentState)
			{
				case FlInput.StateTypes.Wait_Loop:	Update_Wait_Loop();	break;
				case FlInput.StateTypes.Down_Loop:	Update_Down_Loop();	break;
			}

			Update_Common_End();
		}

		private void Update_Common_Start()
		{
			switch(_currentState)
			{
				case FlInput.StateTypes.Down_Init:	_currentState = FlInput.StateTypes.Down_Loop;	break;
				case FlInput.StateTypes.Down_End:	_currentState = FlInput.StateTypes.Wait_Loop;   break;
			}
		}

		private void Update_Common_End()
		{
			// This runs every frame, including while waiting, so the fallback in GeTouchPosition
			// is the most recent known position.
			_prevScreenPos = _currentScreenPos;
		}

		private void Update_Wait_Loop()
		{
			if(GetTouchDown())
			{
				Update_Down_Init();
			}
		}

		/// <summary>
		/// Resets every sample to the press point and clears the history, so nothing from an
		/// earlier press leaks into the averages. Speed stays zero until the first Down_Loop frame.
		/// </summary>
		private void Update_Down_Init()
		{
			_currentScreenPos = GeTouchPosition();
			_startFixViewPos = FlUtility.GetFixViewFromScreen(_currentScreenPos);
			_currentFixViewPos = _startFixViewPos;
			_prevFixViewPos = _startFixViewPos;

			_currentDirection = Vector3.zero;
			_startDownTime = Time.realtimeSinceStartup;
			_currentDownTime = Time.realtimeSinceStartup;
			_prevDownTime = Time.realtimeSinceStartup;
			_currentSpeed = 0.0f;
			_prevSpeed = 0.0f;
			_currentAccel = 0.0f;

			_positionList.Clear();
			_directionList.Clear();
			_speedList.Clear();
			_accelList.Clear();

			_currentState = FlInput.StateTypes.Down_Init;
		}

		private void Update_Down_Loop()
		{
			_currentScreenPos = GeTouchPosition();
			_currentFixViewPos = FlUtility.GetFixViewFromScreen(_currentScreenPos);
			// Direction is the raw per-frame movement in fix-view units and is not normalized.
			_currentDirection = _currentFixViewPos - _prevFixViewPos;

			_currentDownTime = Time.realtimeSinceStartup;
			_currentSpeed = 0.0f;
			_currentAccel = 0.0f;

			// Equal timestamps would divide by zero, so speed and acceleration stay at zero then.
			// Example: moving 10 units in 0.02 s gives a speed of 500, and from a previous speed
			// of 0 that is an acceleration of 25000.
			if(_currentDownTime != _prevDownTime)
			{
				_currentSpeed = _currentDirection.magnitude / (_currentDownTime - _prevDownTime);
				_currentAccel = (_currentSpeed - _prevSpeed) / (_currentDownTime - _prevDownTime);
			}

			_positionList.Add(_currentFixViewPos);
			_directionList.Add(_currentDirection);
			_speedList.Add(_currentSpeed);
			_accelList.Add(_currentAccel);

			if(_positionList.Count > _listCapacity)
			{
				_positionList.RemoveAt(0);
			}

			if(_directionList.Count > _listCapacity)
			{
				_directionList.RemoveAt(0);
			}

			if(_speedList.Count > _listCapacity)
			{
				_speedList.RemoveAt(0);
			}

			if(_accelList.Count > _listCapacity)
			{
				_accelList.RemoveAt(0);
			}

			// Release is checked after sampling, so the final frame's position is still recorded.
			// The state becomes Down_End, and the next Update returns it to Wait_Loop.
			if(GetTouchUp())
			{
				Update_Down_End();
			}

			_prevFixViewPos = _currentFixViewPos;
			_prevSpeed = _currentSpeed;
			_prevDownTime = _currentDownTime;
		}

		private void Update_Down_End()
		{
			_currentState = FlInput.StateTypes.Down_End;
		}

		// Functions
		public void SetEnable(bool enable)
		{
			_enable = enable;
		}

		private Vector3 CalculateAvarageFixViewPosition()
		{
			Vector3 pos = Vector3.zero;

			if(_positionList.Count > 0)
			{
				for(int i = 0; i < _positionList.Count; i++ )
				{
					pos += _positionList[i];
				}

				pos /= (float)_positionList.Count;
			}

			return pos;
		}

		/// <summary>
		/// Averages the retained per-frame movements and normalizes the result, giving a unit
		/// direction, or zero when the list is empty.
		/// </summary>
		private Vector3 CalculateAvarageDirection()
		{
			Vector3 direction = Vector3.zero;

			if(_directionList.Count > 0)
			{
				for(int i = 0; i < _directionList.Count; i++ )
				{
					direction += _directionList[i];
				}

				direction /= (float)_directionList.Count;
				direction.Normalize();
			}

			return direction;
		}

		private float CalculateAvarageSpeed()
		{
			float speed = 0.0f;

			if(_speedList.Count > 0)
			{
				for(int i = 0; i < _speedList.Count; i++ )
				{
					speed += _speedList[i];
				}

				speed /= (float)_speedList.Count;
			}

			return speed;
		}

		private float CalculateAvarageAccel()
		{
			float accel = 0.0f;

			if(_accelList.Count > 0)
			{
				for(int i = 0; i < _accelList.Count; i++ )
				{
					accel += _accelList[i];
				}

				accel /= (float)_accelList.Count;
			}

			return accel;
		}

		/// <summary>
		/// Sums the distances between consecutive retained positions, so five samples give four
		/// segments and a single sample gives zero.
		/// </summary>
		private float CalculateLength()
		{
			float length = 0.0f;

			if(_positionList.Count > 0)
			{
				for(int i = 0; i < _positionList.Count; i++ )
				{
					Vector3 pos = _positionList[i];

					if(i > 0)
					{
						Vector3 prevPos = _positionList[i - 1];
						Vector3 direction = pos - prevPos;
						length += direction.magnitude;
					}
				}
			}

			return length;
		}

		/// <summary>
		/// The camera must not be null. The fix-view position is mapped back to the screen and then
		/// through that camera's ScreenToWorldPoint.
		/// </summary>
		public Vector3 GetWorldPosition(Camera camera)
		{
			return camera.ScreenToWorldPoint(ScreenPosition);
		}

		public Vector3 GetStartWorldPosition(Camera camera)
		{
			return camera.ScreenToWorldPoint(StartScreenPosition);
		}

		/// <summary>
		/// Both points go through the same camera, so the vector reflects only that camera's
		/// projection.
		/// </summary>
		public Vector3 GetWorldVectorFromStart(Camera camera)
		{
			Vector3 pos = GetWorldPosition(camera);
			Vector3 startPos = GetStartWorldPosition(camera);

			return pos - startPos;
		}

		/// <summary>
		/// With neither collider nor camera, the press counts as in range. If only one of them is
		/// given, HitCollision fails and DownOutRange is returned. GetDownLoop and GetUp follow the
		/// same pattern for their own states.
		/// </summary>
		public DownTypes GetDown(Collider collision = null, Camera camera = null)
		{
			if(_currentState != FlInput.StateTypes.Down_Init) return FlInput.DownTypes.NotDown;
			if(collision == null && camera == null) return FlInput.DownTypes.DownInRange;

			bool hit = HitCollision(collision, camera);
			if(hit) return FlInput.DownTypes.DownInRange;

			return FlInput.DownTypes.DownOutRange;
		}

		public DownLoopTypes GetDownLoop(Collider collision = null, Camera camera = null)
		{
			if(_currentState != FlInput.StateTypes.Down_Loop) return FlInput.DownLoopTypes.NotDownLoop;
			if(collision == null && camera == null) return FlInput.DownLoopTypes.DownLoopInRange;

			bool hit = HitCollision(collision, camera);
			if(hit) return FlInput.DownLoopTypes.DownLoopInRange;

			return FlInput.DownLoopTypes.DownLoopOutRange;
		}

		public UpTypes GetUp(Collider collision = null, Camera camera = null)
		{
			if(_currentState != FlInput.StateTypes.Down_End) return FlInput.UpTypes.NotUp;
			if(collision == null && camera == null) return FlInput.UpTypes.UpInRange;

			bool hit = HitCollision(collision, camera);
			if(hit) return FlInput.UpTypes.UpInRange;

			return FlInput.UpTypes.UpOutRange;
		}

		/// <summary>
		/// Only in-range holds qualify, and distance is measured from the press point. Horizontal
		/// uses only x, Vertical only y, and Both the full vector. Example: a start x of 100 and a
		/// current x of 130 give 30 horizontally, which starts a slide when SlideStartDistance is
		/// 30 or less.
		/// </summary>
		public bool GetSlideStart(Collider collision = null, Camera camera = null, SlideTypes slideType = SlideTypes.Both )
		{
			FlInput.DownLoopTypes downLoopType = GetDownLoop(collision, camera);
			if(downLoopType == FlInput.DownLoopTypes.NotDownLoop || downLoopType == FlInput.DownLoopTypes.DownLoopOutRange) return false;

			float distance = 0.0f;

			if(slideType == FlInput.SlideTypes.Horizontal)
			{
				distance = Mathf.Abs(_currentFixViewPos.x - _startFixViewPos.x);
			}
			else if(slideType == FlInput.SlideTypes.Vertical)
			{
				distance = Mathf.Abs(_currentFixViewPos.y - _startFixViewPos.y);
			}
			else
			{
				Vector3 dir = _currentFixViewPos - _startFixViewPos;
				distance = dir.magnitude;
			}

			if(distance < _inputManager.SlideStartDistance) return false;

			return true;
		}

		/// <summary>
		/// Unlike GetSlideStart, an out-of-range hold still counts, because only NotDownLoop is
		/// rejected.
		/// </summary>
		public bool GetLongDownLoop(Collider collision = null, Camera camera = null)
		{
			FlInput.DownLoopTypes downLoopType = GetDownLoop(collision, camera);
			if(downLoopType == FlInput.DownLoopTypes.NotDownLoop) return false;
			if(this.DownTime < _inputManager.LongTouchTime ) return false;

			return true;
		}

		public bool GetLongUp (Collider collision = null, Camera camera = null)
		{
			FlInput.UpTypes upType = GetUp(collision, camera);
			if(upType == FlInput.UpTypes.NotUp) return false;
			if(this.DownTime < _inputManager.LongTouchTime) return false;

			return true;
		}

		/// <summary>
		/// A DownTime equal to _shortTouchTime still counts as short. Durations between this
		/// threshold and LongTouchTime satisfy neither GetShortUp nor GetLongUp.
		/// </summary>
		public bool GetShortUp(Collider collision = null, Camera camera = null)
		{
			FlInput.UpTypes upType = GetUp(collision, camera);
			if(upType == FlInput.UpTypes.NotUp) return false;
			if(this.DownTime > _inputManager._shortTouchTime) return false;

			return true;
		}

		/// <summary>
		/// Overwrites _currentScreenPos as a side effect, so a hit test between Updates also
		/// changes the stored screen position.
		/// </summary>
		private Vector3 GetScreenPosition()
		{
			_currentScreenPos = GeTouchPosition();

			return _currentScreenPos;
		}

		/// <summary>
		/// Touches take priority over the mouse. When any touch is present, the mouse is ignored
		/// and the finger whose fingerId equals _targetId is used. A missing finger or an unpressed
		/// button returns the last known position.
		/// </summary>
		private Vector3 GeTouchPosition()
		{
			if(Input.touchCount == 0)
			{
				if(Input.GetMouseButton(_targetId))
				{
					return Input.mousePosition;
				}
				else
				{
					return _prevScreenPos;
				}
			}
			else
			{
				for(int i = 0; i < Input.touches.Length; i++)
				{
					Touch touch = Input.touches[i];
					if(touch.fingerId != _targetId) continue;

					return touch.position;
				}
			}

			return _prevScreenPos;
		}

		private bool GetTouchDown()
		{
			if(Input.touchCount == 0)
			{
				// The button must be held and also pressed this frame, so one click starts only
				// one press.
				if(Input.GetMouseButton(_targetId) && Input.GetMouseButtonDown(_targetId))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				for(int i = 0; i < Input.touches.Length; i++)
				{
					Touch touch = Input.touches[i];
					if(touch.phase != TouchPhase.Began) continue;
					if(touch.fingerId != _targetId) continue;

					return true;
				}
			}

			return false;
		}

		private bool GetTouchUp()
		{
			if(Input.touchCount == 0)
			{
				// With no touches and the button not held, a release is reported. This also ends a
				// touch press once every finger has been lifted.
				if(Input.GetMouseButton(_targetId))
				{
					if(Input.GetMouseButtonUp(_targetId)) return true;
					else return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				for(int i = 0; i < Input.touches.Length; i++)
				{
					Touch touch = Input.touches[i];
					if(touch.fingerId != _targetId) continue;
					// On this path, only the Ended or Canceled phase counts as a release.
					if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) continue;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The camera is only checked for null here, and a disabled collider never hits. The hit
		/// list comes from the collision manager at a freshly read screen position. The press is in
		/// range when any listed object's collider is the given one.
		/// </summary>
		private bool HitCollision(Collider collision, Camera camera)
		{
			if(collision == null) return false;
			if(camera == null) return false;
			if(!collision.enabled) return false;

			List<FlObjectBase> hitList = _inputManager.CollisionManager.GetFirstHitObject(GetScreenPosition());
			if(hitList.Count == 0) return false;

			if(hitList.Count == 1)
			{
				if(hitList[0].Collider != collision) return false;

				return true;
			}
			else
			{
				for(int i = 0; i < hitList.Count; i++)
				{
					FlObjectBase obj = hitList[i];
					if(obj.Collider == collision) return true;
				}
			}

			return false;
		}
	}
}
