/*
 * Condition that holds only when the option carries an attack target card and that card is dead;
 * the pre-play check gives the same answer.
 */
using Wizard;

public class SkillConditionBeAttackedIsDestroy : ISkillConditionChecker
{
	public SkillConditionBeAttackedIsDestroy(BattleCardBase ownerCard)
	{
		this._ownerCard = ownerCard;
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
		// A missing target counts as not met rather than raising an error.
		return option.AttackTargetCard != null && option.AttackTargetCard.IsDead;
	}

	public bool IsRightPrePlay(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		return this.IsRight(playerInfoPair, option);
	}

	private BattleCardBase _ownerCard;
}
