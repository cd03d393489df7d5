/// <summary>
/// A DefaultDeck under its own type name, adding no fields.
/// </summary>
public class DefaultBattleDeck:DefaultDeck
{
}
