/// <summary>
/// A preset deck for a class character: a card id list plus complete and available flags.
/// </summary>
public class DefaultDeck:HeaderData
{
	public int class_chara_id;
	public int[] card_id_array;
	public int is_complete_deck;
	public int is_available_deck;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
