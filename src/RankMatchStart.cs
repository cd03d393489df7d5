/// <summary>
/// ランク対戦開始の情報
/// </summary>
public class RankMatchStart : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public RankMatchStartDetail data;
}

/// <summary>
/// ランク対戦開始の情報のデータ詳細
/// </summary>
public class RankMatchStartDetail {
	/// <summary>
	/// ユーザーデッキ構造体
	/// </summary>
	public UserDeck user_deck;

	/// <summary>
	/// 相手デッキ構造体
	/// </summary>
	public OpponentDeck opponent_deck;
}
