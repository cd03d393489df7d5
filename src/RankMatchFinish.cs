/// <summary>
/// ランク対戦終了の情報
/// </summary>
public class RankMatchFinish : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public RankMatchFinishDetail data;
}

/// <summary>
/// ランク対戦終了の情報のデータ詳細
/// </summary>
public class RankMatchFinishDetail : MatchFinishBase{
	/// <summary>
	/// 対戦前BP
	/// </summary>
	public int before_battle_point;
	
	/// <summary>
	/// ユーザーランク
	/// </summary>
	public int user_rank;

	/// <summary>
	/// BP
	/// </summary>
	public int battle_point;

	/// <summary>
	/// 対戦後BP
	/// </summary>
	public int after_battle_point;

	/// <summary>
	/// 対戦前マスターポイント
	/// </summary>
	public int before_master_point;

	/// <summary>
	/// マスターポイント
	/// </summary>
	public int master_point;

	/// <summary>
	/// 対戦後マスターポイント
	/// </summary>
	public int after_master_point;

	/// <summary>
	/// 連勝勝利数
	/// </summary>
	public int successive_win_number;

	/// <summary>
	/// 連勝ボーナス
	/// </summary>
	public int successive_win_bonus;

	/// <summary>
	/// ユーザーランク対戦数(四捨五入)
	/// </summary>
	public int user_rank_total_match_count;

	/// <summary>
	/// ユーザーランク勝利数(四捨五入)
	/// </summary>
	public int user_rank_total_win_count;

	/// <summary>
	/// ユーザーランク昇格/降格状態
	/// </summary>
	public UserPromotionMatch user_promotion_match;
}
