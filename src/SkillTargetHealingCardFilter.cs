/*
 * Selects targets from the healed cards carried in the condition option by matching each card's
 * IsPlayer flag against the given players.
 */
using Wizard.Battle;

using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

public class SkillTargetHealingCardFilter : ISkillTargetFilter
{
    public IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
    {
        var targetCards = Enumerable.Empty<Wizard.Battle.IReadOnlyBattleCardInfo>();
        // When no healed cards are recorded, the result is an empty sequence, never null.
        if (option.HealingCards == null)
        {
            return targetCards;
        }

        foreach (var info in battlePlayerInfos)
        {
            targetCards = targetCards.Concat(option.HealingCards.Where(c => c.IsPlayer == info.IsPlayer));
        }

        return targetCards;
    }
}
