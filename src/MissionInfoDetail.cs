/*
 * The data of a mission reply (mission/info, mission/retire, achievement rewards): the player's missions,
 * each an object with UserMission's field names.
 */
using System.Collections.Generic;
using LitJson;

public class MissionInfoDetail
{
	public List<UserMission> user_mission_list = new List<UserMission>();

	public MissionInfoDetail(JsonData data)
	{
		JsonData list = data["user_mission_list"];
		for (int i = 0; i < list.Count; i++)
		{
			user_mission_list.Add(JsonMapper.ToObject<UserMission>(list[i].ToJson()));
		}
	}
}
