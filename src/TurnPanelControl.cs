// The turn-start panel: shows whose turn begins, the turn number and the evolution points left, then hides itself.
using UnityEngine;

public class TurnPanelControl : MonoBehaviour
{
	/// <summary>
	/// Seconds the panel stays visible after each StartUI before it hides itself.
	/// </summary>
	private const float DisplayTime = 1.6f;

	[SerializeField]
	private UILabel _turnCountLabel;
	[SerializeField]
	private UILabel _evolCountLabel;
	[SerializeField]
	private UISprite _playerTurnSprite;
	[SerializeField]
	private UISprite _enemyTurnSprite;

	/// <summary>
	/// Time left on screen; zero or below means idle, and Update does nothing.
	/// </summary>
	private float _remainingTime;

	private void Update()
	{
		if (_remainingTime <= 0f)
		{
			return;
		}
		_remainingTime -= Time.deltaTime;
		if (_remainingTime <= 0f)
		{
			// Deactivating the object also stops Update until StartUI activates it again.
			gameObject.SetActive(false);
		}
	}

	public void StartUI(int turnCount, int evolCount, bool isPlayer)
	{
		gameObject.SetActive(true);
		if (_turnCountLabel != null)
		{
			_turnCountLabel.text = turnCount.ToString();
		}
		if (_evolCountLabel != null)
		{
			_evolCountLabel.text = evolCount.ToString();
			// The evolution count shows only on the player's own turn and only when above zero.
			_evolCountLabel.gameObject.SetActive(isPlayer && evolCount > 0);
		}
		if (_playerTurnSprite != null)
		{
			_playerTurnSprite.gameObject.SetActive(isPlayer);
		}
		if (_enemyTurnSprite != null)
		{
			_enemyTurnSprite.gameObject.SetActive(!isPlayer);
		}
		// Reset on every call, so a second StartUI while the panel is showing gives it a full 1.6
		// s again.
		_remainingTime = DisplayTime;
	}
}
