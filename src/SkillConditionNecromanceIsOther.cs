/*
 * Holds when the owner card given at construction is not the option's NecromanceCard, the opposite
 * of SkillConditionNecromanceSelf.
 */
using Wizard;

public class SkillConditionNecromanceIsOther : ISkillConditionChecker
{
	public SkillConditionNecromanceIsOther(BattleCardBase ownerCard)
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
		// If NecromanceCard is null, this is true for any non-null owner card.
		return this.m_ownerCard != option.NecromanceCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
