/// <summary>
/// マッチング問い合わせ送信の情報
/// </summary>
public class DoMatchingData : HeaderData{
	/// <summary>
	/// データ
	/// </summary>
	public DoMatchingDetail data;
}

/// <summary>
/// マッチング問い合わせ送信の情報のデータ詳細
/// </summary>
public class DoMatchingDetail{
	/// <summary>
	/// マッチングステート
	/// </summary>
	public int matchingState;

	/// <summary>
	/// 待機タイムアウト時間
	/// </summary>
	public int timeoutPeriod;

	/// <summary>
	/// リトライ時間
	/// </summary>
	public int retryPeriod;

	/// <summary>
	/// 通信終了タスク完了時マッチングステート
	/// </summary>
	public int finishLoadTask_MatchingState;
}
