/*
 * Holds when the owner card given at construction is not the option's InHandCard, the opposite of
 * SkillConditionInHandIsSelf.
 */
using Wizard;

public class SkillConditionInHandIsOther : ISkillConditionChecker
{
	public SkillConditionInHandIsOther(BattleCardBase ownerCard)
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
		// If InHandCard is null, this is true for any non-null owner card.
		return this.m_ownerCard != option.InHandCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
