/*
 * Common result fields for the end of a match. The achieved missions, achievements and rewards are
 * not stored here but read through one AchievedInfo object that the constructor always creates.
 */
using System.Collections.Generic;

/// <summary>	
/// 対戦終了の情報のデータ詳細
/// </summary>
public class MatchFinishBase {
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
    /// AchievedInfo is created here so the three list properties below can always dereference it.
    /// </summary>
    public MatchFinishBase()
    {
        this.get_class_chara_experience = 0;
        this.class_chara_experience = 0;
        this.class_chara_level = 0;
        this.AchievedInfo = new AchievedInfo();
    }

    /// <summary>
    /// Each access reads AchievedInfo's current list, so the value reflects whatever AchievedInfo
    /// holds at that moment.
    /// </summary>
    public List<UserMission> achieved_mission_list { get { return this.AchievedInfo._missions; } }
    public List<UserAchievement> achieved_achievement_list { get { return this.AchievedInfo._achievements; } }
    public List<ReceivedReward> _missionRewards { get { return this.AchievedInfo._rewards; } }

    public AchievedInfo AchievedInfo { get; private set; }
}
