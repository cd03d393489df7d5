/*
 * Match history response. Initialize replaces data with an empty detail whose historyList is
 * already an empty list, so callers get a non-null list.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 対戦履歴取得の情報
/// </summary>
public class PlayedTogetherInfo : HeaderData
{
	/// <summary>
	/// データ
	/// </summary>
	public PlayedTogetherInfoDetail data;

    public void Initialize()
    {
        this.data = new PlayedTogetherInfoDetail();
    }
}

/// <summary>
/// 対戦履歴取得の情報のデータ詳細
/// </summary>
public class PlayedTogetherInfoDetail
{
    // マッチング履歴
    public List<PlayedTogetherHistory> historyList = new List<PlayedTogetherHistory>();
}
