// Spell charge: each time its owner's side plays a spell, the target cards (in hand) gain "add" charges (default 1).
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_spell_charge : SkillBase
{
	public Skill_spell_charge(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override bool IsTargetIndicate { get { return false; } }

	public override VfxBase Start(CallParameter parameter)
	{
		int add = OptionValue.GetInt("add", 1);
		foreach (var card in parameter.targetCards.ToList())
		{
			card.AddSpellCharge(add);
		}
		return CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards);
	}
}
