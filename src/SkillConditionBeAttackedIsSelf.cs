/*
 * Holds when the owner card given at construction is the attack target in the option. The pre-play
 * check gives the same answer.
 */
using Wizard;

public class SkillConditionBeAttackedIsSelf : ISkillConditionChecker
{
	public SkillConditionBeAttackedIsSelf(BattleCardBase ownerCard)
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
		// If AttackTargetCard is null, this is false for a non-null owner card.
		return this.m_ownerCard == option.AttackTargetCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
