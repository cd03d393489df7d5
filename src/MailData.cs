/// <summary>
/// A mail entry with its message, the attached reward type, id and count, and a reward limit.
/// </summary>
public class MailData:HeaderData
{
	public int mail_id;
	public string message;
	public int reward_type;
	public int reward_id;
	public int reward_count;
	public int item_type;
	public string create_time;
	public int limit_type;
	public long reward_limit_time;
}
