/// <summary>
/// ランクバトルマッチングの情報
/// </summary>
public class RankBattleMatching : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public RankBattleMatchingDetail data;
}

/// <summary>
/// ランクバトルマッチングの情報のデータ詳細
/// </summary>
public class RankBattleMatchingDetail{
	/// <summary>
	/// バトルステート
	/// </summary>
	public int battle_state;

	/// <summary>
	/// マッチングステート
	/// </summary>
	public int matching_state;
}
