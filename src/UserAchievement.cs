// An achievement level: its progress toward the goal, its reward and status (0 not reached, 1 reward to receive,
// 2 received); a reply that reports it as reached carries only the achieved message the screens show.
using LitJson;

public class UserAchievement : HeaderData
{
	public int achievement_type;
	public int level;
	public int total_count;
	public int require_number;
	public int status;
	public int reward_type;
	public int reward_detail_id;
	public int reward_number;
	public string achieved_message;

	public static UserAchievement CreateAchievedAchievement(JsonData data)
	{
		return new UserAchievement { achieved_message = data["achieved_message"].ToString() };
	}
}
