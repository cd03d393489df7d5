// An achievement a reply reports as reached; the screens show its achieved message.
using LitJson;

public class UserAchievement : HeaderData
{
	public string achieved_message;

	public static UserAchievement CreateAchievedAchievement(JsonData data)
	{
		return new UserAchievement { achieved_message = data["achieved_message"].ToString() };
	}
}
