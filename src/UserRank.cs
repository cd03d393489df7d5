/// <summary>
/// A player's rank state: rank and its name, match totals and wins, battle and master points,
/// points to the next rank, win streak and a promotion flag.
/// </summary>
public class UserRank : HeaderData
{
	public int rank;
	public string rank_name;
	public int rank_match_total_count;
	public int rank_match_total_win_count;
	public int battle_point;
	public int master_point;
	public int until_next_rank_point;
	public int next_rank_necessary_point;
	public int successive_win_number;
	public int is_promotion;
	public bool is_master_rank;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
