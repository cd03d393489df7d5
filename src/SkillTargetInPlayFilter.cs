// Target filter for "target=inplay" (units and amulets in play) and "target=class"/"inplay_and_class" (with the leader).
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Battle;

public class SkillTargetInPlayFilter : ISkillTargetFilter
{
	private readonly bool m_withClass;

	public SkillTargetInPlayFilter(bool withClass)
	{
		m_withClass = withClass;
	}

	public IEnumerable<IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
	{
		return battlePlayerInfos.SelectMany(p => m_withClass ? p.SkillInfoClassAndInPlayCards : p.SkillInfoInPlayCards);
	}
}
