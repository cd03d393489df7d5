using System.Collections.Generic;

/// <summary>	
/// クエスト情報取得の情報
/// </summary>
public class QuestInfo : HeaderData {
	/// <summary>
	/// データ	
	/// </summary>
	public QuestInfoDetail data;
}

/// <summary>	
/// クエスト情報取得の情報のデータ詳細
/// </summary>
public class QuestInfoDetail {
	/// <summary>
	/// クエストマスタ構造体リスト
	/// </summary>
	public List<QuestMaster> quest_master;
	
	/// <summary>
	/// ユーザークエスト構造体リスト
	/// </summary>
	public List<UserQuest> user_quest_list;
}
