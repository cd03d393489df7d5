/// <summary>
/// An emblem owned flag for one emblem id, with row timestamps.
/// </summary>
public class UserEmblem:HeaderData
{
	public int emblem_id;
	public int is_get;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
