/*
 * Accepts log messages at three levels and discards them all, since every method body is empty.
 */
using UnityEngine;

public class VideoHostingDebugger
{
    public static void Log(string strLog)
    {
    }

    public static void LogWarning(string strLog)
    {
    }

    public static void LogError(string strLog)
    {
    }
}
