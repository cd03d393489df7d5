using System.Collections.Generic;

/// <summary>	
/// デッキ情報取得の情報
/// </summary>
public class DeckInfo : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public DeckInfoDetail data;
}

/// <summary>	
/// デッキ情報取得の情報のデータ詳細
/// </summary>
public class DeckInfoDetail {
	/// <summary>
	/// ユーザーデッキ構造体リスト
	/// </summary>
	public List<UserDeck> user_deck_list;
}
