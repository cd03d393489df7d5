/*
 * Base of the game's app-server tasks: the endpoint comes from ApiType.ApiList[type] under the app
 * server root, and the static handlers are the default callbacks callers hand to NetworkManager.Connect.
 */
using Cute;
using LitJson;
using UnityEngine;

namespace Wizard
{
	public class BaseTask : NetworkTask
	{
		public ApiType.Type type;

		public override string Url
		{
			get
			{
				return string.Format("{0}{1}", CustomPreference.GetApplicationServerURL(), ApiType.ApiList[type]);
			}
		}

		/// <summary>
		/// Default success callback for calls whose answer is only stored by Parse.
		/// </summary>
		public static void OnRequestFinishedEmpty(NetworkTask.ResultCode code)
		{
			Debug.Log("Request finished: " + code);
		}

		/// <summary>
		/// Default failure callback; NetworkManager has already shown the time-out or HTTP error popup.
		/// </summary>
		public static void OnRequestFailed(NetworkTask.ResultCode code)
		{
			Debug.LogWarning("Request failed: " + code);
		}

		/// <summary>
		/// Default result-code callback; NetworkTask has already shown the popup for the code.
		/// </summary>
		public static void OnFailedErrorCode(int code)
		{
			Debug.LogWarning("Request answered with result code " + code);
		}

		/// <summary>
		/// Fills the request of a battle-finish call from the battle's outcome.
		/// </summary>
		public void SettingFinishBattleParameter(int classId, TaskManager.BattleFinishStatus status, int totalTurn, int evolveCount, int enemyEvolveCount)
		{
			FinishBattleParam param = new FinishBattleParam();
			param.class_id = classId;
			param.result_type = (int)status;
			param.total_turn = totalTurn;
			param.evolve_count = evolveCount;
			param.enemy_evolve_count = enemyEvolveCount;
			Params = param;
		}

		/// <summary>
		/// True when the answer carries a non-empty "data" member.
		/// </summary>
		protected bool IsResponseDataExist(JsonData response)
		{
			if (response == null || !response.IsObject || !response.Keys.Contains("data"))
			{
				return false;
			}
			JsonData data = response["data"];
			if (data == null)
			{
				return false;
			}
			return (data.IsObject || data.IsArray) ? data.Count > 0 : true;
		}

		public class FinishBattleParam : BaseParam
		{
			public int class_id;
			public int result_type;
			public int total_turn;
			public int evolve_count;
			public int enemy_evolve_count;
		}
	}
}
