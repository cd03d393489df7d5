// The player's turn-end button: shown (usable, pulsing when nothing is left to do) on the player's turn, greyed out otherwise, and lockable by tutorials/watching.
using UnityEngine;

public class TurnEndButtonUI : MonoBehaviour
{
	private const float PulsePeriod = 1.2f;
	private const float PulseAmplitude = 0.08f;

	// While set, EnableButton does nothing (tutorial steps, watching a battle).
	public bool _isButtonForcedOff;

	private UIButton _button;
	private bool _isPulsating;
	private float _pulseTime;
	private Vector3 _baseScale = Vector3.one;

	private void Awake()
	{
		_button = GetComponent<UIButton>();
		_baseScale = transform.localScale;
	}

	private void Update()
	{
		if (!_isPulsating)
		{
			return;
		}
		_pulseTime += Time.deltaTime;
		float s = 1f + PulseAmplitude * Mathf.Sin(_pulseTime * Mathf.PI * 2f / PulsePeriod);
		transform.localScale = _baseScale * s;
	}

	public GameObject GetTurnEndButton()
	{
		return gameObject;
	}

	public Vector3 GetBtnPosition()
	{
		return transform.position;
	}

	// Makes the button usable; it pulses when the player can end the turn with nothing left to do.
	public void ShowBtn(bool canEndTurnImmediately)
	{
		EnableButton();
		if (canEndTurnImmediately && !_isButtonForcedOff)
		{
			EnableEndTurnPulsateEffect();
		}
		else
		{
			DisableEndTurnPulsateEffect();
		}
	}

	public void HideBtn()
	{
		DisableEndTurnPulsateEffect();
		DisableButton();
	}

	public void EnableButton()
	{
		if (_isButtonForcedOff)
		{
			return;
		}
		SetButtonEnabled(true);
	}

	public void DisableButton()
	{
		SetButtonEnabled(false);
	}

	public void EnableEndTurnPulsateEffect()
	{
		if (_isPulsating)
		{
			return;
		}
		_baseScale = transform.localScale;
		_pulseTime = 0f;
		_isPulsating = true;
	}

	public void DisableEndTurnPulsateEffect()
	{
		if (!_isPulsating)
		{
			return;
		}
		_isPulsating = false;
		transform.localScale = _baseScale;
	}

	private void SetButtonEnabled(bool isEnabled)
	{
		if (_button == null)
		{
			_button = GetComponent<UIButton>();
		}
		if (_button != null)
		{
			_button.isEnabled = isEnabled;
		}
	}
}
