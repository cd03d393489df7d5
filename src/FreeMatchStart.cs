/// <summary>
/// フリー対戦開始の情報
/// </summary>
public class FreeMatchStart : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public FreeMatchStartDetail data;
}

/// <summary>
/// フリー対戦開始の情報のデータ詳細
/// </summary>
public class FreeMatchStartDetail {
	/// <summary>
	/// ユーザーデッキ構造体
	/// </summary>
	public UserDeck user_deck;

	/// <summary>
	/// 相手デッキ構造体
	/// </summary>
	public EnemyDeck enemy_deck;
}
