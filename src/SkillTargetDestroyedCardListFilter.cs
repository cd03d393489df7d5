/*
 * Builds one list of dead cards across all given players. Necromance-zone cards come first, then
 * cemetery cards, each part in player order. The option is not used.
 */
using System.Collections.Generic;

using System.Linq;

using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Action;
using Wizard.Battle.View.Vfx;




public class SkillTargetDestroyedCardListFilter : ISkillTargetFilter
{
    public IEnumerable<Wizard.Battle.IReadOnlyBattleCardInfo> Filtering(IEnumerable<IBattlePlayerReadOnlyInfo> battlePlayerInfos, SkillConditionCheckerOption option)
    {
        var ret = new List<Wizard.Battle.IReadOnlyBattleCardInfo>();

        ret = battlePlayerInfos.SelectMany(p => p.SkillInfoNecromanceZoneCards.Where(pp => pp.IsDead == true)).ToList();
        ret.AddRange(battlePlayerInfos.SelectMany(p => p.SkillInfoCemetarys.Where(pp=> pp.IsDead == true)));

        return ret;
    }
}
