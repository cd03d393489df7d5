// Class (clan) ids as the server and quest data number them; same order as CardBasePrm.ClanType.
public enum ALL_CLASS_ID
{
	ELF = 1,
	ROYAL,
	SORCERESS,
	DRAGON,
	NECROMANCER,
	VAMPIRE,
	BISHOP,
}
