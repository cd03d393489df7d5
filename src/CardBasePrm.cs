/*
 * The kinds a card parameter is sorted by: card type, class (clan) and tribe, with the readers that turn the
 * card master's char_type, clan and tribe columns (numbers, or the enum names) into them.
 */
using System;

public class CardBasePrm
{
	// char_type column: 1 follower, 2 amulet, 3 countdown amulet, 4 spell, 5 leader, 6 evolved follower.
	public enum CharaType
	{
		NONE = 0,
		NORMAL,
		FIELD,
		CHANT_FIELD,
		SPELL,
		CLASS,
		EVOLUTION,
		MAX,
	}

	// clan column and class id: 0 is neutral (usable by every class); MAX means "no class filter".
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
		GATE,
		MAX,
	}

	// tribe column: 0 is no tribe. The older code spells it NONE, the newer None.
	public enum TribeType
	{
		NONE = 0,
		None = NONE,
		LORD,
		LEGION,
		WHITE_RITUAL,
	}

	public static CharaType ToStrCharaType(string value)
	{
		return (CharaType)Enum.Parse(typeof(CharaType), value.Trim(), true);
	}

	public static ClanType ToStrClanType(string value)
	{
		return (ClanType)Enum.Parse(typeof(ClanType), value.Trim(), true);
	}

	public static TribeType ToStrTribeType(string value)
	{
		return (TribeType)Enum.Parse(typeof(TribeType), value.Trim(), true);
	}
}
