/*
 * Merges the skill-summoned card lists of all the given players into one sequence, in player
 * order, with no filtering by the option or anything else.
 */
using Wizard.Battle;


using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

public class SkillTargetSkillSummonedCardFilter : ISkillTargetFilter
{
    public IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
    {
        var ret = battlePlayerInfos.SelectMany(p => p.SkillInfoSkillSummonedCards);

        return ret;
    }
}
