// Condition "half_life" (leader life at or below half of the starting 20) or "not_half_life".
using Wizard;

public class SkillConditionHalfLife : ISkillConditionChecker
{
	public const int HALF_LIFE = 10;
	private readonly bool m_isHalfLife;

	public SkillConditionHalfLife(bool isHalfLife)
	{
		m_isHalfLife = isHalfLife;
	}

	public static bool IsHalfLife(int life)
	{
		// The line itself counts: life 10 is half life, 11 is not.
		return life <= HALF_LIFE;
	}

	public bool IsAdditionalEffect { get { return true; } }

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		var classInfo = playerInfoPair.ReadOnlySelf.SkillInfoClass;
		// Without class info the check fails in both senses, so neither "half_life" nor its
		// negation passes.
		return classInfo != null && IsHalfLife(classInfo.Life) == m_isHalfLife;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// The pre-play check is the same as the normal one.
		return IsRight(playerInfoPair, option);
	}
}
