/// <summary>
/// Promotion match progress: match count, last result, wins, losses and a promotion flag.
/// </summary>
public class UserPromotionMatch : HeaderData
{
	public int match_count;
	public int battle_result;
	public int win;
	public int lose;
	public bool is_promotion;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
