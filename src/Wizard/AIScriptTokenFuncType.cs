// Functions of AI script expressions (MEMBER_NUM, INPLAY_COUNT, POW ...); LIFE is the script word LIFE_M.
namespace Wizard
{
	public enum AIScriptTokenFuncType
	{
		NONE,
		MEMBER_NUM,
		INPLAY_COUNT,
		INPLAY_COUNT_E,
		INPLAY_ATTACKABLE_COUNT,
		HAND_COUNT,
		CLASS_DAMAGE,
		EVAL_RANDOM_MULTI_DAMAGE,
		EVAL_DAMAGE,
		FORCED_EXCHANGE,
		LIFE,
		FACTORIAL,
		POW,
	}
}
