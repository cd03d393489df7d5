// Stand-in for NGUI's RealTime: time that ignores the time scale, from the engine's real-time clock; deltaTime is the
// real time per frame since the frame it was last read.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	static int sFrame = -1;
	static float sFrameTime;
	static float sDelta;

	public static float time { get { return Time.realtimeSinceStartup; } }

	public static float deltaTime
	{
		get
		{
			int f = Time.frameCount;
			if (f != sFrame)
			{
				float now = Time.realtimeSinceStartup;
				if (sFrame >= 0 && f > sFrame) sDelta = (now - sFrameTime) / (f - sFrame);
				else sDelta = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
				sFrame = f;
				sFrameTime = now;
			}
			return sDelta;
		}
	}
}
