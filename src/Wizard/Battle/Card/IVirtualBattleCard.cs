/*
 * Tracks whether a random skill was used and gathers its randomly chosen targets.
 */
using Wizard.Battle.Operation;

namespace Wizard.Battle.Card
{
    public interface IVirtualBattleCard
    {
        bool UsedRandomSkill { get; set; }

        void AddRandomTargetInfo(SkillTargetInfo targetInfo);
    }
}
