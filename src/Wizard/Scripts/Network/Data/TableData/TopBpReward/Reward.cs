/*
 * Holds one reward tier, read from JSON: what it gives, the points it needs and its claim status.
 */
namespace Wizard.Scripts.Network.Data.TableData.TopBpReward
{
	using LitJson;

	public class Reward
	{
		public enum StatusList
		{
			NotAcheived = 0,
			NotReceived = 1,
			Received = 2
		}

		public int id;
		public int rewardType;
		public int rewardId;
		public int rewardNumber;
		public int requiredPoint;
		public StatusList status;

		public Reward(JsonData data)
		{
			this.id = data["id"].ToInt();
			// The reward id comes from the reward_detail_id key.
			this.rewardId = data["reward_detail_id"].ToInt();
			this.rewardType = data["reward_type"].ToInt();
			this.rewardNumber = data["reward_number"].ToInt();
			this.requiredPoint = data["required_point"].ToInt();
			// The number is cast straight to StatusList, so a value outside the three listed is
			// kept as it is.
			this.status = (StatusList)data["status"].ToInt();
		}
	}
}
