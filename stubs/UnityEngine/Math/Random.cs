// Stand-in for UnityEngine.Random: Range (int max exclusive, float max inclusive) and value, over System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
		public static int Range(int min, int max) { return min < max ? s_Rng.Next(min, max) : (min > max ? max + 1 + s_Rng.Next(0, min - max) : min); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
