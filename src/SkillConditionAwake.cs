// Condition "awake" (the owner has 7 or more max PP) or "not_awake".
using Wizard;

public class SkillConditionAwake : ISkillConditionChecker
{
	/// <summary>
	/// IsAwake(7) and IsAwake(9) are true; IsAwake(6) is false.
	/// </summary>
	public const int AWAKE_PP = 7;
	private readonly bool m_isAwake;

	public SkillConditionAwake(bool isAwake)
	{
		m_isAwake = isAwake;
	}

	public static bool IsAwake(int ppTotal)
	{
		return ppTotal >= AWAKE_PP;
	}

	public bool IsAdditionalEffect { get { return true; } }

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// Comparing with m_isAwake lets one class serve both senses: with false, a player at 6 max
		// PP passes and one at 7 fails.
		return IsAwake(playerInfoPair.ReadOnlySelf.PpTotal) == m_isAwake;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return IsRight(playerInfoPair, option);
	}
}
