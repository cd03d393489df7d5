/*
 * Empty Vfx that always reports ended and empty; GetInstance creates a shared instance on first
 * request.
 */
namespace Wizard.Battle.View.Vfx
{
	public class NullVfx : VfxBase
	{
		private static NullVfx _instance;

		public NullVfx() { }

		public static NullVfx GetInstance()
		{
			if (_instance == null)
			{
				_instance = new NullVfx();
			}
			return _instance;
		}

		public override bool IsEnd { get { return true; } }

		public override bool IsVfxNonEmpty()
		{
			return false;
		}
	}
}
