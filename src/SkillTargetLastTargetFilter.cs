// Target filter for "target=last_target": the cards the owner's previous skill acted on.
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetLastTargetFilter : ISkillTargetFilter
{
	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		return battlePlayerInfos.SelectMany(p => p.SkillInfoLastTargets);
	}
}
