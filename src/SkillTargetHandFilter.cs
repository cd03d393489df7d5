// Target filter for "target=hand": the cards in the chosen players' hands.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetHandFilter : ISkillTargetFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		return battlePlayerInfos.SelectMany(p => p.SkillInfoHandCards);
	}
}
