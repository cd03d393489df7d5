/*
 * Result of a practice match, with the same fields as MatchFinishBase but not derived from it. The
 * constructor only creates AchievedInfo, so experience and level stay at 0 until set, and Rewards
 * exposes AchievedInfo's reward list.
 */
using System.Collections.Generic;

/// <summary>
/// 練習対戦終了の情報
/// </summary>
public class PracticeFinish : HeaderData
{
    /// <summary>
    /// データ
    /// </summary>
    public PracticeFinishDetail data;
}

/// <summary>
/// 練習対戦終了の情報のデータ詳細
/// </summary>
public class PracticeFinishDetail
{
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
    /// Creating AchievedInfo here lets the three list properties dereference it without a null
    /// check.
    /// </summary>
    public PracticeFinishDetail()
    {
        this.AchievedInfo = new AchievedInfo();
    }

    /// <summary>
    /// These properties read AchievedInfo's lists on each access instead of holding their own
    /// copies.
    /// </summary>
    public List<UserMission> achieved_mission_list { get { return this.AchievedInfo._missions; } }
    public List<UserAchievement> achieved_achievement_list { get { return this.AchievedInfo._achievements; } }
    public List<ReceivedReward> Rewards { get { return this.AchievedInfo._rewards; } }

    public AchievedInfo AchievedInfo { get; private set; }
}
