// Changes the countdown of countdown amulets: "set_chant" sets it, otherwise "add" moves it (negative counts down).
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_chant_count_change : SkillBase
{
	public Skill_chant_count_change(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		int set = OptionValue.GetInt("set_chant", -1);
		int add = OptionValue.GetInt("add", 0);
		var seq = SequentialVfxPlayer.Create(base.Start(parameter), CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		foreach (var field in parameter.targetCards.OfType<FieldBattleCard>().Where(c => c.IsChantField).ToList())
		{
			int change = set >= 0 ? set - field.ChantCount : add;
			seq.Register(field.ChangeChantCount(change, parameter.skillProcessor));
		}
		return seq;
	}
}
