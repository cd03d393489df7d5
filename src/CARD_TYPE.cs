// Card kinds a lot filter can ask for (follower, amulet, countdown amulet, spell).
public enum CARD_TYPE
{
	FOLLOWER,
	AMULET,
	COUNT_AMULET,
	SPELL,
}
