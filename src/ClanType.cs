// The classes by number as the older code names them; KING is the eighth, the last one an AI deck list has a slot for.
public enum ClanType
{
	ALL = 0,
	ELF,
	ROYAL,
	WITCH,
	DRAGON,
	NECRO,
	VAMPIRE,
	BISHOP,
	KING,
}
