// Where a summoned card comes from: a card of the deck or hand, or a newly made token.
public enum SUMMON_TYPE
{
	CARD,
	TOKEN,
}
