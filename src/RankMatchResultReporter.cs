using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Wizard;

/// <summary>
/// バトル結果を報告した人
/// </summary>
public class RankMatchResultReporter : IBattleResultReporter
{
	public RankMatchResultReporter() { }

	// バトル結果が反映されたかどうか
	public bool IsEnd { get { return true; } }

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
	public List<ReceivedReward> MissionRewards { get { return Data.RankMatchFinish.data._missionRewards; } }

	/// <summary>
	/// 報酬結果を報告する（勝利かどうか）
	/// </summary>
	public void Report(bool isWin) { }

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy() { }

	/// <summary>
	/// アチーブメントリスト
	/// </summary>
	/// <returns>The user achievement list.</returns>
	public List<UserAchievement> GetUserAchievementList()
	{
		return Data.RankMatchFinish.data.achieved_achievement_list;
	}
	/// <summary>
	/// ミッションリスト
	/// </summary>
	/// <returns>The user mission list.</returns>
	public List<UserMission> GetUserMissionList()
	{
		return Data.RankMatchFinish.data.achieved_mission_list;
	}

	/// <summary>
	/// ランク経験値を取得する
	/// </summary>
	/// <returns>
	public int GetRankExp()
	{
		return PlayerStaticData.IsMasterRank() ? Data.RankMatchFinish.data.master_point : Data.RankMatchFinish.data.battle_point;
	}

	/// <summary>
	/// クラス経験値を取得する
	/// </summary>
	/// <returns>
	public int GetClassExp()
	{
		return Data.RankMatchFinish.data.get_class_chara_experience;
	}

	/// <summary>
	/// 連勝数を取得する
	/// </summary>
	/// <returns>
	public int GetWinCount()
	{
		return Data.RankMatchFinish.data.successive_win_number;
	}

	/// <summary>
	/// ランク経験値のボーナス分を取得する
	/// </summary>
	/// <returns>
	public int GetRankExpBonus()
	{
		return PlayerStaticData.IsMasterRank() ? 0 : Data.RankMatchFinish.data.successive_win_bonus;
	}
}
