using UnityEngine;
using System.Collections.Generic;
using Wizard;
using static Wizard.Master;

/// <summary>
/// アリーナ結果レポートクラス
/// </summary>
public class ArenaResultReporter : IBattleResultReporter
{
    public ArenaResultReporter()
    {

    }

    /// <summary>
    /// レポート終了したか
    /// </summary>
    public bool IsEnd
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// ランク経験値＝プレイヤー経験値
    /// </summary>
    public int RankExp
    {
        get
        {
            return GetRankExp();
        }
    }

    /// <summary>
    /// クラス経験値
    /// </summary>
    public int ClassExp
    {
        get
        {
            return GetClassExp();
        }
    }

    /// <summary>
    /// 連勝数
    /// </summary>
    public int WinCount
    {
        get
        {
            return GetWinCount();
        }
    }

    /// <summary>
    /// ランク経験値ボーナス
    /// </summary>
    public int RankExpBonus
    {
        get
        {
            return GetRankExpBonus();
        }
    }

    /// <summary>
    /// 実績リスト取得
    /// </summary>
    public List<UserAchievement> UserAchievement
    {
        get
        {
            return GetUserAchievementList();
        }
    }

    /// <summary>
    /// 報酬リスト取得
    /// </summary>
    public List<UserMission> UserMission
    {
        get
        {
            return GetUserMissionList();
        }
    }

    /// <summary>
    /// ミッション報酬リスト取得
    /// </summary>
    public List<ReceivedReward> MissionRewards
    {
        get
        {
            return Data.TwoPickFinish.data._missionRewards;
        }
    }

    /// <summary>
    /// レポート
    /// </summary>
    /// <param name="isWin"></param>
    public void Report(bool isWin)
    {

    }

    /// <summary>
    /// ゲームオブジェクト破棄
    /// </summary>
    public void Destroy()
    {
        
    }

    /// <summary>
    /// 実績リストを返す
    /// </summary>
    /// <returns></returns>
    public List<UserAchievement> GetUserAchievementList()
    {
        return Data.TwoPickFinish.data.achieved_achievement_list;
    }

    /// <summary>
    /// 報酬リストを返す
    /// </summary>
    /// <returns></returns>
    public List<UserMission> GetUserMissionList()
    {
        return Data.TwoPickFinish.data.achieved_mission_list;
    }

    /// <summary>
    /// ランク経験値を求める
    /// </summary>
    /// <returns></returns>
    public int GetRankExp()
    {
        return 0;
    }

    public int GetClassExp()
    {
        return Data.TwoPickFinish.data.get_class_chara_experience;
    }

    /// <summary>
    /// 現在の連戦数を返す
    /// </summary>
    /// <returns></returns>
    public int GetWinCount()
    {
        return 0;
    }

    /// <summary>
    /// ランク経験値ボーナス
    /// </summary>
    /// <returns></returns>
    public int GetRankExpBonus()
    {
        return 0;
    }
}
