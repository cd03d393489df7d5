/*
 * Requests a room two-pick deck reset with an empty parameter object. Parse returns the base code
 * on both paths and stores nothing, so local draft state is not cleared here.
 */
namespace Wizard
{
	public class OpenRoom2PickBattleDeckResetTask : BaseTask
	{
		public OpenRoom2PickBattleDeckResetTask() : base()
		{
			type = ApiType.Type.OpenRoom2PickBattleDeckReset;
		}

		public void SetParameter()
		{
			OpenRoom2PickBattleDeckResetParam param = new OpenRoom2PickBattleDeckResetParam();


			Params = param;
		}

		protected override int Parse()
		{
			int code = base.Parse();

			if (code != 1)
			{
				return code;
			}
			return code;
		}

		public class OpenRoom2PickBattleDeckResetParam : BaseParam
		{
		}
	}
}
