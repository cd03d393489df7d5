// Base of the Fl blends: how a value eases from its start to its end over the blend time.
namespace MELVEFEN.Main
{
	public class FlBlendBase
	{
		public enum BlendTypes
		{
			Linear,
			Up,
			Down,
		}

		// The eased progress (0..1) for linear progress t: Up starts slowly, Down ends slowly.
		public static float Ease(BlendTypes type, float t)
		{
			t = FlCommon.LimitValue(t, 0f, 1f);
			switch (type)
			{
			case BlendTypes.Up:
				return t * t;
			case BlendTypes.Down:
				return 1f - (1f - t) * (1f - t);
			default:
				return t;
			}
		}
	}
}
