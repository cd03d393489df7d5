// Stands for the base of the network battle timers: from a start moment, IntervakCheck runs once a second until the checker is stopped.
using System;
using System.Collections;
using UnityEngine;

public abstract class NetworkBattleIntervalCheckerBase
{
	private const float CHECK_INTERVAL = 1.0f;

	protected long startTick;

	private int _generation;

	public bool IsChecking { get; private set; }

	public void StartChecker()
	{
		SetStartTickToStartChecker(DateTime.Now.Ticks);
	}

	// Starts (or restarts) counting from the given moment, e.g. the time a recovered record was written.
	public void SetStartTickToStartChecker(long tick)
	{
		startTick = tick;
		IsChecking = true;
		_generation++;
		BattleCoroutine.GetInstance().StartCoroutine(CheckLoop(_generation));
	}

	public void StopChecker()
	{
		IsChecking = false;
		_generation++;
	}

	private IEnumerator CheckLoop(int generation)
	{
		float elapsed = 0f;
		while (IsChecking && generation == _generation)
		{
			elapsed += Time.deltaTime;
			if (elapsed >= CHECK_INTERVAL)
			{
				elapsed = 0f;
				IntervakCheck();
			}
			yield return null;
		}
	}

	// Called once per interval while checking; subclasses compare the elapsed time with their limit.
	protected virtual void IntervakCheck()
	{
	}
}
