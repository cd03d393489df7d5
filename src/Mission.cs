/*
 * The mission view (ViewScene.Mission). The home page opens it and sends MissionInfoTask, whose answer calls
 * UpdateMissions: one row per mission from the template row, with its name, progress and reward.
 */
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
		base.onFirstStart();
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
			NguiObjs row = NGUITools.AddChild(list.gameObject, template).GetComponent<NguiObjs>();
			row.gameObject.name = "Mission" + mission.mission_id;
			row.gameObject.SetActive(true);
			row.labels[0].text = mission.mission_name;
			row.labels[1].text = Mathf.Min(mission.total_count, mission.require_number) + "/" + mission.require_number;
			row.labels[2].text = mission.reward_name;
		}
		m_MissionBase.MissionScrollView.ResetPosition();
	}
}
