/// <summary>
/// A UserDeck that also records the opposing viewer's id.
/// </summary>
public class OpponentDeck:UserDeck
{
	public int opponent_viewer_id;
}
