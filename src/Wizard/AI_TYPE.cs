// The enemy AI levels as the quest master's enemy_ai_level gives them (1 weak, 2 middle, 3 strong, then the harder and boss levels).
namespace Wizard
{
	public enum AI_TYPE
	{
		WEAK = 1,
		MIDDLE,
		STRONG,
		LV4,
		LV5,
		BOSS_WEAK,
		BOSS_MIDDLE,
		BOSS_MIDDLE_2,
		BOSS_MIDDLE_3,
		BOSS_NEXUS,
	}
}
