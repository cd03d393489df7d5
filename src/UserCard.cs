/// <summary>
/// An owned card entry: card id, count held and last obtained time.
/// </summary>
public class UserCard:HeaderData
{
	public int card_id;
	public int number;
	public string last_got_time;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
