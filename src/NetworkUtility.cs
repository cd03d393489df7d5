/*
 * Turns a tick count taken from DateTime.Now into whole seconds elapsed. A zero start time means
 * there is none, and the result is 0.
 */
using UnityEngine;

public static class NetworkUtility
{
    public static int GetTimeSpanSecond(long oldTimer)
    {
        if (oldTimer == 0)
        {
            oldTimer = System.DateTime.Now.Ticks;
        }

        System.DateTime dateTime = System.DateTime.Now;
        long timeSpan = dateTime.Ticks - oldTimer;
        System.TimeSpan span = new System.TimeSpan(timeSpan);
        // The cast truncates, so 2.9 seconds gives 2.
        return (int)span.TotalSeconds;
    }

}
