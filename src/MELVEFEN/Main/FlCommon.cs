// Shared constants and helpers of the Fl motion framework.
namespace MELVEFEN.Main
{
	public static class FlCommon
	{
		// prefix of the scene objects the framework builds for plain objects (motions use "MOT_", texts "TXT_")
		public const string ObjectPrefix = "OBJ_";

		public static void LimitValue(ref int value, int min, int max)
		{
			value = LimitValue(value, min, max);
		}

		public static void LimitValue(ref float value, float min, float max)
		{
			value = LimitValue(value, min, max);
		}

		public static int LimitValue(int value, int min, int max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float LimitValue(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}
	}
}
