// Gives each target Quick (it may attack the leader on the turn it comes into play) until Stop or leaving play.
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;

public class Skill_quick : SkillBase
{
	private readonly List<BattleCardBase> m_targets = new List<BattleCardBase>();

	public Skill_quick(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		var seq = SequentialVfxPlayer.Create(base.Start(parameter));
		foreach (var card in parameter.targetCards.ToList())
		{
			var target = card;
			m_targets.Add(target);
			seq.Register(target.GiveQuick());
			target.OnRemoveFromInPlayOneTime += () =>
			{
				m_targets.Remove(target);
				return NullVfx.GetInstance();
			};
		}
		seq.Register(CreateSkillEffect(SkillPrm.resourceMgr, parameter.targetCards));
		return seq;
	}

	public override VfxBase Stop()
	{
		var par = ParallelVfxPlayer.Create();
		foreach (var card in m_targets)
		{
			par.Register(card.DepriveQuick());
		}
		m_targets.Clear();
		return par;
	}
}
