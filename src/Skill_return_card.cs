// Returns each living target from play to its owner's hand.
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_return_card : SkillBase
{
	public Skill_return_card(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		// Dead targets are filtered out first, so the skill effect is built only for the cards
		// that actually return; all returns then play together in one parallel player after the
		// effect.
		var targets = parameter.targetCards.Where(c => !c.IsDead).ToList();
		var seq = SequentialVfxPlayer.Create(base.Start(parameter), CreateSkillEffect(SkillPrm.resourceMgr, targets));
		var par = ParallelVfxPlayer.Create();
		foreach (var card in targets)
		{
			par.Register(card.ReturnToHand(parameter.skillProcessor));
		}
		seq.Register(par);
		return seq;
	}
}
