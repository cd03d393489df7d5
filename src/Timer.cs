/*
 * Counts a duration down by Time.deltaTime on each Update call, then sets IsEnd and raises its end
 * callback exactly once; DelayMethod is a coroutine that waits the given seconds and then runs the
 * action if one was passed.
 */
using System.Collections;
using UnityEngine;

public class Timer
{
	public event OnEndDelegate onEndEvent;
	public delegate void OnEndDelegate();

	private float fRemain;
	public bool IsEnd { get; private set; }
	
	public Timer(float time, OnEndDelegate onEndEvent) {
		fRemain = time;
		this.onEndEvent = onEndEvent;
		IsEnd = false;
	}
	
	//called in update to count the lifetime
	public void Update() {
		if (IsEnd == true) {
			return;
		}
		
		fRemain -= Time.deltaTime;
		if (fRemain > 0.0f) {
			return;
		}
		
		IsEnd = true;
		onEndEvent.Invoke();
	}

	public static IEnumerator DelayMethod(float waitTime, System.Action process)
	{
		yield return new WaitForSeconds(waitTime);
		if(process != null)
			process();
	}
}
