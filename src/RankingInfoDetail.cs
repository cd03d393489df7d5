using System.Collections.Generic;

/// <summary>
/// ランキング情報詳細
/// </summary>
public class RankingInfoDetail
{
	/// <summary>
	/// 自身の情報が取得データ内に存在するか
	/// </summary>
	public bool is_has_self;

	/// <summary>
	/// 自身の情報が取得データ内にあった場合の、対応する要素番号
	/// </summary>
	public int self_id;

	/// <summary>
	/// ランキングの開始時間
	/// </summary>
	public string ranking_start_time;

	/// <summary>
	/// ランキングの終了時間
	/// </summary>
	public string ranking_end_time;

	/// <summary>
	/// ランキングリスト
	/// </summary>
	public List<RankingList> ranking_list;
}
