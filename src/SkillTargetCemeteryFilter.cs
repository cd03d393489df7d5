/*
 * Returns every cemetery card of all the given players as one flat sequence, in player order; the
 * option is ignored.
 */
using Wizard.Battle;


using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

public class SkillTargetCemeteryFilter : ISkillTargetFilter
{
    public IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
    {
        return battlePlayerInfos.SelectMany(p => p.SkillInfoCemetarys);
    }
}
