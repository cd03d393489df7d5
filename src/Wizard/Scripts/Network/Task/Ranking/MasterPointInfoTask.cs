/*
 * A shared base sends an empty parameter set and turns the reply's data node into a monthly
 * ranking stored as MasterPointInfo. The value is null when the parse fails or the data is
 * missing. The two subclasses differ only in the request type they set, one for the current
 * ranking and one for the previous. Both write to the same shared slot.
 */
#define USE_DBGSYS
using UnityEngine;
using Wizard.Scripts.Network.Data.TaskData.MonthlyRanking;

namespace Wizard.Scripts.Network.Task.Ranking
{
public abstract class MasterPointInfoBaseTask : BaseTask
{
	#region Constructor
	/**
	 * @brief initialize
	 */
	protected MasterPointInfoBaseTask()
	{
	}

	#endregion


	#region Method
	/**
	 * @brief 通信パラメーター情報
	 */
	public class MasterPointInfoTaskParam : BaseParam
	{
		// 今はないけど
	}

	/**
	 * @brief POST parameter setting
	 */
	public void SetParameter()
	{
		var param = new MasterPointInfoTaskParam();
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

		// Whichever subclass ran last decides what MasterPointInfo holds.
		Wizard.Data.MasterPointInfo = (isSuccess && isNotNull) ? new Wizard.Scripts.Network.Data.TaskData.MonthlyRanking.MonthlyRanking(jsonData) : null;

		return ret;
	}
	#endregion
}

    public class MasterPointInfoTask : MasterPointInfoBaseTask
    {
        public MasterPointInfoTask()
        {
            type = ApiType.Type.MasterPointInfo;
        }
    }

    public class MasterPointPreviousInfoTask : MasterPointInfoBaseTask
    {
        public MasterPointPreviousInfoTask()
        {
            type = ApiType.Type.MasterPointPreviousInfo;
        }
    }
}
