/*
 * Holds everything the initial load returns for the player as plain fields that are filled from
 * outside. The only logic is two membership checks over the acquired emblem and acquired degree id
 * lists.
 */
using System.Collections.Generic;

/// <summary>
/// ロード情報詳細
/// </summary>
public class LoadDetail{
	/// <summary>
	/// The unfinished-battle notice has been shown (MyPageFinishBattleTask)
	/// </summary>
	public bool IsCheckedBattle;

	/// <summary>
	/// ユーザー構造体
	/// </summary>
	public UserInfo user_info;

	/// <summary>
	/// ユーザークリスタル数
	/// </summary>
	public UserCrystalCount user_crystal_count;

	/// <summary>
	/// ユーザー制限管理構造体
	/// </summary>
	public UserTutorial user_tutorial;

	/// <summary>
	/// ユーザーデッキ構造体リスト
	/// </summary>
	public List<UserDeck> user_deck_list;

	/// <summary>
	/// 取得済みエンブレムリスト
	/// </summary>
	public List<int> acquired_emblem_list;

    /// <summary>
    /// 取得済み二つ名リスト
    /// </summary>
    public List<int> acquired_degree_list;

	/// <summary>
	/// 取得済みスリーブリスト
	/// </summary>
	public List<int> user_sleeve_list;

	/// <summary>
	/// ユーザーカード構造体
	/// </summary>
	public List<UserCard> user_card_list;

	/// <summary>
	/// ユーザー設定
	/// </summary>
	public UserConfig user_config;

	/// <summary>
	/// デフォルトデッキ
	/// </summary>
	public List<DefaultDeck> default_deck_list;

	/// <summary>
	/// ユーザーランク
	/// </summary>
	public UserRank user_rank;

	/// <summary>
	/// 昇格/降格Match結果
	/// </summary>
	public UserPromotionMatch user_promotion_match;

	/// <summary>
	/// ユーザーランク情報
	/// </summary>
	public List<RankInfo> rank_info_list;

	/// <summary>
	/// クラスキャラ経験値情報
	/// </summary>
	public List<ClassCharaExp> class_chara_exp_list;

	/// <summary>
	/// ローディング除外カードリスト
	/// </summary>
	public List<int> loading_exclusion_card_list;

    /// <summary>
    /// 強制終了したバトルから復帰したか
    /// </summary>
    public bool is_return_battle;

	/// 既定のエンブレム / 称号, shown for ids the master lacks: the default emblem (BattleMenuMgr.DEFAULT_EMBLEM_ID) and the player's first degree
	public int _defaultEmblemId = 100000000;
	public int _defaultDegreeId { get { return acquired_degree_list != null && acquired_degree_list.Count > 0 ? acquired_degree_list[0] : 0; } }

	/// ログインボーナス (通常 / 継続 / スペシャル); null when the load answer has none of that kind
	public Wizard.UI.LoginBonus.NormalData _normalLoginBonusData;
	public Wizard.UI.LoginBonus.ContinuousData _continuousLoginBonusData;
	public Wizard.UI.LoginBonus.SpecialData _specialLoginBonusData;

    /// <summary>
    /// This is a linear search of acquired_emblem_list. The list must be filled before the call,
    /// because a null list makes Contains throw NullReferenceException.
    /// </summary>
    public bool IsAcquiredEmblem(int emblemId)
    {
        return acquired_emblem_list.Contains(emblemId);
    }

    /// <summary>
    /// Same rule as IsAcquiredEmblem, applied to acquired_degree_list. For example, with [3, 7],
    /// IsAcquiredDegree(7) is true and IsAcquiredDegree(4) is false.
    /// </summary>
    public bool IsAcquiredDegree(int degreeId)
    {
        return acquired_degree_list.Contains(degreeId);
    }
}
