/*
 * Requests the player's missions (mission/info) and keeps the reply in Data.MissionInfo.data.
 */
namespace Wizard
{
	/// <summary>
	/// ミッション情報取得
	/// </summary>
	public class MissionInfoTask : BaseTask
	{
		public MissionInfoTask()
		{
			type = ApiType.Type.MissionInfo;
		}

		public void SetParameter()
		{
			Params = new MissionInfoTaskParam();
		}

		protected override int Parse()
		{
			int ret = base.Parse();
			if (ret != ErrorCode.OK)
			{
				return ret;
			}
			Data.MissionInfo.data = new MissionInfoDetail(ResponseData[ResponseNode.RESPONSE_DATA_DATA]);
			return ret;
		}

		public class MissionInfoTaskParam : BaseParam
		{
		}
	}
}
