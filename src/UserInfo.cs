/// <summary>
/// A player profile: name, chosen emblem and degree, country, arena flag and birthday, kept as
/// plain fields.
/// </summary>
public class UserInfo:HeaderData
{
	public string name;
	public int selected_emblem_id;
	public int selected_degree_id;
	public string country_code;
	public string is_arena;
	public string birth_day;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
