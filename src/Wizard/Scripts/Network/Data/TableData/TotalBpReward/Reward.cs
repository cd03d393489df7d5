/*
 * Copies one reward entry's integer fields from JSON, with reward_detail_id landing in rewardId.
 * Status is cast by position, so 0, 1 and 2 map to NotAcheived, NotReceived and Received, and any
 * other number stays an unnamed enum value.
 */
using LitJson;

namespace Wizard.Scripts.Network.Data.TableData.TotalBpReward
{
	public class Reward
	{
		#region public.

		public enum StatusList
		{
			NotAcheived,
			NotReceived,
			Received
		}

		public int id;

		public int rewardType;

		public int rewardId;

		public int rewardNumber;

		public int requireNumber;

		public StatusList status;
		#endregion

		public Reward(JsonData data)
		{
			id = data["id"].ToInt();
			rewardId = data["reward_detail_id"].ToInt();
			rewardType = data["reward_type"].ToInt();
			rewardNumber = data["reward_number"].ToInt();
			requireNumber = data["require_number"].ToInt();
			status = (StatusList)data["status"].ToInt();
		}
	}
}
