/*
 * The mission view (ViewScene.Mission). The home page opens it and sends MissionInfoTask, whose answer calls
 * UpdateMissions: one row per mission from the template row, with its name, progress, reward and a retire
 * button (MissionRetireTask), then one row per achievement level with a receive button (AchievementReceiveRewardTask)
 * while its reward waits.
 */
using LitJson;
using UnityEngine;
using Wizard;

public class Mission : UIBase
{
	[SerializeField]
	private MissionBase m_MissionBase;

	private static Mission m_Instance;

	public override void onFirstStart()
	{
		m_Instance = this;
		m_MissionBase.ListItemObjs.gameObject.SetActive(false);
		UIManager.GetInstance().creatTopBar(gameObject, Data.SystemText.Get("Mission_0001"), UIManager.ViewScene.MyPage);
		base.onFirstStart();
	}

	protected override void onOpen()
	{
		base.onOpen();
		// MissionInfoTask's answer may come before the view opens.
		if (Data.MissionInfo.data != null)
		{
			ShowMissions();
		}
		UIManager.GetInstance().OnReadyViewScene();
	}

	public override bool IsUseCommonBackground()
	{
		return true;
	}

	public override void deleteAction()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
		base.deleteAction();
	}

	/// <summary>
	/// Callback of MissionInfoTask: shows Data.MissionInfo in the open mission view.
	/// </summary>
	public static void UpdateMissions(Cute.NetworkTask.ResultCode code)
	{
		if (m_Instance != null)
		{
			m_Instance.ShowMissions();
		}
	}

	private void ShowMissions()
	{
		Transform list = m_MissionBase.MissionScrollView.transform;
		GameObject template = m_MissionBase.ListItemObjs.gameObject;
		for (int i = list.childCount - 1; i >= 0; i--)
		{
			if (list.GetChild(i).gameObject != template)
			{
				Destroy(list.GetChild(i).gameObject);
			}
		}
		foreach (UserMission mission in Data.MissionInfo.data.user_mission_list)
		{
			int id = mission.id;
			NguiObjs row = AddRow(list, template, "Mission" + mission.mission_id, mission.mission_name,
				Mathf.Min(mission.total_count, mission.require_number) + "/" + mission.require_number, mission.reward_name, "Common_0051");
			row.buttons[0].onClick.Add(new EventDelegate(() =>
			{
				MissionRetireTask task = new MissionRetireTask();
				task.SetParameter(id);
				StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, UpdateMissions, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
			}));
		}
		foreach (UserAchievement achievement in Data.MissionInfo.data.user_achievement_list)
		{
			int type = achievement.achievement_type, level = achievement.level;
			JsonData reward = new JsonData();
			reward["reward_type"] = achievement.reward_type;
			reward["reward_detail_id"] = achievement.reward_detail_id;
			reward["reward_number"] = achievement.reward_number;
			NguiObjs row = AddRow(list, template, "Achievement" + type, achievement.achieved_message,
				Mathf.Min(achievement.total_count, achievement.require_number) + "/" + achievement.require_number, RewardBase.GetRewardText(new ReceivedReward(reward)), "Mail_0002");
			row.buttons[0].isEnabled = achievement.status == 1;
			row.buttons[0].onClick.Add(new EventDelegate(() =>
			{
				AchievementReceiveRewardTask task = new AchievementReceiveRewardTask();
				task.SetParameter(type, level);
				StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, OnReceiveAchievement, BaseTask.OnRequestFailed, BaseTask.OnFailedErrorCode, true));
			}));
		}
		m_MissionBase.MissionScrollView.ResetPosition();
	}

	/// <summary>
	/// A row from the template: name, progress and reward labels, its button's label by text key.
	/// </summary>
	private static NguiObjs AddRow(Transform list, GameObject template, string name, string title, string progress, string reward, string buttonKey)
	{
		NguiObjs row = NGUITools.AddChild(list.gameObject, template).GetComponent<NguiObjs>();
		row.gameObject.name = name;
		row.gameObject.SetActive(true);
		row.labels[0].text = title;
		row.labels[1].text = progress;
		row.labels[2].text = reward;
		row.buttons[0].GetComponentInChildren<UILabel>().text = Data.SystemText.Get(buttonKey);
		return row;
	}

	private void OnReceiveAchievement(Cute.NetworkTask.ResultCode code)
	{
		// AchievementReceiveRewardTask has taken the currency counts from the answer.
		UIManager.GetInstance().UpDateCrystalNum();
		UIManager.GetInstance().UpDateRupyNum();
		ShowMissions();
	}
}
