/*
 * Singleton VfxMgr that ignores updates and immediate registrations and always reports ended;
 * sequential registration is inherited unchanged.
 */
namespace Wizard.Battle.View.Vfx
{
	public class NullVfxMgr : VfxMgr
	{
		private static NullVfxMgr _instance;

		private NullVfxMgr() { }

		public static NullVfxMgr GetInstance()
		{
			if (_instance == null)
			{
				_instance = new NullVfxMgr();
			}
			return _instance;
		}

		public override void Update(float dt) { }

		public override bool IsEnd { get { return true; } }

		public override void RegisterImmediateVfx<T>(T vfx) { }
	}
}
