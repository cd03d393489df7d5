using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Wizard;

/// <summary>
/// バトル結果を報告した人
/// </summary>
public class TutorialResultReporter : IBattleResultReporter
{
	// 報告先
	private readonly GameObject m_reportEndAgentObj;
	private readonly TutorialReportEndAgent m_reportEndAgent;

	public TutorialResultReporter()
	{
		m_reportEndAgentObj = new GameObject();
		m_reportEndAgent = m_reportEndAgentObj.AddComponent<TutorialReportEndAgent>();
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
	public List<ReceivedReward> MissionRewards { get { return null; } }

	/// <summary>
	/// 報酬結果を報告する（勝利かどうか）
	/// </summary>
	public void Report(bool isWin)
	{
		// set、リザルトフラグ
		int phaseFlag = 0;
		if (isWin)
		{
			// フェーズフラグ
			if (Data.Load.data.user_tutorial.tutorial_step == 1)
			{
				phaseFlag = 11;
			}
			else if (Data.Load.data.user_tutorial.tutorial_step == 11)
			{
				phaseFlag = 21;
			}
			else if (Data.Load.data.user_tutorial.tutorial_step == 21)
			{
				phaseFlag = 100;
			}

			// チュートリアルに勝っていたらリザルトフラグはTRUE
			TaskManager.GetInstance().StartTutorialUpdateTaskData(m_reportEndAgentObj, "Finished", phaseFlag);
		}
		else
		{
			m_reportEndAgent.Finished();
		}
	}

	/// <summary>
	/// アチーブメントリスト
	/// </summary>
	/// <returns>The user achievement list.</returns>
	public List<UserAchievement> GetUserAchievementList()
	{
		return new List<UserAchievement>();
	}
	/// <summary>
	/// ミッションリスト
	/// </summary>
	/// <returns>The user mission list.</returns>
	public List<UserMission> GetUserMissionList()
	{
		return new List<UserMission>();
	}
	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		Object.Destroy(m_reportEndAgentObj);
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
		return 0;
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

public class TutorialReportEndAgent : MonoBehaviour
{
	public bool IsEnd { get; private set; }
	public void Finished()
	{
		IsEnd = true;
	}
}
