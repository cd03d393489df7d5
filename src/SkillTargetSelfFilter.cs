// Target filter for "target=self": only the skill's owner card.
using System.Collections.Generic;
using Wizard;
using Wizard.Battle;

public class SkillTargetSelfFilter : ISkillTargetFilter
{
	private readonly BattleCardBase m_ownerCard;

	public SkillTargetSelfFilter(BattleCardBase ownerCard)
	{
		m_ownerCard = ownerCard;
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		// A null owner yields an empty sequence; players and option are never read. Being an
		// iterator, the owner is checked only when the result is enumerated.
		if (m_ownerCard != null)
		{
			yield return m_ownerCard;
		}
	}
}
