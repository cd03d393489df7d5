/*
 * A mission record with progress, reward and display fields; a static factory builds one from JSON
 * that holds only the achieved message.
 */
using LitJson;

public class UserMission : HeaderData
{
	public int id;
	public int mission_id;
	public int mission_status;
	public int total_count;
	public string mission_title;
	public string mission_name;
	public int display_order;
	public int require_number;
	public string reward_name;
	public int reward_type;
	public int reward_id;
	public int reward_number;
	public string reward_detail;
	public long start_time;
	public string achieved_message;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
	public bool default_flag;

	/// <summary>
	/// Every other field stays at its default, so callers get an object with only the message set.
	/// </summary>
	public static UserMission CreateAchievedMission(JsonData data)
	{
		return new UserMission
				{
						achieved_message = data["achieved_message"].ToString()
				};
	}
}
