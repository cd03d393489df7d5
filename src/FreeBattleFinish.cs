/// <summary>
/// フリー対戦終了の情報
/// </summary>
public class FreeBattleFinish : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public FreeBattleFinishDetail data;
}

/// <summary>
/// フリー対戦終了の情報のデータ詳細
/// </summary>
public class FreeBattleFinishDetail{
	/// <summary>
	/// バトルステート
	/// </summary>
	public int battle_state;

	/// <summary>
	/// マッチングステート
	/// </summary>
	public int matching_state;
}
