// Base of the skills that put cards into the hand (draw, token draw).
public abstract class SkillBaseDraw : SkillBase
{
	protected SkillBaseDraw(SkillParameter skillPrm, string option)
		: base(skillPrm, option)
	{
	}
}
