/// <summary>
/// A degree owned flag for one degree id, with row timestamps.
/// </summary>
public class UserDegree:HeaderData
{
	public int degree_id;
	public int is_get;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
