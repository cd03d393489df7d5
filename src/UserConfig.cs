/// <summary>
/// A user settings record holding the gacha effect skip flag as an int.
/// </summary>
public class UserConfig : HeaderData
{
	public int is_skip_gacha_effect;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
