/// <summary>	
/// クエスト開始の情報
/// </summary>
public class QuestStart : HeaderData {
	/// <summary>
	/// データ	
	/// </summary>
	public QuestStartDetail data;
}

/// <summary>	
/// クエスト情報取得の開始のデータ詳細
/// </summary>
public class QuestStartDetail {
	/// <summary>
	/// フィールドID
	/// </summary>
	public int field_id;

	/// <summary>
	/// BGMID
	/// </summary>
	public int bgm_id;

	/// <summary>
	/// ユーザーデッキ構造体
	/// </summary>
	public UserDeck user_deck;
	
	/// <summary>
	/// 相手のデフォルトデッキ構造体
	/// </summary>
	public DefaultDeck default_deck;
}
