// Target filter for "target=hand_other_self": hand cards except the owner card itself.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetHandOtherSelfFilter : ISkillTargetFilter
{
	private readonly BattleCardBase m_ownerCard;

	public SkillTargetHandOtherSelfFilter(BattleCardBase ownerCard)
	{
		m_ownerCard = ownerCard;
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		// Drops the owner card by reference, and also any card implementing IBattleCardUniqueID
		// whose Index and IsPlayer match the owner's, so a separate object carrying the owner's
		// identity is excluded too; m_ownerCard is read here for such cards.
		return battlePlayerInfos.SelectMany(p => p.SkillInfoHandCards)
			.Where(c => !(c == m_ownerCard
				|| (c is IBattleCardUniqueID && ((IBattleCardUniqueID)c).Index == m_ownerCard.Index && c.IsPlayer == m_ownerCard.IsPlayer)));
	}
}
