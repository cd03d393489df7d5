/*
 * Asks the server to grant a mission reward for one achievement type and level. SetParameter must
 * run first to build the request. On an OK reply, Parse replaces the shared mission info and
 * overwrites three of the cached currency counts.
 */
using System;
using LitJson;
using MainGame;

namespace Wizard
{
	/// <summary>
	/// ミッションの報酬受取タスク.
	/// </summary>
	public class AchievementReceiveRewardTask : BaseTask
	{
		public AchievementReceiveRewardTask()
		{
			type = ApiType.Type.AchievementReceiveReward;
		}

		/// <summary>
		/// パラメータの設定.
		/// </summary>
		public void SetParameter(int achievement_type, int level)
		{
			AchievementReceiveRewardTaskParam param = new AchievementReceiveRewardTaskParam();
			param.achievement_type = achievement_type;
			param.level = level;
			Params = param;
		}

		/// <summary>
		/// 正常応答による返却されたデータをパースする.
		/// </summary>
		protected override int Parse()
		{
			int errorCode = base.Parse();
			if (errorCode != ErrorCode.OK)
				return errorCode;

			// The mission detail is replaced with a new object built from the "data" node, so a
			// reference kept to the old MissionInfoDetail no longer matches Data.MissionInfo.data.
			Data.MissionInfo.data = new MissionInfoDetail(ResponseData["data"]);
			JsonData crystal_count = ResponseData[ResponseNode.RESPONSE_DATA_DATA][ResponseNode.RESPONSE_DATA_USER_CRYSTAL_COUNT];
			// Only total_crystal, red_ether and rupy are overwritten; free_crystal and
			// charge_crystal keep their values from the last load, and Data.Load.data must already
			// exist or this line throws.
			Data.Load.data.user_crystal_count.total_crystal = crystal_count[ResponseNode.RESPONSE_DATA_TOTAL_CRYSTAL].ToInt();
			Data.Load.data.user_crystal_count.red_ether = crystal_count[ResponseNode.RESPONSE_DATA_RED_ETHER].ToInt();
			Data.Load.data.user_crystal_count.rupy = crystal_count[ResponseNode.RESPONSE_DATA_RUPY].ToInt();

			return errorCode;
		}

		/// <summary>
		/// サーバーに送信するパラメータ.
		/// </summary>
		public class AchievementReceiveRewardTaskParam : BaseParam
		{
			public int achievement_type;
			public int level;
		}

	}
}
