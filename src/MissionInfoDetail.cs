/*
 * The data of a mission reply (mission/info, mission/retire, achievement rewards): the player's missions,
 * each an object with UserMission's field names, and the next level of each achievement (UserAchievement's).
 */
using System.Collections.Generic;
using LitJson;

public class MissionInfoDetail
{
	public List<UserMission> user_mission_list = new List<UserMission>();
	public List<UserAchievement> user_achievement_list = new List<UserAchievement>();

	public MissionInfoDetail(JsonData data)
	{
		JsonData list = data["user_mission_list"];
		for (int i = 0; i < list.Count; i++)
		{
			user_mission_list.Add(JsonMapper.ToObject<UserMission>(list[i].ToJson()));
		}
		list = data["user_achievement_list"];
		for (int i = 0; i < list.Count; i++)
		{
			user_achievement_list.Add(JsonMapper.ToObject<UserAchievement>(list[i].ToJson()));
		}
	}
}
