/*
 * What a reply's achieved_info reports: the missions and achievements reached by the request
 * (achieved_mission_list, achieved_achievement_list) and the rewards granted with them (rewards).
 */
using System.Collections.Generic;
using LitJson;

public class AchievedInfo
{
	public List<UserMission> _missions = new List<UserMission>();
	public List<UserAchievement> _achievements = new List<UserAchievement>();
	public List<ReceivedReward> _rewards = new List<ReceivedReward>();

	public AchievedInfo()
	{
	}

	public AchievedInfo(JsonData data)
	{
		Read(data);
	}

	/// <summary>
	/// Replaces the lists with those of data; a missing or non-object data leaves them empty.
	/// </summary>
	public void Read(JsonData data)
	{
		_missions.Clear();
		_achievements.Clear();
		_rewards.Clear();
		if (data == null || !data.IsObject)
		{
			return;
		}
		foreach (JsonData m in Items(data, "achieved_mission_list"))
		{
			_missions.Add(UserMission.CreateAchievedMission(m));
		}
		foreach (JsonData a in Items(data, "achieved_achievement_list"))
		{
			_achievements.Add(UserAchievement.CreateAchievedAchievement(a));
		}
		foreach (JsonData r in Items(data, "rewards"))
		{
			_rewards.Add(new ReceivedReward(r));
		}
	}

	private static IEnumerable<JsonData> Items(JsonData data, string key)
	{
		if (!data.Keys.Contains(key) || data[key] == null || !data[key].IsArray)
		{
			yield break;
		}
		for (int i = 0; i < data[key].Count; i++)
		{
			yield return data[key][i];
		}
	}
}
