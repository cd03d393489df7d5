/*
 * Collects the evolved cards carried in the condition option that belong to each given player,
 * comparing IsPlayer flags.
 */
using Wizard.Battle;

using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle.View.Vfx;

public class SkillTargetEvolutionCardFilter : ISkillTargetFilter
{
    public IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
    {
        var targetCards = new List<Wizard.Battle.IReadOnlyBattleCardInfo>();
        // A null list yields an empty result.
        if (option.EvolutionCards == null) { return targetCards; }

        foreach (var info in battlePlayerInfos)
        {
            // Each player's slice is copied eagerly, so a side listed twice adds its cards twice.
            targetCards.AddRange(option.EvolutionCards.Where(c => c.IsPlayer == info.IsPlayer).ToList());
        }

        return targetCards;
    }
}
