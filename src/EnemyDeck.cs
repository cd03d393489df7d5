/// <summary>
/// An opponent deck for a quest chapter and mode, with its card ids and a completeness flag.
/// </summary>
public class EnemyDeck:HeaderData
{
	public int quest_id;
	public int chapter_id;
	public int mode;
	public int[] card_id_array;
	public int is_complete_deck;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
