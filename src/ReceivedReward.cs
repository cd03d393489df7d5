// A reward the server granted (reward_type, reward_detail_id, reward_number), named and pictured like the arena rewards.
using LitJson;

public class ReceivedReward : Wizard.Scripts.Network.Data.TaskData.Arena.Reward
{
	public ReceivedReward(JsonData data) : base(data)
	{
	}
}
