/*
 * Time helpers: server "now" from a server timestamp and the real-time clock reading taken with it, unix
 * seconds, a countdown to an end time, and a clock that device clock changes cannot move.
 */
using System;
using UnityEngine;

namespace Cute
{
	public class TimeUtil
	{
		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static readonly DateTime ABSOLUTE_BASE = DateTime.Now;

		public class TimeLeftParam
		{
			public long totalSeconds;
			public int days;
			public int hours;
			public int minutes;
			public int seconds;
			public bool isEnd;
		}

		public static long ToUnixTime(DateTime time)
		{
			return (long)(time.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
		}

		/// <summary>
		/// Server now: serverTime (unix seconds) plus the real time passed since connectClientTime was read.
		/// </summary>
		public static DateTime GetNowTime(long serverTime, float connectClientTime)
		{
			double passed = Time.realtimeSinceStartup - connectClientTime;
			return UNIX_EPOCH.AddSeconds(serverTime + passed).ToLocalTime();
		}

		/// <summary>
		/// Time left from now until endTime (unix seconds), less consumingTime seconds; isEnd once none is left.
		/// </summary>
		public static TimeLeftParam GetTimeLeft(long now, long endTime, long consumingTime)
		{
			TimeLeftParam param = new TimeLeftParam();
			long left = Math.Max(0L, endTime - now - consumingTime);
			param.totalSeconds = left;
			param.days = (int)(left / 86400);
			param.hours = (int)(left % 86400 / 3600);
			param.minutes = (int)(left % 3600 / 60);
			param.seconds = (int)(left % 60);
			param.isEnd = left == 0;
			return param;
		}

		/// <summary>
		/// A steady clock: the start time plus the real time since start-up.
		/// </summary>
		public static DateTime GetAbsoluteTime()
		{
			return ABSOLUTE_BASE.AddSeconds(Time.realtimeSinceStartup);
		}
	}
}
