using System.Collections.Generic;

/// <summary>	
/// 称号情報取得の情報
/// </summary>
public class DegreeInfo : HeaderData {
	/// <summary>
	/// データ
	/// </summary>
	public DegreeInfoDetail data;
}

/// <summary>	
/// 称号情報取得の情報のデータ詳細
/// </summary>
public class DegreeInfoDetail {
	/// <summary>
	/// ユーザー称号構造体リスト
	/// </summary>
	public List<UserDegree> user_degree_list;
}
