using System.Collections.Generic;

/// <summary>	
/// エンブレム情報取得の情報
/// </summary>
public class EmblemInfo : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public EmblemInfoDetail data;
}

/// <summary>	
/// エンブレム情報取得の情報のデータ詳細
/// </summary>
public class EmblemInfoDetail {
	/// <summary>
	/// ユーザーエンブレム構造体リスト
	/// </summary>
	public List<UserEmblem> user_emblem_list;
}
