/*
 * Holds when the owner card given at construction is the attacker in the option. The pre-play
 * check gives the same answer.
 */
using Wizard;

public class SkillConditionAttakerIsSelf : ISkillConditionChecker
{
	public SkillConditionAttakerIsSelf(BattleCardBase ownerCard)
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
		// If AttackerCard is null, this is false for a non-null owner card.
		return this.m_ownerCard == option.AttackerCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
