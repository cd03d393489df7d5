/*
 * Keeps IsTrigger true from Start until the owner card leaves play or Stop runs, and never shows a
 * target indicator.
 */
using Wizard.Battle.View.Vfx;

public class Skill_trigger : SkillBase
{
	public Skill_trigger(SkillParameter skillPrm, string option) : base(skillPrm, option)
    {
    }

	public override bool IsTargetIndicate
	{
		get
		{
            return false;
		}
	}

	public override VfxBase Start(CallParameter parameter)
    {
		// The one-time leave-play handler and Stop both reset this flag.
		IsTrigger = true;

		SkillPrm.ownerCard.OnRemoveFromInPlayOneTime += () =>
		{
			IsTrigger = false;
			return NullVfx.GetInstance();
		};

        return SequentialVfxPlayer.Create(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
	}

	public override VfxBase Stop()
	{
		IsTrigger = false;
		return base.Stop();
	}
}
