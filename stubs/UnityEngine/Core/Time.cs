// Stand-in for UnityEngine.Time: game and real time advance by a fixed step (1/30 s) each frame, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static double s_Time, s_RealTime, s_LevelLoadTime;
		static float s_TimeScale = 1f;

		/// <summary>
		/// Always the fixed step times timeScale, whereas Unity's deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return Step * s_TimeScale; } }
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		public static int frameCount { get; internal set; }

		internal static void Advance()
		{
			frameCount++;
			if (frameCount == 1) return;
			s_Time += Step * s_TimeScale;
			s_RealTime += Step;
		}

		internal static void Reset()
		{
			s_Time = s_RealTime = s_LevelLoadTime = 0;
			s_TimeScale = 1f;
			frameCount = 0;
		}
	}
}
