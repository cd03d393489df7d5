/*
 * Holds a spell card's skills and answers when-play questions for them: which process info playing
 * the spell triggers, and whether any play-time skill other than spell charge has its condition
 * met.
 */
using System.Linq;

using Wizard;

public class SpellSkillCollection : SkillCollectionBase
{
    public SpellSkillCollection(BattleCardBase ownerCard)
        : base(ownerCard)
    {
    }


    public override SkillProcessor.ProcessInfo CreateWhenPlayInfo(BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair)
    {

        return CreateProcessInfoWithPast(
                    s => s.OnWhenPlayStart,
                    target,
                    isPlayer,
                    skillProcessor,
                    playerInfoPair,
                    pastPlayerInfoPair,
                    new SkillConditionCheckerOption());
    }

    public override bool CheckWhenPlayCondition(BattlePlayerReadOnlyInfoPair playerInfoPair)
    {
        // One Skill_spell_charge must be among the when-play skills, since First is used; only
        // that first one is excluded, and with nothing left the answer is false.
        var skills = _skillList.Where(s => s.OnWhenPlayStart != null).ToList();
        var spellChargeSkill = skills.First(s => s is Skill_spell_charge);
        skills.Remove(spellChargeSkill);

        return skills.Any(s => s.CheckCondition(playerInfoPair, null, new SkillConditionCheckerOption()));
    }

}
