// Condition "cemetery<op>N": the owner's cemetery holds a number of cards that compares true with N.
using System;
using System.Linq;
using Wizard;

public class SkillCemetaryFilter : ISkillConditionChecker
{
	private readonly int m_count;
	private readonly Func<int, int, bool> m_compareFunc;

	public SkillCemetaryFilter(int count, string op)
	{
		m_count = count;
		m_compareFunc = SkillCompareFuncCreator.Create(op);
	}

	public bool IsAdditionalEffect { get { return true; } }

	/// <summary>
	/// The cemetery size is the left operand of the comparison and m_count the right.
	/// </summary>
	public bool CheckCemetary(int cemetaryCount)
	{
		return m_compareFunc(cemetaryCount, m_count);
	}

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// Only the owner side's (ReadOnlySelf) SkillInfoCemetarys are counted.
		return CheckCemetary(playerInfoPair.ReadOnlySelf.SkillInfoCemetarys.Count());
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// Before a play, the check is the same as IsRight, so the current cemetery count decides
		// it.
		return IsRight(playerInfoPair, option);
	}
}
