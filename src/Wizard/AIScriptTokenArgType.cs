// Named arguments of AI script functions and tags (LEGION, UNIT, ALLY_CLASS ...); an ARG token keeps the value as its number, so NONE (0) is what an ID or plain number reads as.
namespace Wizard
{
	public enum AIScriptTokenArgType
	{
		NONE,
		LEGION,
		LORD,
		WHITE_RITUAL,
		ALL,
		UNIT,
		SPELL,
		SPELL_CHARGE_CARD,
		FIELD,
		CHANT_FIELD,
		ALLY_CLASS,
		ENEMY_CLASS,
		TAG_TARGET,
		KILLER,
		ALLY,
		OPPONENT,
		BOTH,
		ALLY_FOLLOWER,
		ENEMY_FOLLOWER,
		BOTH_FOLLOWER,
		ALL_SELECT,
		RANDOM_SELECT,
	}
}
