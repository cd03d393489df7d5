// The device's operating time in seconds from the monotonic clock (counted from the first call, so a float keeps fine steps); unaffected by clock changes.
using System.Diagnostics;

public static class TimeNativePlugin
{
	private static readonly Stopwatch _clock = Stopwatch.StartNew();

	public static float GetDeviceOperatingTime()
	{
		return (float)_clock.Elapsed.TotalSeconds;
	}
}
