/*
 * Result of a quest. It carries class character experience, level and the updated user quest list,
 * while missions, achievements and rewards are read through one AchievedInfo object that the
 * constructor always creates.
 */
using System.Collections.Generic;

/// <summary>	
/// クエスト終了の情報
/// </summary>
public class QuestFinish : HeaderData {
	/// <summary>
	/// データ	
	/// </summary>
	public QuestFinishDetail data;
}

/// <summary>	
/// クエスト終了の情報のデータ詳細
/// </summary>
public class QuestFinishDetail {
	/// <summary>
	/// 獲得クラスキャラ経験値
	/// </summary>
	public int get_class_chara_experience;

	/// <summary>
	/// クラスキャラ経験値
	/// </summary>
	public int class_chara_experience;

	/// <summary>
	/// クラスキャラレベル
	/// </summary>
	public int class_chara_level;

	/// <summary>
	/// ユーザークエスト構造体リスト
	/// </summary>
	public List<UserQuest> user_quest_list;

    /// <summary>
    /// Only AchievedInfo is created here. The numeric fields start at 0, and user_quest_list stays
    /// null until it is assigned.
    /// </summary>
    public QuestFinishDetail()
    {
        this.AchievedInfo = new AchievedInfo();
    }

    /// <summary>
    /// Each access returns AchievedInfo's current list.
    /// </summary>
    public List<UserMission> achieved_mission_list { get { return this.AchievedInfo._missions; } }
    public List<UserAchievement> achieved_achievement_list { get { return this.AchievedInfo._achievements; } }
    public List<ReceivedReward> Rewards { get { return this.AchievedInfo._rewards; } }

    public AchievedInfo AchievedInfo { get; private set; }
}
