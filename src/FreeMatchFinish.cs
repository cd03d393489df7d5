/// <summary>
/// フリー対戦終了の情報
/// </summary>
public class FreeMatchFinish : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public FreeMatchFinishDetail data;
}

/// <summary>
/// フリー対戦終了の情報のデータ詳細
/// </summary>
public class FreeMatchFinishDetail : MatchFinishBase {
}
