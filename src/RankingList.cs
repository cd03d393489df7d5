/// <summary>
/// One ranking entry: the player's degree and emblem, rank, wins, name and country.
/// </summary>
public class RankingList:HeaderData
{
	public int ranking_id;
	public int degree_id;
	public int emblem_id;
	public int rank;
	public int win;
	public string name;
	public string country_code;
}
