/*
 * Holds when the owner card given at construction is not the attacker in the option, the opposite
 * of SkillConditionAttakerIsSelf.
 */
using Wizard;

public class SkillConditionAttakerIsOther : ISkillConditionChecker
{
	public SkillConditionAttakerIsOther(BattleCardBase ownerCard)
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
		// If AttackerCard is null, this is true for any non-null owner card.
		return this.m_ownerCard != option.AttackerCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
