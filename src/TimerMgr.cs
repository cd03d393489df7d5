/*
 * Keeps Timer objects, ticks each from its own Update and drops any that have ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimerMgr
{
	private IList<Timer> timerList = new List<Timer>();
	
	public void Dispose() {
		timerList.Clear();
	}
	
	public void Update() {
		// Walks backwards so RemoveAt does not shift the unvisited timers and skip one.
		for (int i = timerList.Count - 1; i >= 0; --i) {
			Timer timer = timerList[i];
			
			timer.Update();
			
			if (timer.IsEnd == true) {
				timerList.RemoveAt(i);
			}
		}
	}

	public void Add(Timer timer)
	{
		timerList.Add (timer);
	}

	public void Remove(Timer timer)
	{
		timerList.Remove (timer);
	}
}
