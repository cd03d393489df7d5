/*
 * Summary fields for the player's my page. HasPreviousRanking turns three integer flags into bools
 * telling whether a previous ranking exists for rank match, master point and 2Pick.
 */
using System;
using System.Collections.Generic;

using LitJson;

using Wizard;
/// <summary>
/// マイページの情報詳細
/// </summary>
public class MyPageDetail{
	/// <summary>
	/// 未読メール件数
	/// </summary>
	public int unread_mail_count;

	/// <summary>
	/// 最新お知らせID
	/// </summary>
	public int last_announce_id;

	/// <summary>
	/// 最新お知らせ取得時刻
	/// </summary>
	public DateTime last_announce_time;

	/// <summary>
	/// 未終了バトル確認
	/// </summary>
	public int check_unfinished_battle;

	/// <summary>
	/// メンテナンスコードリスト
	/// </summary>
	public List<NetworkDefine.MAINTENANCE_TYPE> maintenance_code_list;

	/// <summary>
	/// 未受領のミッション報酬件数
	/// </summary>
	public int unreceived_mission_reward_count;

	/// <summary>
	/// マスターポイントランキング情報を持っているか
	/// </summary>
	public bool IsMasterPointRanking;

	/// <summary>
	/// Room battle invitations received and not answered yet
	/// </summary>
	public int ReceiveInviteCount;

    /// <summary>
    /// Starts as an all-false instance, so the flags can be read even when the server has not
    /// filled them.
    /// </summary>
    public HasPreviousRanking HasPreviousRankingList = new HasPreviousRanking();
}

public class HasPreviousRanking {
    /// <summary>
    /// ランクマッチ
    /// </summary>
    public bool RankMatch;
	/// <summary>
	/// マスターポイント
	/// </summary>
	public bool MasterPoint;
	/// <summary>
	/// 2Pick
	/// </summary>
	public bool TwoPick;

    public HasPreviousRanking(JsonData data) {
        // Only 1 counts as true. For example, rank_match 1, master_point 0 and two_pick 2 give
        // true, false, false.
        RankMatch = data["rank_match"].ToInt() == 1 ? true: false;
        MasterPoint = data["master_point"].ToInt() == 1 ? true : false;
        TwoPick = data["two_pick"].ToInt() == 1 ? true : false;
    }
    /// <summary>
    /// All three flags stay false. The field initializer above relies on this constructor.
    /// </summary>
    public HasPreviousRanking() {
    }
}
