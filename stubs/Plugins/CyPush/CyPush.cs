// Stand-in for the CyPush push-notification component: there is no device notification centre, so scheduled local
// notifications are kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CyPush : MonoBehaviour
{
	struct Scheduled
	{
		public string message, title;
		public DateTime time;
		public int id;
	}

	readonly List<Scheduled> scheduled = new List<Scheduled>();

	public void ScheduleLocalNotification(string message, DateTime time, string title, int id)
	{
		scheduled.RemoveAll(s => s.id == id);
		scheduled.Add(new Scheduled { message = message, title = title, time = time, id = id });
		Debug.Log(string.Format("CyPush: notification {0} \"{1}\" at {2:u}", id, title, time));
	}
}
