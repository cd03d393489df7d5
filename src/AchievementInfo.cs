using System.Collections.Generic;

/// <summary>	
/// 実績チェック通信の情報
/// </summary>
public class AchievementInfo : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public AchievementInfoDetail data;
}

/// <summary>	
/// 実績チェック通信の情報のデータ詳細
/// </summary>
public class AchievementInfoDetail {
	/// <summary>
	/// ユーザー実績構造体リスト
	/// </summary>
	public List<UserAchievement> user_achievement_list;
}
