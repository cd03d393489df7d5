// Target filter for "target=deck": the cards in the chosen players' decks.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetDeckFilter : ISkillTargetFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		return battlePlayerInfos.SelectMany(p => p.SkillInfoDeckCards);
	}
}
