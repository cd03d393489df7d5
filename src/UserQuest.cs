/// <summary>
/// A player's progress on one quest: finished flag, play count, wins and losses.
/// </summary>
public class UserQuest:HeaderData
{
	public int quest_id;
	public int chapter_id;
	public int is_finish;
	public int play_count;
	public int win;
	public int lose;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
