/// <summary>
/// Reward amounts of crystal and red ether, with row timestamps.
/// </summary>
public class Reward : HeaderData
{
	public int crystal;
	public int red_ether;
	public string create_time;
	public string update_time;
	public string delete_time;
}
