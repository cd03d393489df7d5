/*
 * The game's single-pointer touch state, updated once a frame by GameMgr.Update from the first touch or
 * the left mouse button: down/press/up/none, first and current positions, flick, and the back-key lock.
 */
using UnityEngine;

public class InputMgr
{
	private enum State
	{
		None,
		Down,
		Press,
		Up,
	}

	// Virtual UI height positions are fixed to (GetFixedPos), and the shortest move that counts as a flick.
	private const float FIXED_SCREEN_HEIGHT = 720f;
	private const float FLICK_DISTANCE = 50f;
	private const float FLICK_TIME = 0.5f;

	private State m_State = State.None;
	private Vector3 m_Pos = Vector3.zero;
	private Vector3 m_FirstPos = Vector3.zero;
	private float m_DownTime = 0f;
	private bool m_IsFlick = false;
	private Vector3 m_FlickVec = Vector3.zero;
	private bool m_IsInputEnable = true;

	// False while a screen takes the device back key itself (FirstTips, 2Pick class select).
	public bool isBackKeyEnable = true;

	public void Update()
	{
		bool isTouch = false;
		Vector3 pos = m_Pos;
		if (m_IsInputEnable)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				isTouch = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
				pos = touch.position;
			}
			else
			{
				isTouch = Input.GetMouseButton(0);
				pos = Input.mousePosition;
			}
		}

		m_IsFlick = false;
		if (isTouch)
		{
			if (m_State == State.None || m_State == State.Up)
			{
				m_State = State.Down;
				m_FirstPos = pos;
				m_DownTime = Time.realtimeSinceStartup;
			}
			else
			{
				m_State = State.Press;
			}
			m_Pos = pos;
		}
		else if (m_State == State.Down || m_State == State.Press)
		{
			m_State = State.Up;
			m_FlickVec = m_Pos - m_FirstPos;
			m_IsFlick = m_FlickVec.magnitude >= FLICK_DISTANCE && Time.realtimeSinceStartup - m_DownTime <= FLICK_TIME;
		}
		else
		{
			m_State = State.None;
		}
	}

	public bool IsDown()
	{
		return m_State == State.Down;
	}

	public bool IsPress()
	{
		return m_State == State.Press;
	}

	public bool IsUp()
	{
		return m_State == State.Up;
	}

	public bool IsNone()
	{
		return m_State == State.None;
	}

	public bool IsFlick()
	{
		return m_IsFlick;
	}

	public Vector3 GetFlickVec()
	{
		return m_FlickVec;
	}

	public Vector3 GetPos()
	{
		return m_Pos;
	}

	public Vector3 GetFirstPos()
	{
		return m_FirstPos;
	}

	/// <summary>
	/// The current position in the fixed-height UI space, with the screen centre as origin.
	/// </summary>
	public Vector3 GetFixedPos()
	{
		float rate = Screen.height > 0 ? FIXED_SCREEN_HEIGHT / Screen.height : 1f;
		return new Vector3((m_Pos.x - Screen.width * 0.5f) * rate, (m_Pos.y - Screen.height * 0.5f) * rate, 0f);
	}

	/// <summary>
	/// Turns touch input off (e.g. while the face camera window is dragged); the state then releases.
	/// </summary>
	public void SetInputEnable(bool isEnable)
	{
		m_IsInputEnable = isEnable;
	}
}
