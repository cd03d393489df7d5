// Limits the local player's turn in network battles: the count runs from the player's turn start, plays extend it, and at zero the turn is ended for the player.
using System.Collections;
using UnityEngine;

public class TurnEndTimeController
{
	private const float TURN_SECONDS = 90f;
	private const float EXTEND_SECONDS = 5f;
	private const float MAX_EXTEND_SECONDS = 30f;

	private readonly BattlePlayer _battlePlayer;
	private readonly OperateMgr _operateMgr;
	private float _restTime;
	private float _extended;
	private int _generation;

	public bool IsCounting { get; private set; }

	// The turn-end button keeps its own look; the controller only ends the turn.
	public TurnEndTimeController(BattlePlayer battlePlayer, OperateMgr operateMgr, TurnEndButtonUI turnEndButton)
	{
		_battlePlayer = battlePlayer;
		_operateMgr = operateMgr;
	}

	public void StartCountDown()
	{
		_restTime = TURN_SECONDS;
		_extended = 0f;
		IsCounting = true;
		_generation++;
		BattleCoroutine.GetInstance().StartCoroutine(CountDown(_generation));
	}

	public void EndCountDown()
	{
		IsCounting = false;
		_generation++;
	}

	// Each card played gives a little more time, up to a cap per turn.
	public void AddExtendTime()
	{
		if (!IsCounting || _extended >= MAX_EXTEND_SECONDS)
		{
			return;
		}
		float add = Mathf.Min(EXTEND_SECONDS, MAX_EXTEND_SECONDS - _extended);
		_extended += add;
		_restTime += add;
	}

	private IEnumerator CountDown(int generation)
	{
		while (IsCounting && generation == _generation)
		{
			_restTime -= Time.deltaTime;
			if (_restTime <= 0f)
			{
				IsCounting = false;
				if (_battlePlayer.IsSelfTurn)
				{
					_operateMgr.PlayerTurnEnd(true);
				}
				yield break;
			}
			yield return null;
		}
	}
}
