/*
 * Holds when this turn's played-card count compares true against a fixed number, using the
 * operator string given at construction.
 */
using System;
using Wizard;

public class SkillConditionPlayCount : ISkillConditionChecker
{
	public SkillConditionPlayCount(int count, string op)
	{
		this.m_count = count;
		this.m_compareFunc = SkillCompareFuncCreator.Create(op);
	}

	/// <summary>
	/// Always true for this checker; the owner-card checkers below return false.
	/// </summary>
	public bool IsAdditionalEffect
	{
		get
		{
			return true;
		}
	}

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.m_compareFunc(playerInfoPair.ReadOnlySelf.TurnPlayCardCount, this.m_count);
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// The threshold is lowered by one. With op ">=", count 3 and TurnPlayCardCount 2, IsRight
		// is false but this returns true.
		return this.m_compareFunc(playerInfoPair.ReadOnlySelf.TurnPlayCardCount, this.m_count - 1);
	}

	private readonly int m_count;

	private readonly Func<int, int, bool> m_compareFunc;
}
