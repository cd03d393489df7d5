/*
 * Plays the base visual and evolves, in parallel, every target that the owner's player reports as
 * able to evolve with the true flag. Targets that fail the check are skipped without any visual.
 */
using Wizard.Battle.View.Vfx;

/// <summary>
/// スキル解説:
///　進化コストを免除して、その上で進化を召喚する。
/// </summary>
public class Skill_evolve : SkillBase
{
    public Skill_evolve(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
    }

    public override VfxBase Start(CallParameter parameter)
    {
        VfxBase buffVfx = base.Start(parameter);
        ParallelVfxPlayer seq = new ParallelVfxPlayer();
        seq.Register(buffVfx);
        
        foreach (var card in parameter.targetCards)
        {
            if (this.SkillPrm.selfBattlePlayer.CanEvolution(card, true))
            {
                // Evolution receives the skill processor, so skills that the evolution triggers go
                // through the same processor as this skill.
                seq.Register(card.Evolution(true, parameter.skillProcessor));
            }
        }
        
        return seq;
    }
}
