/*
 * Discards each target from hand, starting the base skill effect and every DestroyInHand animation
 * together rather than in sequence.
 */
using UnityEngine;
using Wizard.Battle;
using Wizard.Battle.View.Vfx;

public class Skill_discard : SkillBase
{
	public Skill_discard(SkillParameter skillPrm, string option) : base(skillPrm, option)
	{
	}

	public override VfxBase Start(CallParameter parameter)
	{
		// パーティクルエフェクト再生
		var vfx = base.Start(parameter);
		var targetList = new ParallelVfxPlayer();
		targetList.Register(vfx);
		foreach (var target in parameter.targetCards)
		{
			VfxBase discardVfx = target.DestroyInHand(parameter.skillProcessor);
			targetList.Register(discardVfx);
		}
		return targetList;
	}
}
