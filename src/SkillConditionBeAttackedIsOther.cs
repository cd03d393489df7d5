/*
 * Holds when the owner card given at construction is not the attack target, the opposite of
 * SkillConditionBeAttackedIsSelf.
 */
using Wizard;

public class SkillConditionBeAttackedIsOther : ISkillConditionChecker
{
	public SkillConditionBeAttackedIsOther(BattleCardBase ownerCard)
	{
		this.m_ownerCard = ownerCard;
	}

	public bool IsAdditionalEffect
	{
		get
		{
			return false;
		}
	}

	public bool IsRight(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		// If AttackTargetCard is null, this is true for any non-null owner card.
		return this.m_ownerCard != option.AttackTargetCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
