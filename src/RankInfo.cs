/// <summary>
/// A rank tier definition: points needed, match count, wins needed and reset losses.
/// </summary>
public class RankInfo : HeaderData
{
	public int tier;
	public string rank_name;
	public int necessary_point;
	public int accumulate_point;
	public int match_count;
	public int necessary_win;
	public int reset_lose;
}
