// A screen built of MecanimStateBase states: switches between them (closing the current one, with its close animation) and updates the open one.
using UnityEngine;

public class MecanimSceneBase : MonoBehaviour
{
	[SerializeField] private Animator m_animator;
	[SerializeField] private float m_closeAnimTime = 0.3f;

	private MecanimStateBase m_current;
	private MecanimStateBase m_closing;
	private MecanimStateBase m_next;
	private float m_closeTimer;

	public MecanimStateBase CurrentState { get { return m_current; } }

	// Closes the current state (unless it refuses and isForce is false) and opens next; isSkip skips the close animation.
	public void ChangeState(MecanimStateBase next, bool isSkip, bool isForce)
	{
		if (m_closing != null)
		{
			FinishClose();
		}
		if (m_current != null)
		{
			if (!isForce && !m_current.onCloseRequest(next, isSkip))
			{
				return;
			}
			m_current.onClose();
			if (!isSkip && !string.IsNullOrEmpty(m_current.CloseStateName))
			{
				if (m_animator != null)
				{
					m_animator.SetTrigger(m_current.CloseStateName);
				}
				m_closing = m_current;
				m_next = next;
				m_closeTimer = m_closeAnimTime;
				m_current = null;
				return;
			}
			m_current.onFinishCloseAnim();
		}
		Open(next);
	}

	// Passes an animation event to the open (or closing) state.
	public void Notify(int value)
	{
		var state = m_closing ?? m_current;
		if (state != null)
		{
			state.onNotify(value);
		}
	}

	protected virtual void Update()
	{
		if (m_closing != null)
		{
			m_closing.onUpdateCloseAnim();
			m_closeTimer -= Time.deltaTime;
			if (m_closeTimer <= 0f)
			{
				FinishClose();
			}
			return;
		}
		if (m_current != null)
		{
			m_current.onMove();
		}
	}

	private void FinishClose()
	{
		var closing = m_closing;
		var next = m_next;
		m_closing = null;
		m_next = null;
		closing.onFinishCloseAnim();
		Open(next);
	}

	private void Open(MecanimStateBase next)
	{
		m_current = next;
		if (next != null)
		{
			next.CloseStateName = string.Empty;
			next.onOpen();
		}
	}
}
