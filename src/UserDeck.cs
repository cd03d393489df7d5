/// <summary>
/// A saved deck: slot number, class, sleeve, name and card ids, with completeness and availability
/// flags and maintenance card ids.
/// </summary>
public class UserDeck : HeaderData
{
	public int deck_no;
	public int class_chara_id;
	public int sleeve_id;
	public string deck_name;
	public int[] card_id_array;
	public int is_complete_deck;
	public int is_available_deck;
	public int[] maintenance_card_ids;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
