/*
 * Holds when the owner card given at construction is the option's NecromanceCard. The pre-play
 * check gives the same answer.
 */
using Wizard;

public class SkillConditionNecromanceSelf : ISkillConditionChecker
{
	public SkillConditionNecromanceSelf(BattleCardBase ownerCard)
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
		// If NecromanceCard is null, this is false for a non-null owner card.
		return this.m_ownerCard == option.NecromanceCard;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase m_ownerCard;
}
