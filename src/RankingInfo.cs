/// <summary>
/// ランキング情報
/// </summary>
public class RankingInfo : HeaderData
{
	/// <summary>
	/// データ
	/// </summary>
	public RankingInfoDetail data;
}
