/*
 * Skill whose Start does nothing and returns the shared empty effect.
 */
using Wizard.Battle.View.Vfx;

public class Skill_select : SkillBase
{
    public Skill_select(SkillParameter skillPrm, string option) : base(skillPrm, option) { }

    public override VfxBase Start(CallParameter parameter)
    {
        return NullVfx.GetInstance();
    }
}
