/// <summary>
/// A card record from a pack reply, with the card, its base card and its rarity.
/// </summary>
public class CardPack : HeaderData
{
	public int card_id;
	public int base_card_id;
	public int rarity;
	public string create_time;
	public string update_time;
	public string delete_time;
	public string affected_rows;
}
