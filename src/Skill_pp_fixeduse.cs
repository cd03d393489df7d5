/*
 * Holds a fixed play cost parsed from the fixeduse option at construction. Starting the skill has
 * no effect, and it shows no target indication.
 */
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_pp_fixeduse : SkillBase
{

    public int _fixedUsePP;

    public Skill_pp_fixeduse(SkillParameter skillPrm, string option)
        : base(skillPrm, option)
    {
        string strFixedPP = OptionValue.GetString("fixeduse");
        _fixedUsePP = int.Parse(strFixedPP);
    }

    public override VfxBase Start(SkillBase.CallParameter parameter)
    {
        return NullVfx.GetInstance();
    }

    public override bool IsTargetIndicate { get { return false; } }
}
