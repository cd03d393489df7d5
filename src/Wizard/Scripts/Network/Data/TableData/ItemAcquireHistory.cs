/*
 * One entry of the item acquisition history: what was received (reward type, detail id, number,
 * and the same named and pictured as a reward), why, and when.
 */
namespace Wizard.Scripts.Network.Data.TableData
{
	using LitJson;
	using System;

	public class ItemAcquireHistory
	{
		public int rewardType;
		public int rewardDetailId;
		public int rewardNumber;
		public string reason;
		public DateTime createTime;
		public ReceivedReward reward;

		public ItemAcquireHistory(JsonData data)
		{
			this.rewardType = data["reward_type"].ToInt();
			this.rewardDetailId = data["reward_detail_id"].ToInt();
			this.rewardNumber = data["reward_number"].ToInt();
			this.reason = data["reason"] != null ? data["reason"].ToString() : string.Empty;
			this.createTime = DateTime.Parse(data["create_time"].ToString());
			this.reward = new ReceivedReward(data);
		}
	}
}
