/// <summary>
/// Sleeve set response: the header plus the updated user deck.
/// </summary>
public class SleeveSetDetail
{
	public UserDeck	user_deck;
}

public class SleeveSet : HeaderData
{
	public SleeveSetDetail	data;
}
