/*
 * Fetches the battle point ranking with no parameters and publishes it as the shared
 * BattlePointInfo. The value is set to null when the parse fails or the reply has no data node.
 */
#define USE_DBGSYS
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.Ranking;

namespace Wizard.Scripts.Network.Task.Ranking
{
public class BattlePointInfoTask : BaseTask
{
	/**
	 * @brief 通信パラメーター情報
	 */
	public class BattlePointInfoTaskParam : BaseParam
	{
		// 今はないけど
	}

	/**
	 * @brief initialize
	 */
	public BattlePointInfoTask()
	{
		type = ApiType.Type.BattlePointInfo;
	}

	/**
	 * @brief POST parameter setting
	 */
	public void SetParameter()
	{
		var param = new BattlePointInfoTaskParam();
		Params = param;
	}

	/**
	 * @brief サーバーからのレスポンスをParseし保持する
	 * @return 処理終了コード
	 */
	protected override int Parse()
	{
		var ret = base.Parse();

		var isSuccess = ret == 1;
		var jsonData = ResponseData["data"];
		bool isNotNull = (jsonData != null);

		// Here, unlike the early-return tasks, a failed call clears the previous ranking instead
		// of keeping it.
		Wizard.Data.BattlePointInfo = (isSuccess && isNotNull) ? new Wizard.Scripts.Network.Data.TaskData.Ranking.Ranking(jsonData) : null;

		return ret;
	}
}

}
