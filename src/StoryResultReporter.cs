using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Wizard;

/// <summary>
/// バトル結果を報告した人
/// </summary>
public class StoryResultReporter : IBattleResultReporter
{
	// 報告先
	private readonly GameObject m_reportEndAgentObj;
	private readonly StoryReportEndAgent m_reportEndAgent;

	public StoryResultReporter()
	{
		m_reportEndAgentObj = new GameObject();
		m_reportEndAgent = m_reportEndAgentObj.AddComponent<StoryReportEndAgent>();
	}

	// バトル結果が反映されたかどうか
	public bool IsEnd { get { return m_reportEndAgent.IsEnd; } }

	// ランク経験値
	public int RankExp { get { return GetRankExp(); } }
	// クラス経験値
	public int ClassExp { get { return GetClassExp(); } }
	// 連勝数
	public int WinCount { get { return GetWinCount(); } }
	// ランク経験値追加分
	public int RankExpBonus { get { return GetRankExpBonus(); } }
	// アチーブメント
	public List<UserAchievement> UserAchievement { get { return GetUserAchievementList(); } }
	// ミッション
	public List<UserMission> UserMission { get { return GetUserMissionList(); } }
	// 報酬
	public List<ReceivedReward> MissionRewards { get { return GetRewardsList(); } }

	/// <summary>
	/// 報酬結果を報告する（勝利かどうか）
	/// </summary>
	public void Report(bool isWin)
	{
		TaskManager.GetInstance().StartFinishQuest(m_reportEndAgentObj, "Finished");
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		Object.Destroy(m_reportEndAgentObj);
	}

	/// <summary>
	/// アチーブメントリスト
	/// </summary>
	/// <returns>The user achievement list.</returns>
	public List<UserAchievement> GetUserAchievementList()
	{
		return Data.QuestFinish.data.achieved_achievement_list;
	}
	/// <summary>
	/// ミッションリスト
	/// </summary>
	/// <returns>The user mission list.</returns>
	public List<UserMission> GetUserMissionList()
	{
		return Data.QuestFinish.data.achieved_mission_list;
	}
	/// <summary>
	/// 報酬リスト
	/// </summary>
	/// <returns></returns>
	public List<ReceivedReward> GetRewardsList()
	{
		return Data.QuestFinish.data.Rewards;
	}

	/// <summary>
	/// ランク経験値を取得する
	/// </summary>
	/// <returns>
	public int GetRankExp()
	{
		return 0;
	}
	/// <summary>
	/// クラス経験値を取得する
	/// </summary>
	/// <returns>
	public int GetClassExp()
	{
		return Data.QuestFinish.data.get_class_chara_experience;
	}
	/// <summary>
	/// 連勝数を取得する
	/// </summary>
	/// <returns>
	public int GetWinCount()
	{
		return 0;
	}
	/// <summary>
	/// ランク経験値のボーナス分を取得する
	/// </summary>
	/// <returns>
	public int GetRankExpBonus()
	{
		return 0;
	}
}

public class StoryReportEndAgent : MonoBehaviour
{
	public bool IsEnd { get; private set; }
	private void Finished()
	{
		IsEnd = true;
	}
}
