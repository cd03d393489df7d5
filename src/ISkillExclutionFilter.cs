/*
 * Declares a filter that narrows a set of battle cards, given read-only player infos, a checker
 * option and skill option values.
 */
using System.Collections.Generic;
using Wizard.Battle;

public interface ISkillExclutionFilter
{
    IEnumerable<IReadOnlyBattleCardInfo> Filtering(
        IEnumerable<IReadOnlyBattleCardInfo> cards,
        IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos,
        SkillConditionCheckerOption checkerOption,
        SkillOptionValue optionValue);
}
